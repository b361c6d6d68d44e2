using UnityEngine;
using UnityEngine.UI;
#if CORGIENGINE
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
#endif // CORGIENGINE

public class MainMenuScene : BaseScene
{
    public Image fader;
    public AudioClip musicBackground;
    // Use this for initialization
    void Awake()
    {
        Context.Init();
    }

    void Start()
    {
        SoundManager.Instance.PlayBackgroundMusic(musicBackground);
    }

    public void OnTapToPlay()
    {
        fader.gameObject.SetActive(true);
        StartCoroutine(MMFade.FadeImage(fader, 1, new Color(0f, 0f, 0f, 1f)));
        if (LWDataManager.IsFirstPlay())
        {
            LevelManager.Instance.GotoLevel("Intro");
        }
        else
        {
            LevelManager.Instance.GotoLevel("Level");
        }
    }

    protected override void OnPause()
    {

    }

    protected override void OnResume()
    {
    }

    protected override void OnPressEscape()
    {
        ConfirmBox.Setup().AddMessageYesNo("Do you want to quit?",
                (object p) =>
                {
                    StopAllCoroutines();
                    Application.Quit();

                },
                null, null, null);
    }

}
