// The host's part: resets Photon to one room with the local player (ID 1, master), adds remote players, delivers their RPCs and shows what went to the others.
using System.Collections.Generic;

public static class PhotonHost
{
    public static List<(PhotonView view, string method, object[] args)> SentToOthers = new List<(PhotonView, string, object[])>();
    static int nextPlayerID;

    public static void Reset()
    {
        PhotonNetwork.player = new PhotonPlayer { ID = 1, name = "" };
        PhotonNetwork.room = new Room { name = "Room" };
        PhotonNetwork.room.players.Add(PhotonNetwork.player);
        PhotonNetwork.lastViewID = 1000;
        nextPlayerID = 2;
        PhotonNetwork.automaticallySyncScene = false;
        SentToOthers.Clear();
    }

    public static PhotonPlayer AddPlayer(string name)
    {
        var p = new PhotonPlayer { ID = nextPlayerID++, name = name };
        PhotonNetwork.room.players.Add(p);
        return p;
    }

    public static void Receive(PhotonPlayer sender, PhotonView view, string method, params object[] args) => view.Call(sender, method, args);
}
