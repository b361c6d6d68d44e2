using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine.Networking;
using UnityEngine.UI;
#if CORGIENGINE
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
#endif // CORGIENGINE

public class MultiPlayerGameManager : NetworkBehaviour
{
    public static MultiPlayerGameManager s_Instance;
    public int m_NumRoundsToWin = 5;
    public float m_StartDelay = 3f;
    public float m_EndDelay = 3f;
    public static List<OrcManager> m_Orcs = new List<OrcManager>();
    public Text m_MessageText;
    public GameObject m_OrcPrefab;
    public Transform[] m_SpawnPoint;

    [HideInInspector][SyncVar]
    public bool m_GameIsFinished;

    [Header("UI")]
    [Space]
    public CanvasGroup m_FadingScreen;
    public CanvasGroup m_EndRoundScreen;

    const int k_CountDownTime = 2;
    int m_RoundNumber;
    WaitForSeconds m_StartWait;
    WaitForSeconds m_EndWait;
    OrcManager m_RoundWinner;
    OrcManager m_GameWinner;
    bool isStartFromServer = false;

    public float timeToUpdatePlatform;
    float timeUpdatePlatform;

    private void Awake()
    {
        s_Instance = this;

        GameManager.Instance.IsStop = true;
        GameManager.Instance.Paused = true;
    }

    [ServerCallback]
    void Start()
    {
        if (!NetworkServer.active)
            return;

        m_StartWait = new WaitForSeconds(m_StartDelay);
        m_EndWait = new WaitForSeconds(m_EndDelay);
    }

    [ServerCallback]
    void Update()
    {
        if (NetworkServer.active)
        {
            OrcSetup[] orcSetups = FindObjectsOfType<OrcSetup>();
            bool isReady = true;
            for (int i = 0; i < orcSetups.Length; i++)
            {
                if (!orcSetups[i].m_IsReady)
                {
                    isReady = false;
                    return;
                }
            }
            if (isReady && !isStartFromServer)
            {
                if (isServer)
                {
                    timeUpdatePlatform = this.timeToUpdatePlatform;
                }
                isStartFromServer = true;
                StartCoroutine(GameLoop());
            }
        }
    }

    public static void AddOrc(GameObject tank, int playerNum, string skin, string name, int localID)
    {
        OrcManager o = new OrcManager();

        o.m_Instance = tank;
        o.m_PlayerSkin = skin;
        o.m_PlayerName = name;
        o.m_LocalPlayerID = localID;
        o.Setup();

        m_Orcs.Add(o);
    }

    public void RemoveOrc(GameObject tank)
    {
        OrcManager currentTank = null;
        foreach (var orc in m_Orcs)
        {
            if (orc.m_Instance == tank)
            {
                currentTank = orc;
                break;
            }
        }

        if (currentTank != null)
        {
            m_Orcs.Remove(currentTank);
        }
    }

    IEnumerator GameLoop()
    {
        yield return new WaitForSeconds(k_CountDownTime);
        yield return StartCoroutine(RoundStarting());
    }

    IEnumerator RoundStarting()
    {
        CallRpcRoundStarting();

        yield return m_StartWait;

        yield return new WaitForSeconds(1);
        GameManager.Instance.IsStop = false;
        GameManager.Instance.Paused = false;
    }

    [ClientRpc]
    void RpcRoundStarting()
    {
        ResetAllTanks();
        DisableTankControl();
        m_RoundNumber++;
        m_MessageText.text = "ROUND " + m_RoundNumber;
        GameManager.Instance.IsStop = false;
        GameManager.Instance.Paused = false;
        StartCoroutine(ClientRoundStartingFade());
    }

    IEnumerator ClientRoundStartingFade()
    {
        float elapsedTime = 0.0f;
        float wait = m_StartDelay - 0.5f;

        yield return null;
        while (elapsedTime < wait)
        {
            if (m_RoundNumber == 1)
            {
                m_FadingScreen.alpha = 1.0f - (elapsedTime / wait);
            }
            else
            {
                m_EndRoundScreen.alpha = 1.0f - (elapsedTime / wait);
            }

            elapsedTime += Time.deltaTime;

            if (elapsedTime / wait < 0.5f)
            {
                ResetAllTanks();
            }
            yield return null;
        }

        m_MessageText.text = string.Empty;
    }

    IEnumerator RoundPlaying()
    {
        CallRpcRoundPlaying();
        while (!OneTankLeft())
        {
            yield return null;
        }
    }

    [ClientRpc]
    void RpcRoundPlaying()
    {
        EnableTankControl();
        m_MessageText.text = string.Empty;
    }

    IEnumerator RoundEnding()
    {
        m_RoundWinner = null;

        m_RoundWinner = GetRoundWinner();

        if (m_RoundWinner != null)
        {
            m_RoundWinner.m_Wins++;
        }

        m_GameWinner = GetGameWinner();

        CallRpcUpdateMessage(EndMessage(0));
        CallRpcRoundEnding();

        yield return m_EndWait;
    }

    [ClientRpc]
    void RpcRoundEnding()
    {
        DisableTankControl();
        StartCoroutine(ClientRoundEndingFade());
    }

    [ClientRpc]
    void RpcUpdateMessage(string msg)
    {
        m_MessageText.text = msg;
    }

    IEnumerator ClientRoundEndingFade()
    {
        float elapsedTime = 0.0f;
        float wait = m_EndDelay;
        while (elapsedTime < wait)
        {
            m_EndRoundScreen.alpha = elapsedTime / wait;

            elapsedTime += Time.deltaTime;

            yield return null;
        }
    }

