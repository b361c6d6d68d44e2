/*
 * On Awake, creates an EventSystem object with a StandaloneInputModule when the scene has none, so
 * UI input works; forceModuleActive keeps that module processing input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Prototype.NetworkLobby
{
    //Required when Using Event system in the sceen

    public class EventSystemChecker : MonoBehaviour
    {
        void Awake()
        {
            if (!FindObjectOfType<EventSystem>())
            {
                GameObject go = new GameObject("EventSystem");
                go.AddComponent<EventSystem>();
                go.AddComponent<StandaloneInputModule>().forceModuleActive = true;
            }
        }
    }
}
