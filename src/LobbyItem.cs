/*
 * Shop entry that shows one item's sprite and price and switches it between bought and refunded.
 * SetItemInfo fills the view and reads the matching Context flag to show the equipped state.
 * OnClickBuyButton then either charges the price, sets the flag and calls the optional buy
 * callback, or, when already equipped, returns the price and clears the flag. Each gold change is
 * saved through LWDataManager, the gold display is refreshed and an UpdateGoldMessage with the new
 * total is raised.
 */
using DG.Tweening;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.UI;

public class LobbyItem : MonoBehaviour
{
    [SerializeField]
    private Image equipImage;
    [SerializeField]
    private Image unEquipImage;
    [SerializeField]
    private Image itemImage;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Button buyButton;
    /// <summary>
    /// Told which item type was bought; it is called only on a purchase, not on a refund, and may
    /// be null.
    /// </summary>
    private System.Action<ItemController.TypeItem> _buyAction;
    private ItemData _data;
    /// <summary>
    /// Matches which of equipImage and unEquipImage is shown; only SetEquip writes it.
    /// </summary>
    bool isEquipped;

    public void SetItemInfo(ItemData data, System.Action<ItemController.TypeItem> buyAction)
    {
        itemImage.sprite = data.sprite;
        priceText.text = data.Price.ToString();
        this._data = data;
        this._buyAction = buyAction;

        // Each item type maps to one Context flag (Bullet to isAxe, Shoe to isSpeed, Feather to
        // isShield, Magnet to isMagnet); any other type leaves the equip state as it was.
        if (_data.itemType == ItemController.TypeItem.Bullet)
        {
            SetEquip(Context.isAxe);
        }
        if (_data.itemType == ItemController.TypeItem.Shoe)
        {
            SetEquip(Context.isSpeed);
        }
        if (_data.itemType == ItemController.TypeItem.Feather)
        {
            SetEquip(Context.isShield);
        }
        if (_data.itemType == ItemController.TypeItem.Magnet)
        {
            SetEquip(Context.isMagnet);
        }
    }
    public void OnClickBuyButton()
    {
        int gold = LWDataManager.GetGolds();
        if (!isEquipped)
        {
            // A price equal to the gold held is allowed: with 100 gold an item costing 100 leaves
            // 0.
            if (_data.Price <= gold)
            {
                SetEquip(true);
               
                gold = gold - _data.Price;
                LWDataManager.SetGolds(gold);
                GUIManager.Instance.RefreshGolds();
                LobbyUtil.RaiseMessage(new LobbyMessage.UpdateGoldMessage()
                {
                    Gold = gold
                });


                if (_data.itemType == ItemController.TypeItem.Bullet)
                {
                    Context.isAxe = true;
                    Debug.Log("<COLOR=YELLOW>You bought Axe</COLOR>");
                }
                if (_data.itemType == ItemController.TypeItem.Shoe)
                {
                    Context.isSpeed = true;
                    Debug.Log("<COLOR=YELLOW>You bought Shoe</COLOR>");
                }
                if (_data.itemType == ItemController.TypeItem.Feather)
                {
                    Context.isShield = true;
                    Debug.Log("<COLOR=YELLOW>You bought Feather</COLOR>");
                }
                if (_data.itemType == ItemController.TypeItem.Magnet)
                {
                    Context.isMagnet = true;
                    Debug.Log("<COLOR=YELLOW>You bought Magnet</COLOR>");
                }
                if (_buyAction != null)
                {
                    _buyAction(_data.itemType);
                }

            }
            else
            {
                ConfirmBox.Setup()
                    .AddOkMessage("Not enough gold!", null,null, "OK");
            }
        }
        else
        {
            // A click on an equipped item refunds the full price, so buying and then cancelling
            // leaves gold where it started.
            SetEquip(false);
            //Cancel Item
              gold = gold + _data.Price;
                LWDataManager.SetGolds(gold);
                GUIManager.Instance.RefreshGolds();
                LobbyUtil.RaiseMessage(new LobbyMessage.UpdateGoldMessage()
                {
                    Gold = gold
                });


                if (_data.itemType == ItemController.TypeItem.Bullet)
                {
                    Context.isAxe = false;
                    Debug.Log("<COLOR=RED>You cancelled Axe</COLOR>");
                }
                if (_data.itemType == ItemController.TypeItem.Shoe)
                {
                    Context.isSpeed = false;
                    Debug.Log("<COLOR=RED>You cancelled Shoe</COLOR>");
                }
                if (_data.itemType == ItemController.TypeItem.Feather)
                {
                    Context.isShield = false;
                    Debug.Log("<COLOR=RED>You cancelled Feather</COLOR>");
                }
                if (_data.itemType == ItemController.TypeItem.Magnet)
                {
                    Context.isMagnet = false;
                    Debug.Log("<COLOR=RED>You cancelled Magnet</COLOR>");
                }
        }
    }
    /// <summary>
    /// Shows exactly one of the two images and records the state that decides whether the next
    /// click buys or refunds.
    /// </summary>
    public void SetEquip(bool isEquip){
        equipImage.gameObject.SetActive(isEquip);
        unEquipImage.gameObject.SetActive(!isEquip);
        isEquipped = isEquip;
    }

}
