/*
 * A pop-up for one level: ShowPanel shows the stones already collected, the title and a chest or
 * star backdrop. OnClickPlay stores the selection globally, fades to black and loads the level's
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using static Context;

public class LevelPanel : BaseBox
{
    private int landNo;
    private int level;

    public Image fader;
    public Text LevelText;

    [SerializeField]
    private Image[] magicStone;
    public Sprite starBackgroundSprite;
    public Image starBackground;

    public void ShowPanel(int landNo, int level, Sprite treasure)
    {
        gameObject.SetActive(true);
        List<bool> listStoneStatus = LWDataManager.GetMagicStone(landNo, level);

        for (int i = 0; i < magicStone.Length; i++)
        {
            if (!listStoneStatus[i])
            {
                magicStone[i].gameObject.SetActive(false);
            }
            else
            {
                magicStone[i].gameObject.SetActive(true);
            }
        }

        this.landNo = landNo;
        this.level = level;
        // The title is 1-based: level 0 shows as Plant - 1.
        LevelText.text = "Plant - " + (level + 1);


        if (treasure != null)
        {
            starBackground.sprite = treasure;
        }
        else
        {
            starBackground.sprite = starBackgroundSprite;
        }
    }

    public void OnClickPlay()
    {
        StaticContext.levelSelected = this.level;
        StaticContext.landSelected = this.landNo;
        fader.gameObject.SetActive(true);
        StartCoroutine(MMFade.FadeImage(fader, 1f, new Color(0f, 0f, 0f, 1.0f)));
        // The scene name uses the 0-based level, so land 1, level 0 loads Map1-0; the fade starts,
        // but the load is requested at once.
        LevelManager.Instance.GotoLevel("Map" + StaticContext.landSelected + "-" + StaticContext.levelSelected);
    }

    public override void OnClickCloseButton()
    {
        base.OnClickCloseButton();
    }
}
