using UnityEngine;
using Spine.Unity;

public class LobbyPlayer : MonoBehaviour
{
    public int playerID;
    public bool isMe;
    public SkeletonAnimator skeletonAnimator;
    public GiftItemPanel giftItemPanel;

    // The slot's button: a gift goes to this slot's player.
    public void OnClickPlayer()
    {
        giftItemPanel.ShowGiftPanel(playerID);
    }
}
