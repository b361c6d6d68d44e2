/*
 * Places racer markers on the road line between startPos and endPos by progress fraction, toggles
 * each marker's frozen child and picks its sprite from the skin name.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoadLineController : MonoBehaviour {
	public Image [] icons;
    public Text posText;
	public Transform startPos,endPos;
	public Sprite[] listHatIcon;

	public float percent;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void UpdatePos(int index,float percent,string skin,bool isPlayer,bool isFrozen = false){
        // Only indexes 0 to 3 are drawn; later racers get no marker.
        if (index < 4)
        {
            icons[index].gameObject.SetActive(true);
            // Linear interpolation: percent 0 is startPos, 1 is endPos, 0.5 is halfway; no
            // clamping is done here.
            icons[index].transform.position = (endPos.position - startPos.position) * percent + startPos.position;
            icons[index].transform.GetChild(0).gameObject.SetActive(isFrozen);
            Color c = icons[index].GetComponent<Image>().color;
            c.a = 1;
            if(isPlayer){
                icons[index].GetComponent<Animator>().enabled = true;
                 c.a = 1;
                icons[index].GetComponent<Image>().color = c;
            }else{
                icons[index].GetComponent<Image>().color = c;
            }
            // Skin "hat3" becomes index 3 into listHatIcon.
            icons[index].sprite = listHatIcon[(int.Parse(skin.Replace("hat",string.Empty)))];
        }
	}
}
