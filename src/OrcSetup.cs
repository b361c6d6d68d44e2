using UnityEngine;
using UnityEngine.Networking;
#if CORGIENGINE
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
#endif // CORGIENGINE
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;

public class OrcSetup : Photon.PunBehaviour
{
    [Header("UI")]
    public Text m_NameText;
    public GameObject m_Crown;
    [Space]

    [Header("Network")]
    public string m_PlayerSkin;
    public string m_PlayerName;
    public int m_LocalID;
    public bool m_IsReady;
    protected bool m_isLeader;
    public SkeletonAnimator skeletonAnimator;
    public int currentRank;
    public GameObject crownObj;
    public GameObject arrowObj;
    public TextMesh nameText;
    public int finishRank = 3;
    public bool isFinish;
    public bool isFreeze = false;
    public GameObject boostSpeedPrefab, boostMagnetPrefab, boostShieldPrefab, boostAxePrefab;
    // Use this for initialization
    void Awake()
    {
        m_Crown.SetActive(false);
        nameText.text = m_PlayerName = photonView.owner.name;
        m_PlayerSkin = "hat0";
        if (photonView.owner.allProperties.ContainsKey("Skin"))
            m_PlayerSkin = photonView.owner.allProperties["Skin"].ToString();
    }

    void Start()
    {
        skeletonAnimator.skeleton.SetSkin(m_PlayerSkin);
    }

    public void Update()
    {
        if (!photonView.isMine)
            return;
        m_isLeader = currentRank == 1;
        arrowObj.SetActive(photonView.isMine);
        crownObj.SetActive(m_isLeader);
    }

    public void SetLeader(bool leader)
    {
        RpcSetLeader(leader);
    }

    public void RpcSetLeader(bool leader)
    {
        m_isLeader = leader;
    }

    public void CmdSetReady()
    {
        m_IsReady = true;
        if(photonView.owner.isMasterClient)
            RpcSetReady();
    }

    public void RpcSetReady()
    {
        m_IsReady = true;
    }

    public void ActivateCrown(bool active)
    {
        m_Crown.SetActive(active ? m_isLeader : false);
        m_NameText.gameObject.SetActive(active);
    }
    public virtual void CmdRunToTarget(Vector3 targetPos, int rank)
    {

    }
    public void ActiveItems(bool isSpeed, bool isAxe, bool isMagnet, bool isShield)
    {
        if (isSpeed)
        {
            GameObject boost = Instantiate(boostSpeedPrefab);
            boost.transform.parent = this.transform;
            boost.transform.position = this.transform.position;
            boost.transform.localScale = Vector3.one;
        }
        if (isAxe)
        {
            Debug.Log("Equipped Axe");
            if (photonView.isMine)
            {
                LWDataManager.SetAxe(6);
                GUIManager.Instance.RefreshAxes();
            }
        }
        if (isMagnet)
        {
            GameObject boost = Instantiate(boostMagnetPrefab);
            boost.transform.parent = this.transform;
            boost.transform.position = this.transform.position;
        }
        if (isShield)
        {
            GameObject boost = Instantiate(boostShieldPrefab);
            boost.transform.parent = this.transform;
            boost.transform.position = this.transform.position;
        }
    }
    public void ApplyItem(bool isSpeed, bool isAxe, bool isMagnet, bool isShield)
    {
        Debug.Log("<COLOR=YELLOW> Equipped: " + isSpeed + ":" + isAxe + ":" + isMagnet + ":" + isShield + "</COLOR>");
        if (photonView.isMine)
        {
            photonView.RPC("RpcApplyItem", PhotonTargets.OthersBuffered, isSpeed, isAxe, isMagnet, isShield, photonView.ownerId);
            ActiveItems(isSpeed, isAxe, isMagnet, isShield);
            Context.ResetItemEquipped();
        }
    }

    [PunRPC]
    public void RpcApplyItem(bool isSpeed, bool isAxe, bool isMagnet, bool isShield, int viewId)
    {
        if (photonView.ownerId == viewId && !photonView.isMine)
            ActiveItems(isSpeed, isAxe, isMagnet, isShield);
    }
}
