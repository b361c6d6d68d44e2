/// <summary>
/// Used by PhotonNetwork.FindFriends to store the state and roomID for any given user (friend).
/// </summary>
/// <remarks>
/// The client manages a list of other players. These other players can be checked for their online-state and the room
/// they are currently in (if any).
/// </remarks>
public class FriendInfo
{
    public FriendInfo() { }

    /// <summary>
    /// Setters are limited to this assembly and subclasses, so outside code can only read.
    /// </summary>
    public string Name { get; protected internal set; }

    public bool IsOnline { get; protected internal set; }

    public string Room { get; protected internal set; }

    public bool IsInRoom
    {
        // A room is ignored when the user is offline, and an empty room name counts as no room.
        get { return this.IsOnline && !string.IsNullOrEmpty(this.Room); }
    }


    /// <summary>Summarizes the status of this user in a string.</summary>
    public override string ToString()
    {
        // The output is the name, a tab, then "is: offline", "is: playing" or "is: on master".
        return string.Format("{0}\t is: {1}", this.Name, !this.IsOnline ? "offline" : this.IsInRoom ? "playing" : "on master");
    }
}
