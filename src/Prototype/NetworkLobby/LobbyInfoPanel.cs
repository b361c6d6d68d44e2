/*
 * Info dialog with a message, a button label and a Spine avatar that takes the skin in
 * Context.playerSkin each time the panel is enabled, if one is set.
 */
using UnityEngine.UI;
using UnityEngine;
using Spine.Unity;

namespace Prototype.NetworkLobby
{
    public class LobbyInfoPanel : MonoBehaviour
    {
        public Text infoText;
        public Text buttonText;
        [SerializeField]
        SkeletonGraphic avatar;

        // Use this for initialization
        void OnEnable()
        {
            if (!string.IsNullOrEmpty(Context.playerSkin))
            {
                avatar.initialSkinName = Context.playerSkin;
                avatar.Initialize(true);
            }
         
        }

        public void Display(string info, string buttonInfo)
        {
            infoText.text = info;
            buttonText.text = buttonInfo;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides the panel, asks Photon to disconnect, then resets Context.disconnectReason to
        /// None.
        /// </summary>
        public void OnClickCancel()
        {
            gameObject.SetActive(false);

      
            PhotonNetwork.Disconnect();
            Context.disconnectReason = DisconnectReason.None;
            Debug.Log("Leave Room now");
        }
    }
}
