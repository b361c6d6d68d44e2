using MoreMountains.CorgiEngine;
using UnityEngine;

/// <summary>
/// The race: the master starts it for all after the ready time; ChangeTimeEnd moves everyone's end.
/// </summary>
public class PhotonMultiplayerGame : Photon.MonoBehaviour
{
    public bool isStart;
    public float timeReady = 3;

    void Update()
    {
        if (!isStart && PhotonNetwork.isMasterClient && (timeReady -= Time.deltaTime) <= 0)
            photonView.RPC("RpcStartGame", PhotonTargets.AllViaServer);
    }

    [PunRPC]
    void RpcStartGame()
    {
        isStart = true;
        GameManager.Instance.IsStop = false;
        GameManager.Instance.Paused = false;
    }

    public void ChangeTimeEnd(float time)
    {
        photonView.RPC("RpcChangeTimeEnd", PhotonTargets.All, time);
    }

    [PunRPC]
    void RpcChangeTimeEnd(float time)
    {
        FindObjectOfType<MapOnlineController>().timeRace = time;
    }
}
