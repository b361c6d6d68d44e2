using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
#if CORGIENGINE
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
#endif // CORGIENGINE

public class IntroSceneController : MonoBehaviour
{
    public GameObject[] intros;
    int currentIntro = 0;
    public Image fader;

    float timer = 1f;
    // Use this for initialization
    void Start()
    {
        LWDataManager.SetFirstPlay();
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0 && Input.GetMouseButtonDown(0))
        {
            if (intros[1].activeInHierarchy)
            {
                fader.gameObject.SetActive(true);
                StartCoroutine(MMFade.FadeImage(fader, 1f, new Color(0f, 0f, 0f, 1f)));
                LevelManager.Instance.GotoLevel("Level");
                enabled = false;
            }
            else
            {
                intros[currentIntro].SetActive(true);
                currentIntro += 1;
                if (currentIntro > 1)
                    currentIntro = 1;

                timer = 1f;
            }
        }
        else if (timer <= -1)
        {
            if (intros[1].activeInHierarchy)
            {
                fader.gameObject.SetActive(true);
                StartCoroutine(MMFade.FadeImage(fader, 1f, new Color(0f, 0f, 0f, 1f)));
                LevelManager.Instance.GotoLevel("Level");
                enabled = false;
            }
            else
            {
                intros[currentIntro].SetActive(true);
                currentIntro += 1;
                if (currentIntro > 1)
                    currentIntro = 1;

                timer = 1f;
            }
        }
    }
}
