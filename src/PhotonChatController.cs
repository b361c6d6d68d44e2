/*
 * Relays emoticon chat, text chat and gifts between lobby clients through Photon RPCs, handing
 * each received call to its local manager. A gift is sent by RPC to the other clients and also
 * shown here at once. Receiving clients take the gift's sender from Photon's message info. Players
 * are looked up in playerLobby by playerID, or by isMe for the local player.
 */
using UnityEngine;

public class PhotonChatController : Photon.MonoBehaviour {
    public EmoticonManager manager;
    public ChatTextManager manager2;
    public GiftManager giftManager;
    public LobbyPlayer[] playerLobby;

    public void Chat(int userId, int message) {
        // Sent to Others only; the sender shows its own bubble locally.
        photonView.RPC("RpcChat", PhotonTargets.Others, userId, message);
    }

    [PunRPC]
    void RpcChat(int userId, int message) {
        manager.Chat(userId, message);
    }

    public void ChatText(int userId, int message) {
        // Like Chat, the message travels as an int, not as a string.
        photonView.RPC("RpcChatText", PhotonTargets.Others, userId, message);
    }

    [PunRPC]
    void RpcChatText(int userId, int message) {
        manager2.ChatText(userId, message);
    }

    public void SendGift(int userID, int itemID) {
        // The remote copy goes to others; the local animation plays directly.
        photonView.RPC("RpcGiftItem", PhotonTargets.Others, userID, itemID);
        LobbyPlayer receiver = GetPlayerByID(userID);
        // Takes the first entry flagged isMe; if none is flagged, null is passed on to
        // giftManager.
        LobbyPlayer sender = GetMyPlayer();
        giftManager.SendGift(sender, receiver, itemID);
    }

    [PunRPC]
    void RpcGiftItem(int userID, int itemID, PhotonMessageInfo info) {
        // The sender comes from Photon's message info, not from a parameter.
        int senderID = info.sender.ID;
        int senderIndex = GetIndexByID(senderID);
        int receiverIndex = GetIndexByID(userID);
        // An ID missing from playerLobby yields null here, and that null goes on to
        // giftManager.SendGift.
        LobbyPlayer receiver = GetPlayerByID(userID);
        LobbyPlayer sender = GetPlayerByID(senderID);
        giftManager.SendGift(sender, receiver, itemID);
        Debug.LogFormat("<color=green>Sent gift from {0} to {1}</color>", senderIndex, receiverIndex);
    }

    private int GetIndexByID(int id) {
        for (int i = 0; i < playerLobby.Length; i++) {
            if (playerLobby[i].playerID == id)
                return i;
        }
        // -1 means not in the lobby list; used only for logging.
        return -1;
    }

    /// <summary>
    /// Linear scan over playerLobby; if playerIDs repeat, the first match wins, as in GetIndexByID.
    /// </summary>
    private LobbyPlayer GetPlayerByID(int id) {
        for (int i = 0; i < playerLobby.Length; i++) {
            if (playerLobby[i].playerID == id)
                return playerLobby[i];
        }
        return null;
    }

    private LobbyPlayer GetMyPlayer() {
        for (int i = 0; i < playerLobby.Length; i++) {
            if (playerLobby[i].isMe)
                return playerLobby[i];
        }
        return null;
    }
}
