using UnityEngine;
using UnityEngine.UI;
using Photon;
#if CORGIENGINE
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
#endif // CORGIENGINE
using Com.LuisPedroFonseca.ProCamera2D;


[System.Serializable]
public class OrcManager
{
    public string m_PlayerSkin;
    public Transform m_SpawnPoint;
    
    [HideInInspector] public GameObject m_Instance;
    [HideInInspector] public GameObject m_TankRenderers;
    [HideInInspector] public int m_Wins;
    [HideInInspector] public string m_PlayerName;
    [HideInInspector] public int m_LocalPlayerID;
    
    public OrcSetup m_Setup;

    public void Setup()
    {
        m_Setup = m_Instance.GetComponent<OrcSetup>();
        if (m_Setup.photonView.isMine)
        {
            GameObject levelManager = GameObject.Find("LevelManager");
            if (levelManager != null)
            {
                levelManager.GetComponent<LevelManager>()._player = m_Instance.GetComponent<ICharacterBehavior>();
                levelManager.SetActive(true);
            }
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ProCamera2D>().AddCameraTarget(m_Instance.transform);

        }
        m_Setup.m_PlayerSkin = m_PlayerSkin;
        m_Setup.m_PlayerName = m_PlayerName;
        m_Setup.m_LocalID = m_LocalPlayerID;
        m_Setup.skeletonAnimator.skeleton.SetSkin(m_PlayerSkin);
    }
    
    public void DisableControl()
    {
    }

    public void EnableControl()
    {
    }

    public string GetName()
    {
        return m_Setup.m_PlayerName;
    }

    public void SetLeader(bool leader)
    {
        m_Setup.SetLeader(leader);
    }

    public bool IsReady()
    {
        return m_Setup.m_IsReady;
    }

    public void Reset()
    {
    }
}
