/*
 * Remembers whose gift is being chosen and forwards the chosen item with that target to
 * PhotonChatController. ShowGiftPanel must set the target before SendGift, or the default id 0 is
 * sent.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftItemPanel : MonoBehaviour {
    private int TargetID;
    public PhotonChatController photonChatController;

    void Start() {

    }

    void Update() {

    }

    public void ShowGiftPanel(int TargetID) {
        this.TargetID = TargetID;
        gameObject.SetActive(true);
    }

    public void HideGiftPanel() {
        gameObject.SetActive(false);
    }

    public void SendGift(int itemID) {

        photonChatController.SendGift(TargetID, itemID);
    }
}
