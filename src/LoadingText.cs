using UnityEngine;
using UnityEngine.UI;
public class LoadingText : MonoBehaviour
{
    public Text textLoading;
    public string loadingText = "Loading map";
    float timeCooldown = 1f;
    // Start is called before the first frame update
    void Start()
    {
        textLoading.text = loadingText;
    }

    // Update is called once per frame
    void Update()
    {
        if (timeCooldown > 0) {
            // Unscaled time keeps the dots moving while the game is paused.
            timeCooldown -= Time.unscaledDeltaTime;
        }
        else {
            textLoading.text += ".";
            // Cycles up to three dots: "Loading map..." then back to no dots.
            if (textLoading.text.Length > loadingText.Length + 3) {
                textLoading.text = loadingText;
            }
            timeCooldown = 1f;
        }
    }
}
