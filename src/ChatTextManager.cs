/*
 * Text-message variant of the emoticon picker. The one-argument ChatText shows a preset text
 * sprite in the local player's bubble, relays it through PhotonChatController and closes the
 * picker. The two-argument ChatText shows a relayed message in the bubble whose lobby player id
 * matches the sender.
 */
using UnityEngine;

public class ChatTextManager : EmoticonManager {

    public void ChatText(int messageId) {
        int playerID = PhotonNetwork.player.ID;
        int index = -1;
        for (int i = 0; i < emoticons.Length; i++) {
            if (emoticons[i].GetComponent<ChatBoxController>().lobbyPlayer.playerID == playerID) {
                index = i;
                break;
            }
        }
        emoticons[index].SetActive(true);
        emoticons[index].GetComponent<ChatBoxController>().ShowChatTextBox(texts[messageId]);
        PhotonChatController photon = FindObjectOfType<PhotonChatController>();
        photon.ChatText(playerID, messageId);
        HideIcons();
    }

    public void ChatText(int userId, int messageId) {
        // Message ids outside the texts array are dropped.
        if (messageId < 0 || messageId >= texts.Length) {
            return;
        }
        for (int i = 0; i < emoticons.Length; i++) {
            if (emoticons[i].GetComponent<ChatBoxController>().lobbyPlayer.playerID == userId) {
                emoticons[i].SetActive(true);
                emoticons[i].GetComponent<ChatBoxController>().ShowChatTextBox(texts[messageId]);
                break;
            }
        }
    }
}
