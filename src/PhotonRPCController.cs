/*
 * Relays the lobby countdown to every client through RPCs sent AllViaServer, so the caller also
 * runs each handler when the server echoes it, in the same order as everyone else. The handlers
 * update LobbyManager's countdown panel and its isCounting flag.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;

public class PhotonRPCController : Photon.MonoBehaviour {
    public int floorTime = 30;
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void UpdateCountDown(int countDownTime) {
        photonView.RPC("RpcUpdateCountDown", PhotonTargets.AllViaServer, countDownTime);
    }
    public void StartingGame() {
        photonView.RPC("RpcUpdateState", PhotonTargets.AllViaServer);
    }
    [PunRPC]
    public void RpcUpdateState() {
        LobbyManager._instance.countdownPanel.StartingGame();
    }
    [PunRPC]
    public void RpcUpdateCountDown(int countDownTime) {
        LobbyManager._instance.countdownPanel.UpdateCountDown(countDownTime);
        LobbyManager._instance.isCounting = true;
        // Mirrors the last countdown value received.
        floorTime = countDownTime;
    }

    public void EndCounting() {
        photonView.RPC("RpcEndCounting", PhotonTargets.AllViaServer);
    }
    [PunRPC]
    public void RpcEndCounting() {
        LobbyManager._instance.countdownPanel.gameObject.SetActive(false);
        LobbyManager._instance.isCounting = false;
        // Stops every coroutine on LobbyManager, not only the countdown.
        LobbyManager._instance.StopAllCoroutines();
    }
}
