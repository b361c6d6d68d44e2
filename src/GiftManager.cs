/*
 * Plays a gift: a prefab spawns at the sender's skeleton, flies to the receiver's in 2 s and is
 * destroyed 2 s after it arrives.
 */
using UnityEngine;
using DG.Tweening;

public class GiftManager : MonoBehaviour {
    [SerializeField]
    private GameObject[] giftPrefabs;

    public void SendGift(LobbyPlayer sender, LobbyPlayer receiver, int idGift) {
        if (sender == null || receiver == null) {
            Debug.Log("<color=green>Receiver or Sender Null</color>");
            return;
        }
        // Out-of-range ids are clamped, so with five prefabs id 7 shows prefab 4 and id -1 shows
        // prefab 0.
        int giftId = Mathf.Clamp(idGift, 0, giftPrefabs.Length - 1);
        GameObject giftObject = Instantiate(giftPrefabs[giftId]);
        giftObject.transform.SetParent(transform, false);
        giftObject.transform.position = sender.skeletonAnimator.transform.position;
        giftObject.transform.DOMove(receiver.skeletonAnimator.transform.position, 2f).OnComplete(() => {
            Destroy(giftObject, 2f);
        });
    }
}
