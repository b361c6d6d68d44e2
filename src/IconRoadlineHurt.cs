/*
 * Flashes the attached UI Image between white and red every 0.1 seconds for two seconds after the
 * component is enabled, keeping the Image's starting alpha, then sets it back to white and
 * disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconRoadlineHurt : MonoBehaviour
{

    float timeHurt= 2f;
    float timeOut = 0.1f;
    Color color = Color.white;
    float startAlpha;
    // Use this for initialization
    void Start()
    {
        // Alpha is read once here, so every colour written later keeps the Image's original
        // transparency.
        startAlpha = GetComponent<Image>().color.a;
    }
    void OnEnable()
    {
        timeHurt = 2f;
    }
    // Update is called once per frame
    void Update()
    {
        if (timeHurt > 0)
        {
            timeHurt -= Time.deltaTime;
            if (timeOut > 0)
            {
                timeOut -= Time.deltaTime;
            }
            else
            {
                timeOut = 0.1f;
                color = color == Color.white ? Color.red : Color.white;
                color.a = startAlpha;
                GetComponent<Image>().color = color;
            }
        }
        else
        {
            Color c = Color.white;
            c.a = startAlpha;
            GetComponent<Image>().color = c;
            GetComponent<IconRoadlineHurt>().enabled = false;
        }

    }
}
