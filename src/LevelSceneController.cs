using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
#if CORGIENGINE
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
#endif // CORGIENGINE
using UnityEngine.UI;
using UnityEngine.Events;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;


public class LevelSceneController : BaseMainMenuScene
{

    public LevelPanel levelPanel;
    public AudioClip BackgroundAudioClip;
    public Image fader;
    public CanvasGroup notifyImage;
    public AudioClip noneSound;
    public GameObject downloadPanel;
    public GameObject evelPanel;
    public GameObject inappPanel;
    public GameObject loadingPanel;
    public int first;
    public int second;
    public int third;
    // Use this for initialization
    void Start()
    {
        SoundManager.Instance.PlayBackgroundMusic(BackgroundAudioClip);
        first = 0;
        second = 0;
        third = 0;
    }

    protected override void OnLoginSuccess()
    {

    }

    protected override void OnPause()
    {
    }

    protected override void OnPressEscape()
    {
        if (downloadPanel.activeInHierarchy)
        {
            downloadPanel.SetActive(false);
        }
        else if (levelPanel.gameObject.activeInHierarchy)
        {
            levelPanel.gameObject.SetActive(false);
        }
        else if (loadingPanel.activeInHierarchy)
        {
            loadingPanel.SetActive(false);
        }
        else if (inappPanel.activeInHierarchy)
        {
            inappPanel.SetActive(false);
        }
        else
        {
            OnClickBack();
        }
    }

    protected override void OnResume()
    {
    }

    public void OnClickBack()
    {
        fader.gameObject.SetActive(true);
        StartCoroutine(MMFade.FadeImage(fader, 1f, new Color(0f, 0f, 0f, 1f)));
        LevelManager.Instance.GotoLevel("MainMenu");
    }
    public void ShowCommingSoon()
    {
        if ((!notifyImage.gameObject.activeInHierarchy) && (!GUIManager.Instance.IsShowNotifyMessage()))
        {
            GUIManager.Instance.NotifyMessage("Comming Soon!");
            SoundManager.Instance.PlayOneShot(noneSound);
        }
    }

    public void ClickUnlock(string st)
    {
        if (st == "first")
            first += 1;
        else if ((first == 10) && (st == "second"))
            second += 1;
        else if ((second == 13) && (st == "third"))
        {
            third += 1;
            if (third == 15)
            {
                LWDataManager.SetAdmin();
                GUIManager.Instance.NotifyMessage("You are Admin!");
                LWDataManager.AddGolds(100000);
            }
        }

    }

    public void OpenArchivement()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate((bool state) => {
                if (state)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {
                    GUIManager.Instance.NotifyMessage("Please Check network connect");
                }
            });
        }
    }

    public void OpenLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Social.localUser.Authenticate((bool state) => {
                if (state)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    GUIManager.Instance.NotifyMessage("Please Check network connect");
                }
            });
        }
    }
}
