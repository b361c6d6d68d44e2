/*
 * A speech bubble that shows an emoticon animation or a text sprite for two seconds, then
 * deactivates itself in Update once its countdown reaches zero.
 */
using UnityEngine;
using DG.Tweening;

public class ChatBoxController : MonoBehaviour {

    float timeOut = 0;
    public LobbyPlayer lobbyPlayer;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if(timeOut > 0) {
            timeOut -= Time.deltaTime;
        }
        else {
            // Callers activate the bubble and call a Show method in the same frame, so the timer
            // is already set when Update first runs.
            gameObject.SetActive(false);
        }
    }

    public void ShowChatBox(RuntimeAnimatorController controller) {
        // A new request is ignored while a bubble is still counting down.
        if (timeOut <= 0) {
            transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController = controller;
            timeOut = 2;
        }
    }

    public void ShowChatTextBox(Sprite sprite) {
        if (timeOut <= 0) {
            transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = sprite;
            timeOut = 2;
        }
    }
}
