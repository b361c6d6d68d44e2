/*
 * Runs an online race map: spawns the local player's networked character with the lobby's item
 * flags, then each frame measures every racer's progress from startPoint to endPoint along one
 * axis, moves their road-line markers, ranks them and counts the race clock down. When the clock
 * hits zero after the game has started, or EndRace is called, the screen is captured into Context
 * and two seconds later the master client loads the lobby scene. isEndGame stops the per-frame
 * race logic once either ending begins.
 */
using System.Collections;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

public class MapOnlineController : Photon.PunBehaviour
{
    public TYPE mapType;
    public GameObject startPoint;
    public GameObject endPoint;
    public Text timeText;
    public Text rankText;
    public float timeRace;
    RoadLineController roadLineController;
    Vector3 distance;
    public OrcSetup[] listOrc;
    public bool isEndGame = false;
    public Transform spawmPos;
    public GameObject fireWork;
    public GameObject panelEndRace;
    public GameObject panelTimeOut;
    bool isCallShowEndGame;
    /// <summary>
    /// Per-racer ranking score: progress fraction while racing, or 10 minus finishRank once
    /// finished, so any finisher outranks everyone still running.
    /// </summary>
    public float[] listPercent;

    string[] rankString = new string[]{
            "1st","2nd","3rd","4th"
    };
    // Use this for initialization
    void Awake()
    {

    }
    void Start()
    {
        distance = endPoint.transform.position - startPoint.transform.position;
        GameObject orc = PhotonNetwork.Instantiate("Orc", spawmPos.transform.position + new Vector3(0, 0, -2), Quaternion.identity, 0);
        orc.GetComponent<OrcSetup>().ApplyItem(Context.isSpeed, Context.isAxe, Context.isMagnet, Context.isShield);
        if (PhotonNetwork.room != null)
        {
            GameManager.Instance.IsStop = true;
        }
        GameManager.Instance.Paused = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isEndGame == false)
        {
            // Racers are looked up every frame, so the arrays follow the characters present in the
            // scene.
            listOrc = FindObjectsOfType<OrcSetup>();
            if (listOrc.Length > 0)
            {
                listPercent = new float[listOrc.Length];
                for (int i = 0; i < listOrc.Length; i++)
                {
                    Vector3 playerPos = listOrc[i].transform.position;
                    float percent = 0;
                    if (mapType == TYPE.Horizontal)
                    {
                        // Example: start x 0, end x 200, racer at x 50 gives 0.25; past the end it
                        // is capped at 1 below, while behind the start it goes negative.
                        percent = (playerPos.x - startPoint.transform.position.x) / distance.x;
                    }
                    else
                    {
                        percent = (playerPos.y - startPoint.transform.position.y) / distance.y;
                    }
                    percent = percent > 1 ? 1 : percent;
                    if (listOrc[i].isFinish == true)
                    {
                        // finishRank 0 scores 10 and finishRank 1 scores 9, both above the capped
                        // progress of 1.
                        listPercent[i] = 10 - listOrc[i].finishRank;
                    }
                    else
                    {
                        listPercent[i] = percent;
                    }

                    bool isMePlayer = listOrc[i].photonView.isMine;
                    if (roadLineController == null)
                    {
                        roadLineController = FindObjectOfType<RoadLineController>();
                    }
                    bool isFrozen = listOrc[i].GetComponent<CharacterBehaviorOnline>().isFrezze ;
                    roadLineController.UpdatePos(i, percent, listOrc[i].m_PlayerSkin, isMePlayer,isFrozen);
                }
                for (int i = listOrc.Length; i < roadLineController.icons.Length; i++)
                {
                    roadLineController.icons[i].gameObject.SetActive(false);
                }
                for (int i = 0; i < listOrc.Length; i++)
                {
                    // Rank is one plus the number of racers with a strictly higher score, so ties
                    // share a rank: scores 0.5, 0.5, 0.2 give ranks 1, 1, 3.
                    int rank = 1;
                    float percent = listPercent[i];
                    for (int j = 0; j < listPercent.Length; j++)
                    {
                        if (i != j)
                        {
                            if (percent < listPercent[j])
                            {
                                rank++;
                            }
                        }
                    }
                    listOrc[i].currentRank = rank;
                    if (listOrc[i].photonView.isMine)
                    {
                        // rankString holds four labels, so this lookup covers ranks 1 to 4.
                        rankText.text = rankString[rank - 1];
                    }


                }
            }
            if (timeRace > 0)
            {
                // Unscaled time keeps the clock counting even when the time scale is changed.
                timeRace -= Time.unscaledDeltaTime;
                //Hien thị thời gian đếm ngược
                int minute = Mathf.FloorToInt(timeRace / 60);
                minute = minute < 0 ? 0 : minute;
                int second = Mathf.FloorToInt(timeRace % 60);
                second = second < 0 ? 0 : second;

                // Minutes always get a leading zero: 125 seconds left shows 02:05.
                string time = "0" + minute + ":";
                if (second < 10) time += "0";
                time += second;

                timeText.text = time;
                if (timeRace < 10)
                {
                    timeText.GetComponent<Animator>().enabled = true;
                }
            }
            else
            {
                timeRace = 0;
                var game = FindObjectOfType<PhotonMultiplayerGame>();
                // Running out of time ends the game only after the multiplayer game has started
                // and no ending is under way.
                if (game.isStart == true && isEndGame == false)
                {
                    EndGame();
                }
            }

        }
        else
        {
            // Only the master client loads the lobby, once, after IEWaitForEndGame has set
            // isCallShowEndGame.
            if (PhotonNetwork.player.isMasterClient && isCallShowEndGame)
            {
                isCallShowEndGame = false;
                PhotonNetwork.LoadLevel("LobbyScene");
            }
        }
    }

    /// <summary>
    /// Time-out ending: unlike EndRace, it also stops the music, shows the time-out panel and sets
    /// GUIManager.isNoPanel.
    /// </summary>
    public void EndGame()
    {
        isEndGame = true;
        Context.isEngame = true;
        SoundManager.Instance.StopBackgroundMusic();
        panelTimeOut.SetActive(true);
        GUIManager.Instance.isNoPanel= true;
        StartCoroutine(IEWaitForEndGame());
    }
    public void EndRace()
    {
        isEndGame = true;
        Context.isEngame = true;
        StartCoroutine(IEWaitForEndGame());
    }
    public void ShowFireWork()
    {
        fireWork.SetActive(true);
    }
    /// <summary>
    /// Waits for the frame to finish so ReadPixels copies the rendered screen into a texture kept
    /// in Context.textureLastscene, then waits two seconds before allowing the lobby load.
    /// </summary>
    IEnumerator IEWaitForEndGame()
    {
        yield return new WaitForEndOfFrame();
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false, true);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();
        yield return new WaitForEndOfFrame();
        Context.textureLastscene = tex;
        //Xử lý khi hết game
        yield return new WaitForSeconds(2);
        isCallShowEndGame = true;
       

    }
    public enum TYPE { Horizontal, Vertical }
}
