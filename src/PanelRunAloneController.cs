/*
 * Lobby prompt. SingleMode leaves the room, unpauses and loads the Level scene, while RunAlone
 * hands off to LobbyManager. Any way the box is disabled resets LobbyManager's wait timer to 60
 * and clears its message-box flag.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using JK;

public class PanelRunAloneController : BaseBox {

    public override void OnClickCloseButton() {
        base.OnClickCloseButton();
        LobbyManager._instance.isShowMessageBox = false;
    }

    public void SingleMode() {
        PhotonNetwork.LeaveRoom();
        GameManager.Instance.UnPause();
        LevelManager.Instance.GotoLevel("Level");
    }

    public void RunAlone() {
        LobbyManager._instance.RunAlone();
        LobbyManager._instance.timeWait = 60;
    }
    private void OnDisable()
    {
        LobbyManager._instance.timeWait = 60;
        LobbyManager._instance.isShowMessageBox = false;
    }
}
