using UnityEngine;
using UnityEngine.Networking;

namespace Prototype.NetworkLobby
{
    //	This component works in tandem with NetworkLobbyManager to setup multiplayer games, 
    //	most games will require their own modifcation of this class to GamePlay(); to suit their needs
    //	This component is a stub for where functionality can be added.

    public abstract class LobbyHook : MonoBehaviour
    {
        /// <summary>
        /// Does nothing by default; override it to set up the game player from its lobby player
        /// once the scene loads.
        /// </summary>
        public virtual void OnLobbyServerSceneLoadedForPlayer(NetworkManager manager, GameObject lobbyPlayer, GameObject gamePlayer)
        {

        }

    }
}
