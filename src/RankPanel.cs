using UnityEngine;
using UnityEngine.UI;

public class RankPanel : MonoBehaviour {

    public Text textRank;
    public Text textName;
    public Text textCoin;

    public Color[] colorRanks;
    /// <summary>
    /// Only four ranks exist; rank is 0-based and must be in 0 to 3 and within colorRanks.
    /// </summary>
    string[] rankText = { "1st", "2nd", "3rd", "4th" };

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetData(int rank, string name, int coin)
    {
        textRank.text = rankText[rank];
        textRank.color = colorRanks[rank];
        textName.text = name;
        textCoin.text = "+" + coin;

        // Only the row for the local player is highlighted.
        if ("YOU".Equals(name))
        {
            GetComponent<Image>().enabled = true; //highlight
        }
        else
        {
            GetComponent<Image>().enabled = false;
        }
    }
}
