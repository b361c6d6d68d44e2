/*
 * Shows the pre-match countdown: negative values hide the panel, while values from zero up show
 * "Match Starting in N" and turn on the black image once the count is below 6. StartingGame shows
 * the panel with its final text and the black image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Prototype.NetworkLobby
{
    public class LobbyCountdownPanel : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Text UIText;
        [SerializeField]
        private Image blackImage;
         public void UpdateCountDown(int countdown)
        {
            if (countdown < 0)
            {
                gameObject.SetActive(false);
                return;
            }
            UIText.text = string.Format("Match Starting in {0}", countdown);
            gameObject.SetActive(countdown >= 0);
            blackImage.gameObject.SetActive(countdown < 6);
        }
		public void StartingGame(){
            gameObject.SetActive(true);
            UIText.text = "Starting game";
            blackImage.gameObject.SetActive(true);
        }
    }
}
