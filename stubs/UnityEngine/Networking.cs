// Stand-in for Unity's UNET (plain): one process that is server and client at once; an RPC goes straight to the object with its netId.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Networking
{
    public struct NetworkInstanceId
    {
        public uint Value { get; }
        public NetworkInstanceId(uint value) { Value = value; }
        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) => a.Value == b.Value;
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) => a.Value != b.Value;
        public override bool Equals(object o) => o is NetworkInstanceId n && n.Value == Value;
        public override int GetHashCode() => (int)Value;
        public override string ToString() => Value.ToString();
    }

    /// <summary>
    /// Both properties report true at all times, while in UNET each is true only while a server or
    /// a client is actually running.
    /// </summary>
    public static class NetworkServer { public static bool active => true; }
    public static class NetworkClient { public static bool active => true; }
    public static class NetworkCRC { public static void RegisterBehaviour(string name, int channel) { } }
    public class NetworkManager : MonoBehaviour { }

    // Every identity gets a fresh netId; the host's MakeClientCopyOf turns one into a client's copy of a server's object.
    public class NetworkIdentity : MonoBehaviour
    {
        static uint last;
        NetworkInstanceId id = new NetworkInstanceId(++last);
        public NetworkInstanceId netId => id;
        public bool isServer { get; private set; } = NetworkServer.active;
        public void MakeClientCopyOf(NetworkIdentity server) { id = server.id; isServer = false; }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);
        static readonly Dictionary<int, (Type type, CmdDelegate call)> rpcs = new Dictionary<int, (Type, CmdDelegate)>();
        public bool isServer => GetComponent<NetworkIdentity>()?.isServer ?? NetworkServer.active;
        public uint syncVarDirtyBits { get; private set; }
        protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
        {
            if (EqualityComparer<T>.Default.Equals(value, fieldValue)) return;
            syncVarDirtyBits |= dirtyBit;
            fieldValue = value;
        }
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }

        protected static void RegisterRpcDelegate(Type invokeClass, int cmdHash, CmdDelegate func) => rpcs[cmdHash] = (invokeClass, func);

        // Reads the message back (size, message type, packed hash, netId, then the arguments) and runs it on the target.
        protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName)
        {
            var reader = new NetworkReader(writer);
            reader.ReadInt16();
            reader.ReadInt16();
            int hash = (int)reader.ReadPackedUInt32();
            var target = reader.ReadNetworkId();
            if (!rpcs.TryGetValue(hash, out var rpc)) return;
            foreach (var identity in FindObjectsOfType<NetworkIdentity>())
                if (identity.netId == target)
                    foreach (var b in identity.GetComponents<NetworkBehaviour>())
                        if (rpc.type.IsInstanceOfType(b)) { rpc.call(b, reader); return; }
        }
    }

    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter w;
        public NetworkWriter() { w = new BinaryWriter(stream); }
        public void Write(short value) => w.Write(value);
        public void Write(bool value) => w.Write(value);
        public void Write(string value) => w.Write(value ?? "");
        public void Write(NetworkInstanceId value) => WritePackedUInt32(value.Value);
        public void WritePackedUInt32(uint value) => w.Write7BitEncodedInt((int)value);
        public byte[] ToArray() => stream.ToArray();
    }

    public class NetworkReader
    {
        readonly BinaryReader r;
        public NetworkReader(byte[] buffer) { r = new BinaryReader(new MemoryStream(buffer)); }
        public NetworkReader(NetworkWriter writer) : this(writer.ToArray()) { }
        public short ReadInt16() => r.ReadInt16();
        public bool ReadBoolean() => r.ReadBoolean();
        public string ReadString() => r.ReadString();
        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId(ReadPackedUInt32());
        public uint ReadPackedUInt32() => (uint)r.Read7BitEncodedInt();
    }

    [AttributeUsage(AttributeTargets.Field)] public class SyncVarAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ServerCallbackAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { }
}
