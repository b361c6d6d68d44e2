// Stand-in for Photon PUN (client and Photon server, plain): one client in one room, the local player its master.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public class PunRPCAttribute : Attribute { }

public struct PhotonMessageInfo { public PhotonPlayer sender; }

public class PhotonPlayer
{
    public int ID;
    public string name;
    public Hashtable customProperties = new Hashtable();
    public Hashtable allProperties => customProperties;
    public bool isLocal => ID == PhotonNetwork.player.ID;
    public bool isMasterClient => isLocal && PhotonNetwork.room != null;
    public void SetCustomProperties(Hashtable props) { foreach (var kv in props) customProperties[kv.Key] = kv.Value; }
}

public class Room
{
    public string name;
    public Hashtable customProperties = new Hashtable();
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();
    public void SetCustomProperties(Hashtable props) { foreach (var kv in props) customProperties[kv.Key] = kv.Value; }
}

// Serialization data in order: a writer's values are read back by a reader made over it.
public class PhotonStream
{
    readonly Queue<object> data = new Queue<object>();
    public bool isWriting { get; }
    public PhotonStream(bool isWriting, PhotonStream from = null) { this.isWriting = isWriting; if (from != null) data = from.data; }
    public void SendNext(object value) => data.Enqueue(value);
    public object ReceiveNext() => data.Dequeue();
}

public static class PhotonNetwork
{
    public static PhotonPlayer player { get; internal set; }
    public static Room room { get; internal set; }
    internal static int lastViewID;
    static PhotonNetwork() => PhotonHost.Reset();

    public static double time => Time.time;
    public static string playerName { get => player.name; set => player.name = value; }
    public static PhotonPlayer[] playerList => room != null ? room.players.ToArray() : new[] { player };
    public static bool isMasterClient => player.isMasterClient;
    // Kept only: in one process no other client is there to follow LoadLevel.
    public static bool automaticallySyncScene;

    // The view's fields are set on the prefab for the copy (so they are there in its Awake), then cleared.
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data = null)
    {
        var prefab = (GameObject)Resources.Load(prefabName);
        var view = prefab.GetComponent<PhotonView>();
        view.ownerId = player.ID; view.viewID = ++lastViewID; view.instantiationData = data;
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        view.ownerId = 0; view.viewID = 0; view.instantiationData = null;
        return go;
    }

    public static void LoadLevel(string levelName) => SceneManager.LoadScene(levelName);
    public static void LeaveRoom() => room = null;
    public static void Disconnect() => room = null;
}
