/*
 * Declares a private star image array; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LosePanelController : MonoBehaviour
{
    private Image[] stars;

    void Start()
    {
    }

    void Update()
    {
    }
}
