/*
 * Sets up one level button on the land map from saved progress. It dims uncollected stones,
 * unlocks passed levels (or all levels for admins), shows an open chest on cleared boss levels and
 * animates the button of the current level. Clicking records the selection and opens the level
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using static Context;

public class LevelButton : MonoBehaviour
{
    private int level;
    private int landNo;
    public bool isBoss;
    private Button _button;
    public LevelSceneController levelSceneController;

    private Animator _animator;

    [SerializeField]
    private Image[] magicStone;
    public Sprite treasureOpen;
    public Sprite treasureClose;

    void Start()
    {
        _button = GetComponent<Button>();
        _animator = GetComponent<Animator>();
        level = int.Parse(GetComponentInChildren<Text>().text);
        // The child label is 1-based while saved data is 0-based: a button labelled 3 reads level
        // 2.
        level--;
        landNo = GetComponentInParent<LandPanel>().landNo;
        List<bool> listStoneStatus = LWDataManager.GetMagicStone(landNo, level);

        for (int i = 0; i < magicStone.Length; i++)
        {
            // Assumes the saved list has at least as many entries as there are stone images.
            if (!listStoneStatus[i])
            {
                magicStone[i].color = Color.black;
                magicStone[i].SetAlpha(0.3f);
            }
        }

        if (LWDataManager.PassedLevel(landNo, level))
        {
            _button.interactable = true;
        }
        else if (LWDataManager.IsAdmin())
        {
            _button.interactable = true;
        }
        else
        {
            _button.interactable = false;
        }

        if (isBoss && LWDataManager.PassedBossLevel(landNo, level))
        {
            _button.targetGraphic.GetComponent<Image>().sprite = treasureOpen;
        }

        // Progress is stored as land-level, for example 1-4 for land 1, level 4, and both parts
        // are compared directly with this button's values.
        string[] process = LWDataManager.GetCurrentProcess().Split('-');
        int currentLevel = int.Parse(process[1]); //level
        int currentLand = int.Parse(process[0]);  //land

        if (_animator != null)
        {
            if (level == currentLevel && landNo == currentLand)
                _animator.enabled = true;
        }
    }

    public void OnLevelClick()
    {
        LWDataManager.SetCurrentSelect(landNo, level);
        // Only boss buttons pass their current sprite, open or closed chest, so the panel can show
        // it.
        levelSceneController.levelPanel.ShowPanel(landNo, level, isBoss ? _button.targetGraphic.GetComponent<Image>().sprite : null);
    }
}
