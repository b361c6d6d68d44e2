// Stand-in for Photon PUN's view components (plain): PhotonView (owner, RPC), PhotonTransformView, Photon.MonoBehaviour.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
    public int viewID;
    public int ownerId; // 0: a scene view, owned by the master client
    public object[] instantiationData;
    public List<Component> ObservedComponents = new List<Component>();

    public PhotonPlayer owner { get => PhotonNetwork.playerList.FirstOrDefault(p => p.ID == ownerId); set => ownerId = value?.ID ?? 0; }
    public bool isMine => ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // The local player is the master client, so only an RPC to it stays here.
        if (target != PhotonTargets.MasterClient)
            PhotonHost.SentToOthers.Add((this, methodName, parameters));
        if (target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered)
            Call(PhotonNetwork.player, methodName, parameters);
    }

    // Runs the [PunRPC] method of that name on each script of this object, with a trailing PhotonMessageInfo if it takes one.
    internal void Call(PhotonPlayer sender, string methodName, object[] args)
    {
        args = args ?? new object[0];
        foreach (var script in GetComponents<MonoBehaviour>())
            foreach (var m in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != methodName || !m.IsDefined(typeof(PunRPCAttribute), true)) continue;
                var ps = m.GetParameters();
                var a = ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo)
                    ? args.Append(new PhotonMessageInfo { sender = sender }).ToArray() : args;
                if (ps.Length != a.Length || ps.Where((p, i) => a[i] == null ? p.ParameterType.IsValueType : !p.ParameterType.IsInstanceOfType(a[i])).Any()) continue;
                m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, a, null);
                break;
            }
    }
}

public class PhotonTransformView : MonoBehaviour { }

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    public class PunBehaviour : MonoBehaviour { }
}
