using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
#if CORGIENGINE
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
#endif // CORGIENGINE
using DG.Tweening;


public class GameSceneController : MonoBehaviour
{
   
    void Awake()
    {
        AdmobAds.Instance.RequestInterstitial();
    }

    public void BackToLevel()
    {
        SceneManager.LoadSceneAsync("Level");
    }

    public void EndGameWin()
    {
        LevelManager.Instance.SaveGame();
    }

    public void EndGameLose()
    {
    }
}