    private bool OneTankLeft()
    {
        int numTanksLeft = 0;

        for (int i = 0; i < m_Orcs.Count; i++)
        {
        }

        return numTanksLeft <= 1;
    }

    private OrcManager GetRoundWinner()
    {
        for (int i = 0; i < m_Orcs.Count; i++)
        {
            if (m_Orcs[i].m_TankRenderers.activeSelf)
            {
                return m_Orcs[i];
            }
        }

        return null;
    }

    private OrcManager GetGameWinner()
    {
        int bestWinNum = 0;

        for (int i = 0; i < m_Orcs.Count; i++)
        {
            if (m_Orcs[i].m_Wins > bestWinNum)
            {
                bestWinNum = m_Orcs[i].m_Wins;
            }

            if (m_Orcs[i].m_Wins == m_NumRoundsToWin)
            {
                return m_Orcs[i];
            }
        }
        for (int i = 0; i < m_Orcs.Count && bestWinNum > 0; i++)
        {
            m_Orcs[i].SetLeader(bestWinNum == m_Orcs[i].m_Wins);
        }
        return null;
    }


    string EndMessage(int waitTime)
    {
        string message = "DRAW!";
        return message;
    }

    void ResetAllTanks()
    {
        for (int i = 0; i < m_Orcs.Count; i++)
        {
            m_Orcs[i].Reset();
            if (m_Orcs[i].m_Instance != null)
            {
                m_Orcs[i].m_Instance.transform.position = m_SpawnPoint[0].position;
            }
            
        }
    }


    void EnableTankControl()
    {
        for (int i = 0; i < m_Orcs.Count; i++)
        {
            m_Orcs[i].EnableControl();
        }
    }


    void DisableTankControl()
    {
        for (int i = 0; i < m_Orcs.Count; i++)
        {
            m_Orcs[i].DisableControl();
        }
    }


    void UNetVersion()
    {
    }

    public bool Networkm_GameIsFinished
    {
        get
        {
            return m_GameIsFinished;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref m_GameIsFinished, 1u);
        }
    }

    protected static void InvokeRpcRpcRoundStarting(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcRoundStarting called on server.");
            return;
        }
        ((MultiPlayerGameManager)obj).RpcRoundStarting();
    }

    protected static void InvokeRpcRpcRoundPlaying(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcRoundPlaying called on server.");
            return;
        }
        ((MultiPlayerGameManager)obj).RpcRoundPlaying();
    }

    protected static void InvokeRpcRpcRoundEnding(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcRoundEnding called on server.");
            return;
        }
        ((MultiPlayerGameManager)obj).RpcRoundEnding();
    }

    protected static void InvokeRpcRpcUpdateMessage(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcUpdateMessage called on server.");
            return;
        }
        ((MultiPlayerGameManager)obj).RpcUpdateMessage(reader.ReadString());
    }

    public void CallRpcRoundStarting()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcRoundStarting called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcRoundStarting);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcRoundStarting");
    }

    public void CallRpcRoundPlaying()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcRoundPlaying called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcRoundPlaying);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcRoundPlaying");
    }

    public void CallRpcRoundEnding()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcRoundEnding called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcRoundEnding);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcRoundEnding");
    }

    public void CallRpcUpdateMessage(string msg)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcUpdateMessage called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcUpdateMessage);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(msg);
        SendRPCInternal(networkWriter, 0, "RpcUpdateMessage");
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        if (forceAll)
        {
            writer.Write(m_GameIsFinished);
            return true;
        }
        bool wroteDirtyBits = false;
        if ((syncVarDirtyBits & 1u) != 0u)
        {
            if (!wroteDirtyBits)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                wroteDirtyBits = true;
            }
            writer.Write(m_GameIsFinished);
        }
        if (!wroteDirtyBits)
        {
            writer.WritePackedUInt32(syncVarDirtyBits);
        }
        return wroteDirtyBits;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        if (initialState)
        {
            m_GameIsFinished = reader.ReadBoolean();
            return;
        }
        int dirtyBits = (int)reader.ReadPackedUInt32();
        if ((dirtyBits & 1) != 0)
        {
            m_GameIsFinished = reader.ReadBoolean();
        }
    }

    static int kRpcRpcRoundStarting;
    static int kRpcRpcRoundPlaying;
    static int kRpcRpcRoundEnding;
    static int kRpcRpcUpdateMessage;
    static MultiPlayerGameManager()
    {
        kRpcRpcRoundStarting = 860744567;
        NetworkBehaviour.RegisterRpcDelegate(typeof(MultiPlayerGameManager), kRpcRpcRoundStarting, new CmdDelegate(InvokeRpcRpcRoundStarting));
        kRpcRpcRoundPlaying = -1201012201;
        NetworkBehaviour.RegisterRpcDelegate(typeof(MultiPlayerGameManager), kRpcRpcRoundPlaying, new CmdDelegate(InvokeRpcRpcRoundPlaying));
        kRpcRpcRoundEnding = 63900190;
        NetworkBehaviour.RegisterRpcDelegate(typeof(MultiPlayerGameManager), kRpcRpcRoundEnding, new CmdDelegate(InvokeRpcRpcRoundEnding));
        kRpcRpcUpdateMessage = 1166540423;
        NetworkBehaviour.RegisterRpcDelegate(typeof(MultiPlayerGameManager), kRpcRpcUpdateMessage, new CmdDelegate(InvokeRpcRpcUpdateMessage));
        NetworkCRC.RegisterBehaviour("MultiPlayerGameManager", 0);
    }
}
