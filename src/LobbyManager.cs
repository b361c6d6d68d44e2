using System.Collections;
using Prototype.NetworkLobby;
using UnityEngine;

/// <summary>
/// The lobby scene's room: shows the room's players in the slots, offers running alone after a
/// lonely wait, and lets the master count down to the race.
/// </summary>
public class LobbyManager : MonoBehaviour
{
    public static LobbyManager _instance;
    public LobbyCountdownPanel countdownPanel;
    public PanelRunAloneController runAloneBox;
    public PhotonRPCController rpcController;
    public LobbyPlayer[] players;
    public bool isCounting;
    public bool isShowMessageBox;
    public float timeWait = 60;
    public int countdownTime = 10;
    private string _skin;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // The other clients follow the master's PhotonNetwork.LoadLevel to the race.
        PhotonNetwork.automaticallySyncScene = true;
        if (string.IsNullOrEmpty(PhotonNetwork.playerName))
            PhotonNetwork.playerName = "Player" + PhotonNetwork.player.ID;
    }

    void Update()
    {
        PhotonPlayer[] list = PhotonNetwork.playerList;
        for (int i = 0; i < players.Length; i++)
        {
            bool used = i < list.Length;
            players[i].playerID = used ? list[i].ID : -1;
            players[i].isMe = used && list[i].isLocal;
            players[i].gameObject.SetActive(used);
        }
        if (_skin != Context.playerSkin)
        {
            // OrcSetup reads the skin from its owner's "Skin" property.
            _skin = Context.playerSkin;
            ExitGames.Client.Photon.Hashtable h = new ExitGames.Client.Photon.Hashtable();
            h.Add("Skin", _skin);
            PhotonNetwork.player.SetCustomProperties(h);
        }
        if (list.Length < 2)
        {
            if (!isShowMessageBox && (timeWait -= Time.deltaTime) <= 0)
            {
                isShowMessageBox = true;
                runAloneBox.gameObject.SetActive(true);
            }
        }
        else if (PhotonNetwork.isMasterClient && !isCounting)
        {
            StartCoroutine(StartGame(countdownTime));
        }
    }

    public void RunAlone()
    {
        Context.runAlone = true;
        StartCoroutine(StartGame(-1));
    }

    /// <summary>
    /// Counts down from the given second for every client (none when negative), then loads the race.
    /// </summary>
    IEnumerator StartGame(int from)
    {
        isCounting = true;
        for (int i = from; i >= 0; i--)
        {
            rpcController.UpdateCountDown(i);
            yield return new WaitForSeconds(1);
        }
        rpcController.StartingGame();
        yield return new WaitForSeconds(1);
        rpcController.EndCounting();
        PhotonNetwork.LoadLevel("Race");
    }
}
