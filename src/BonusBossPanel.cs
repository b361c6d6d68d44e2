/*
 * Swaps the treasure image between closed and open sprites; each setter leaves the current sprite
 * in place when its sprite field is unassigned.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BonusBossPanel : MonoBehaviour
{

    public Sprite treasureClose;
    public Sprite treasureOpen;
    /// <summary>
    /// Both setters write to this image without a null check, so it must be assigned before either
    /// setter is called.
    /// </summary>
    public Image treasure;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetTreasureClose()
    {
        if (treasureClose != null)
        {
            treasure.sprite = treasureClose;
        }
    }

    public void SetTreasureOpen()
    {
        if (treasureOpen != null)
        {
            treasure.sprite = treasureOpen;
        }
    }
}
