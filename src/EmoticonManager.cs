/*
 * Drives the emoticon picker and the per-player chat bubbles. Icons appear and disappear one by
 * one in coroutines; isAnimated blocks ShowAndHide while one runs, and isShow records whether the
 * icons are shown. Chat shows an emoticon animation in the local player's bubble and relays it
 * through PhotonChatController. The two-argument Chat shows relayed emoticons in the bubble whose
 * lobby player id matches.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EmoticonManager : MonoBehaviour {
    public GameObject[] icons;
    public GameObject[] emoticons;
    public RuntimeAnimatorController[] animators;
    public Sprite[] texts;

    public GameObject panel;

    /// <summary>
    /// Only ShowAndHide checks isAnimated; calling ShowIcons or HideIcons directly starts another
    /// coroutine regardless.
    /// </summary>
    bool isAnimated, isShow;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void ShowAndHide() {
        if (!isAnimated) {
            if (isShow) {
                HideIcons();
            }
            else {
                ShowIcons();
            }
        }
    }

    public void ShowIcons() {
        panel.SetActive(true);
        StartCoroutine(IEShowIcon());
    }

    public void HideIcons() {
        StartCoroutine(IEHideIcon());
    }

    public void HideIconOnly() {
        StartCoroutine(IEHideIconOnly());
    }

    IEnumerator IEShowIcon() {
        isAnimated = true;
        // Icons appear 0.02 s apart, so ten icons take about 0.2 s.
        for (int i = 0; i < icons.Length; i++) {
            yield return new WaitForSeconds(.02f);
            icons[i].SetActive(true);
        }
        isAnimated = false;
        isShow = true;
    }

    IEnumerator IEHideIcon() {
        isAnimated = true;
        // Icons hide in reverse order at 0.01 s steps, and the panel is turned off only after the
        // last one.
        for (int i = icons.Length - 1; i >= 0; i--) {
            yield return new WaitForSeconds(.01f);
            icons[i].GetComponent<EmoticonIcon>().Disappear();
        }
        panel.SetActive(false);
        isAnimated = false;
        isShow = false;
    }

    /// <summary>
    /// Same as IEHideIcon but leaves the panel active.
    /// </summary>
    IEnumerator IEHideIconOnly() {
        isAnimated = true;
        for (int i = icons.Length - 1; i >= 0; i--) {
            yield return new WaitForSeconds(.01f);
            icons[i].GetComponent<EmoticonIcon>().Disappear();
        }
        isAnimated = false;
        isShow = false;
    }

    public void Chat(int messageId) {
        int playerID = PhotonNetwork.player.ID;
        int index = -1;
        for (int i = 0; i < emoticons.Length; i++) {
            if (emoticons[i].GetComponent<ChatBoxController>().lobbyPlayer.playerID == playerID) {
                index = i;
                break;
            }
        }
        emoticons[index].SetActive(true);
        emoticons[index].GetComponent<ChatBoxController>().ShowChatBox(animators[messageId]);
        PhotonChatController photon = FindObjectOfType<PhotonChatController>();
        photon.Chat(playerID, messageId);
        HideIcons();
    }

    public void Chat(int userId, int messageId) {
        // Message ids outside the animators array are dropped.
        if (messageId < 0 || messageId >= animators.Length) {
            return;
        }
        for (int i = 0; i < emoticons.Length; i++) {
            if (emoticons[i].GetComponent<ChatBoxController>().lobbyPlayer.playerID == userId) {
                emoticons[i].SetActive(true);
                emoticons[i].GetComponent<ChatBoxController>().ShowChatBox(animators[messageId]);
                break;
            }
        }
    }
}
