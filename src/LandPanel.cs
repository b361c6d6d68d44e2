/*
 * Shows this land page only when enough stones were collected in the previous land, as set by that
 * land's MagicStone requirement; land 0 is left as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using static Context;

public class LandPanel : MonoBehaviour
{

    public int landNo;
    public Button NextButton;

    void Awake()
    {
        if (landNo > 0)
        {
            int currentMagicStone = LWDataManager.CountMagicStone(landNo - 1);
			if (LWDataManager.IsAdmin()) {
				// For admins the count is fixed at 45, which passes any requirement up to 45.
				currentMagicStone = 45;
			}
            if (currentMagicStone >= StaticContext.listLand[landNo - 1].MagicStone)
            {
                this.gameObject.SetActive(true);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
    }

	void Start () 
	{
	    
	}

	void Update () 
	{

	}
}
