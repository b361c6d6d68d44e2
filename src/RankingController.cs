/*
 * End-of-race results panel. On enable it marks the local player not ready, shows the captured
 * last frame, pays the local player gold from the rank keys "1st" to "4th" in the room properties,
 * and builds a "name:rank" list joined by '-' for SetRank, which sorts it and fills the rank
 * panels. Players holding no rank key are listed at rank 3. On disable, or when the cooldown runs
 * out, the player is marked ready and the master client clears the rank keys for the next race.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

public class RankingController : MonoBehaviour
{
    public GameObject[] panelRanks;
    /// <summary>
    /// Gold by finishing place, indexed by rank 0 to 3; its length also bounds the ranks
    /// TryParseRankEntry accepts.
    /// </summary>
    public int[] coinBonus = new int[] { 150, 100, 50, 0 };
    public string dataRank = "WIA:1-BBJC:2";
    string[] rankString = new string[]{
            "1st","2nd","3rd","4th"
    };
    public Image imageLastScene;
    static System.Action rewardCallback;
    private float cooldown = 5;
    /// <summary>
    /// Copy of the inspector bonuses taken in Awake, so per-race changes to coinBonus never carry
    /// into the next race.
    /// </summary>
    int[] givenBonus;
    private void Awake()
    {
        givenBonus = (int[])coinBonus.Clone();
    }
    private void OnEnable()
    {
        ExitGames.Client.Photon.Hashtable h = new ExitGames.Client.Photon.Hashtable();
        h.Add("isReady", false);
        PhotonNetwork.player.SetCustomProperties(h);

        // The panel only stays up right after a game ends; otherwise it hides itself at once.
        if (Context.isEngame == false)
        {
            gameObject.SetActive(false);
            return;
        }
        if (Context.textureLastscene != null)
        {
            imageLastScene.sprite = Sprite.Create(Context.textureLastscene, new Rect(0, 0, Context.textureLastscene.width, Context.textureLastscene.height), Vector2.zero);
            imageLastScene.enabled = true;
        }

        string rankdataString = string.Empty;
        // Each race starts from the given bonuses; the changes below last for this race only.
        coinBonus = (int[])givenBonus.Clone();
        Room room = PhotonNetwork.room;
        for (int i = 0; i < rankString.Length; i++)
        {
            object obj;
            room.customProperties.TryGetValue(rankString[i], out obj);
            if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
            {
                // An entry "7-Name" splits into id 7 and Name; one that does not split this way is
                // skipped.
                string[] entryParts = obj.ToString().Split('-');
                int id;
                if (entryParts.Length < 2 || !int.TryParse(entryParts[0], out id))
                {
                    continue;
                }
                // A zero bonus becomes 10, and in a solo run any placed rank pays 50 instead of
                // the table value.
                if (coinBonus[i] == 0 && Context.isEngame)
                {
                    coinBonus[i] = 10;
                }
                if (Context.runAlone && Context.isEngame)
                {
                    coinBonus[i] = 50;
                }
                if (id != PhotonNetwork.player.ID)
                {
                    rankdataString += entryParts[1] + ":" + i + "-";
                }
                else
                {
                    rankdataString += "YOU:" + i + "-";
                    //nhận thưởng
                    LWDataManager.AddGolds(coinBonus[i],()=>{
                        GUIManager.Instance.RefreshGolds();
                    });


                }
            }
        }
        for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
        {
            // A player whose "id-name" string is in no room property did not finish and is listed
            // at rank 3.
            if (!room.customProperties.ContainsValue(PhotonNetwork.playerList[i].ID + "-" + PhotonNetwork.playerList[i].name))
            {
                if (!PhotonNetwork.playerList[i].isLocal)
                {
                    rankdataString += PhotonNetwork.playerList[i].name + ":" + 3 + "-";
                }
                else
                {
                    rankdataString += "YOU"+ ":" + 3 + "-";
                }
            }
        }
        Context.isEngame = false;
        if (string.IsNullOrEmpty(rankdataString) == false)
        {
            // Drops the trailing '-': "Ann:1-YOU:0-" becomes "Ann:1-YOU:0".
            rankdataString = rankdataString.Remove(rankdataString.Length - 1);
            SetRank(rankdataString);
            // The panel stays up for 10 seconds before Update hides it.
            cooldown = 10;
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        Context.runAlone = false;




    }
    private void OnDisable()
    {
        ExitGames.Client.Photon.Hashtable h = new ExitGames.Client.Photon.Hashtable();
        h.Add("isReady", true);
        PhotonNetwork.player.SetCustomProperties(h);
        // Only the master client resets the four rank keys, and to empty strings, which Finish and
        // OnEnable treat as free.
        if (PhotonNetwork.isMasterClient)
        {
            ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable();
            hash.Add(rankString[0], string.Empty);
            hash.Add(rankString[1], string.Empty);
            hash.Add(rankString[2], string.Empty);
            hash.Add(rankString[3], string.Empty);
            PhotonNetwork.room.SetCustomProperties(hash);
        }
        Context.runAlone = false;
    }
    private void Update()
    {
        cooldown -= Time.deltaTime;
        if(cooldown < 0){
            gameObject.SetActive(false);
        }
    }
    public void SetRank(string rankData)
    {
        // Pieces that fail to parse, such as empty ones or ranks outside 0 to 3, are dropped
        // before sorting.
        List<string> validGroups = new List<string>();
        foreach (string group in rankData.Split('-'))
        {
            string groupName;
            int groupRank;
            if (TryParseRankEntry(group, out groupName, out groupRank))
            {
                validGroups.Add(group);
            }
        }
        string[] rankGroup = validGroups.ToArray();
        int[] ranks = new int[rankGroup.Length];
        Debug.Log("Rank Data : " + rankData);
        for (int i = 0; i < rankGroup.Length; i++)
        {
            int rank;
            string playerName;
            TryParseRankEntry(rankGroup[i], out playerName, out rank);
            ranks[i] = rank;
        }

        // Exchange sort on rank that swaps names along with ranks: "Ann:1-YOU:0" ends with YOU
        // first.
        for (int i = 0; i < ranks.Length - 1; i++)
        {
            for (int j = i + 1; j < ranks.Length; j++)
            {

                if (ranks[i] > ranks[j])
                {
                    int temp = ranks[i];
                    ranks[i] = ranks[j];
                    ranks[j] = temp;

                    string tempR = rankGroup[i];
                    rankGroup[i] = rankGroup[j];
                    rankGroup[j] = tempR;
                }
            }
        }
        // Fills no more panels than exist; panel i shows the i-th best entry.
        for (int i = 0; i < rankGroup.Length && i < panelRanks.Length; i++)
        {
            Debug.Log("Ranking" + rankGroup[i]);
            int rank;
            string playerName;
            TryParseRankEntry(rankGroup[i], out playerName, out rank);
            int bonusCoin = coinBonus[rank];
            if (playerName.Equals("YOU"))
            {
                if (bonusCoin == 0 && Context.isEngame)
                    bonusCoin = 10;
                 if (Context.isEngame == true && Context.runAlone == true)
                {
                    bonusCoin = 50;
                }
            }
            ranks[i] = rank;
            panelRanks[i].GetComponent<RankPanel>().SetData(rank, playerName, bonusCoin);
        }
    }

    /// <summary>
    /// Splits on the last ':' so a name containing ':' still parses, and succeeds only for an
    /// integer rank from 0 to coinBonus.Length - 1: "A:b:2" gives name "A:b" and rank 2.
    /// </summary>
    private bool TryParseRankEntry(string entry, out string playerName, out int rank)
    {
        playerName = null;
        rank = 0;
        int separator = entry.LastIndexOf(':');
        if (separator < 0 || !int.TryParse(entry.Substring(separator + 1), out rank) || rank < 0 || rank >= coinBonus.Length)
        {
            return false;
        }
        playerName = entry.Substring(0, separator);
        return true;
    }

}
