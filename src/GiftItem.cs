/*
 * Shop button for one gift: it shows its price, and on click it charges gold and has the panel
 * send the gift id.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using JK;

public class GiftItem : MonoBehaviour {
    [SerializeField]
    private GiftItemPanel giftItemPanel;

    [SerializeField]
    private Text goldPrice;

    public int GiftID;

    public int price;

    void Start() {
        goldPrice.text = price.ToString();
    }

    // Update is called once per frame
    void Update() {

    }

    public void OnClickSendGift() {
        // Needs strictly more gold than the price; with 100 gold and a price of 100, nothing
        // happens.
        if (LWDataManager.GetGolds() > price) {
            LWDataManager.MinusGolds(price, () => {
                GUIManager.Instance.RefreshGolds();
            });
            giftItemPanel.SendGift(GiftID);
            giftItemPanel.gameObject.SetActive(false);
        }
    }
}
