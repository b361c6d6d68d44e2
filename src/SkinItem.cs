/*
 * One card in a skin carousel. SetSkinData binds a SkinData and fills in the price, weapon sprite
 * and preview. DoOnSelect, called with the selected card's index, grows or shrinks the card and
 * shows one of the buy, owned, equip or Facebook-login controls. The buy and login handlers change
 * ownership or login state and then fire OnPurchaseAction, and each TurnOn helper enables one
 * control and hides the other three.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MoreMountains.CorgiEngine;
using JK;

public class SkinItem : MonoBehaviour {
    [SerializeField]
    private RectTransform content;
    [SerializeField]
    private float scaleDuration = 0.2f;

    [SerializeField]
    private Text goldText;
    [SerializeField]
    private SkeletonGraphic graphic;

    [SerializeField]
    private RectTransform buy;
    [SerializeField]
    private RectTransform owned;
    [SerializeField]
    private RectTransform equip;

    [SerializeField]
    private Image weapon;

    [SerializeField]
    private Button loginFBButton;

    private SkinData _skinData;
    /// <summary>
    /// Each card has its own FBManager; CanUse and the selected-card branch of DoOnSelect read its
    /// IsLogin.
    /// </summary>
    private FBManager _fbManager = new FBManager();
    private bool _isSelected;

    /// <summary>
    /// Position in the carousel, compared with the selected index in DoOnSelect; it is -1 until
    /// assigned.
    /// </summary>
    public int itemIndex = -1;
    public Action OnPurchaseAction;
    public Action OnLoginFBSucessAction;

    public Sprite[] axeSprites;

    /// <summary>
    /// Facebook-gated skins count as usable only while logged in, whatever their free or owned
    /// flags say.
    /// </summary>
    public bool CanUse {
        get {
            if (_skinData.isFreeLoginFB) {
                return _fbManager.IsLogin;
            }
            return _skinData.isFree || _skinData.Owned;
        }
    }

    public string SkinName {
        get {
            return _skinData.SkinName;
        }
    }

    public void SetSkinData(SkinData skinData) {
        _skinData = skinData;
        graphic.initialSkinName = _skinData.SkinName;
        // The skin name must be "hat" followed by digits: "hat3" gives index 3 into axeSprites,
        // and any other name makes int.Parse throw.
        weapon.sprite = axeSprites[int.Parse(_skinData.SkinName.Replace("hat", string.Empty))];
        if (_skinData.isFree) {
            TurnOnBuySkin();
            goldText.text = "Free";
        }
        else if (_skinData.Owned) {
            TurnOnOwnedSkin();
        }
        else {
            goldText.text = _skinData.Price.ToString();
        }
        graphic.Initialize(true);
    }

    public void DoOnSelect(int index) {
        content.DOPause();
        // The selected card grows to full size, centres its pivot and plays the move animation.
        if (index == itemIndex) {
            content.DOScale(Vector3.one, scaleDuration);
            content.DOPivotX(0.5f, scaleDuration);
            graphic.startingAnimation = "move";
            graphic.Initialize(true);
            if (_skinData.isFreeLoginFB) {
                if (!_fbManager.IsLogin) {
                    TurnOnLoginFBSkin();
                }
                else {
                    TurnOnEquipSkin();
                }
            }
            else if (_skinData.Owned || _skinData.isFree) {
                TurnOnEquipSkin();
            }
            else {
                TurnOnBuySkin();
            }
            _isSelected = true;
        }
        else {
            content.DOScale(Vector3.one * 0.65f, scaleDuration);
            // Unselected cards shrink to 0.65, with their pivot set by side: with card 3 selected,
            // card 1 pivots at x = 0 and card 5 at x = 1.
            if (itemIndex < index) {
                content.DOPivotX(0f, scaleDuration);
            }
            else {
                content.DOPivotX(1f, scaleDuration);
            }
            if (_skinData.isFreeLoginFB) {
                // This branch checks Facebook.Unity.FB.IsLoggedIn directly, while the selected
                // branch uses _fbManager.IsLogin.
                if (!Facebook.Unity.FB.IsLoggedIn) {
                    TurnOnLoginFBSkin();
                }
                else {
                    TurnOnOwnedSkin();
                }
            }
            else if (_skinData.isFree) {
                TurnOnBuySkin();
                goldText.text = "Free";
            }
            else if (_skinData.Owned) {
                TurnOnOwnedSkin();
            }
            else {
                TurnOnBuySkin();
                goldText.text = _skinData.Price.ToString();
            }
            _isSelected = false;
            // Re-initializes only when the animation actually changes, so repeated calls don't
            // restart idle.
            if (graphic.startingAnimation.CompareTo("idle") != 0) {
                graphic.startingAnimation = "idle";
                graphic.Initialize(true);
            }
        }
    }

    public void OnClickBuySkinButton() {
        // Only skins that are not yet usable can be bought, and a price equal to the gold held is
        // enough.
        if (!CanUse) {
            int gold = LWDataManager.GetGolds();
            if (_skinData.Price > gold) {
                LobbyUtil.RaiseMessage(new LobbyMessage.NotifyMessage(){
                    Notify = "You don't have enough gold. Do You want to add more?"
                });
            }
            else {
                ConfirmBox.Setup().AddMessageYesNo("Do you want to buy this skin?", (e) => {
                    // Charges against the gold read before the dialog opened, then broadcasts the
                    // new total.
                    LWDataManager.SetGolds(gold - _skinData.Price);
                    LobbyUtil.RaiseMessage(new LobbyMessage.UpdateGoldMessage(){
                        Gold = LWDataManager.GetGolds()
                    });
                    MultiLobbyScene scene = FindObjectOfType<MultiLobbyScene>();
                    scene.RefreshPage();
                    Analytics.LogBuyItem(_skinData.SkinName);
                    _skinData.Owned = true;
                    // The selected card switches to equip, the others to owned.
                    if (_isSelected) {
                        TurnOnEquipSkin();
                    }
                    else {
                        TurnOnOwnedSkin();
                    }
                    if (OnPurchaseAction != null) {
                        OnPurchaseAction();
                    }
                }, null, (e) => {
                });
            }
        }
    }

    public void OnClickLoginFBButton() {
        _fbManager.FirstLogin();
        // Assignment replaces any earlier handler; OnLoginFBSucessAction is added after
        // OnPurchaseAction, so it runs second.
        _fbManager.LoginResultSuccessAction = OnPurchaseAction;
        if (OnLoginFBSucessAction != null) {
            _fbManager.LoginResultSuccessAction += OnLoginFBSucessAction;
        }
    }

    private void TurnOnBuySkin() {
        buy.gameObject.SetActive(true);
        owned.gameObject.SetActive(false);
        equip.gameObject.SetActive(false);
        loginFBButton.gameObject.SetActive(false);
    }

    private void TurnOnOwnedSkin() {
        buy.gameObject.SetActive(false);
        owned.gameObject.SetActive(true);
        equip.gameObject.SetActive(false);
        loginFBButton.gameObject.SetActive(false);
    }

    private void TurnOnEquipSkin() {
        buy.gameObject.SetActive(false);
        owned.gameObject.SetActive(false);
        equip.gameObject.SetActive(true);
        loginFBButton.gameObject.SetActive(false);
    }

    private void TurnOnLoginFBSkin() {
        loginFBButton.gameObject.SetActive(true);
        buy.gameObject.SetActive(false);
        owned.gameObject.SetActive(false);
        equip.gameObject.SetActive(false);
    }
}
