// Stand-in for Unity's UNET networking (UnityEngine.Networking): the network is this process. Servers
// listen on their port, a client joins the one listening on its port (no address is dialled), players
// spawn; Commands and ClientRpcs are plain calls, as on a UNET host; SyncVar hooks run at the frame's end.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute { public string hook; }
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)]
    public class ServerAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)]
    public class ServerCallbackAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class NetworkSettingsAttribute : Attribute { public int channel; public float sendInterval = 0.1f; }

    public struct NetworkInstanceId
    {
        readonly uint id;
        public NetworkInstanceId(uint value) { id = value; }
        public uint Value { get { return id; } }
    }

    internal static class Net
    {
        internal static Dictionary<int, NetworkManager> servers = new Dictionary<int, NetworkManager>();
        internal static Dictionary<uint, NetworkIdentity> identities = new Dictionary<uint, NetworkIdentity>();
        internal static uint nextId;

        internal static void Reset()
        {
            servers.Clear(); identities.Clear(); nextId = 0; NetworkManager.singleton = null;
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Engine.Caught(e); }
        }

        internal static void Join(NetworkManager server, NetworkConnection conn)
        {
            server.connections.Add(conn);
            Guard(() => server.OnServerConnect(conn));
            Guard(() => server.OnServerAddPlayer(conn, 0));
        }

        internal static void StartServerOn(GameObject g)
        {
            foreach (GameObject o in Engine.Tree(g))
                foreach (Component c in o.components.ToArray())
                    if (c is NetworkBehaviour) { NetworkBehaviour b = (NetworkBehaviour)c; Guard(b.OnStartServer); }
        }
    }

    public sealed class NetworkIdentity : MonoBehaviour
    {
        [NonSerialized] NetworkInstanceId id;
        [NonSerialized] internal NetworkConnection connection;

        public NetworkInstanceId netId { get { return id; } }
        public NetworkConnection connectionToClient { get { return connection; } }
        public bool isLocalPlayer { get { return connection != null && connection.local != null; } }

        internal override void OnWake()
        {
            id = new NetworkInstanceId(++Net.nextId);
            Net.identities[id.Value] = this;
        }
    }

    public class PlayerController
    {
        public GameObject gameObject;
        public short playerControllerId;
    }

    public class NetworkConnection
    {
        public List<PlayerController> playerControllers = new List<PlayerController>();
        internal NetworkManager server;
        internal NetworkManager local;

        /// <summary>The server drops this connection: its OnServerDisconnect runs, and for this process's
        /// client its OnClientDisconnect.</summary>
        public void Disconnect()
        {
            if (server == null || !server.connections.Remove(this)) return;
            NetworkManager s = server;
            Net.Guard(() => s.OnServerDisconnect(this));
            Drop();
        }

        internal void Drop()
        {
            NetworkManager m = local;
            if (m == null || m.client == null || m.client.conn != this) return;
            Net.Guard(() => m.OnClientDisconnect(this));
            if (m.client != null && m.client.conn == this) m.client = null;
        }
    }

    public class NetworkClient
    {
        internal NetworkConnection conn;
        /// <summary>
        /// Always 0 here, while UNET reports the measured round-trip time.
        /// </summary>
        public int GetRTT() { return 0; }

        public static bool active
        {
            get
            {
                foreach (NetworkManager m in Engine.All<NetworkManager>()) if (m.client != null) return true;
                return false;
            }
        }
    }

    public static class NetworkServer
    {
        public static bool active { get { return Net.servers.Count > 0; } }

        /// <summary>
        /// Only runs OnStartServer across the object's tree and does not check for an active
        /// server, unlike UNET, which logs an error and spawns nothing when no server is active.
        /// </summary>
        public static void Spawn(GameObject obj) { Net.StartServerOn(obj); }
        public static void Destroy(GameObject obj) { Object.Destroy(obj); }

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            // A playerControllerId already in use is added a second time here, whereas UNET logs
            // an error and returns false.
            conn.playerControllers.Add(new PlayerController { gameObject = player, playerControllerId = playerControllerId });
            return Own(conn, player);
        }

        public static bool ReplacePlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            conn.playerControllers.RemoveAll(p => p.playerControllerId == playerControllerId);
            return AddPlayerForConnection(conn, player, playerControllerId);
        }

        static bool Own(NetworkConnection conn, GameObject player)
        {
            player.GetComponent<NetworkIdentity>().connection = conn;
            Net.StartServerOn(player);
            return true;
        }

        /// <summary>Stops the server of NetworkManager.singleton; its clients in this process lose it.</summary>
        public static void Shutdown()
        {
            NetworkManager m = NetworkManager.singleton;
            if (m == null || !m.serverOn) return;
            m.Stop(true);
        }

        /// <summary>Stand-in only: a player of another machine joins the server on that port, as the server
        /// sees it. It is no local player; what its client would send are its Commands, called directly.</summary>
        public static NetworkConnection ConnectRemote(int port)
        {
            var conn = new NetworkConnection { server = Net.servers[port] };
            Net.Join(conn.server, conn);
            return conn;
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public GameObject playerPrefab;
        public bool dontDestroyOnLoad = true;
        [NonSerialized] public NetworkClient client;
        [NonSerialized] internal bool serverOn;
        [NonSerialized] int listening;
        [NonSerialized] internal List<NetworkConnection> connections = new List<NetworkConnection>();

        // As in UNET, a manager kept across scenes is the only one of its process: the same one loaded again
        // (a menu's) is destroyed. The server-only manager of another machine (the login server) doesn't count.
        void Awake()
        {
            NetworkManager s = singleton;
            if (dontDestroyOnLoad && s != null && s != this && s.dontDestroyOnLoad && !(s.serverOn && s.client == null))
            {
                Destroy(gameObject);
                return;
            }
            singleton = this;
            if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
        }

        public bool StartServer()
        {
            NetworkManager other;
            // Listening is only an entry in Net.servers, so this fails only when this manager
            // already serves or another manager in the process holds the port, not on any socket
            // error as in UNET.
            if (serverOn || Net.servers.TryGetValue(networkPort, out other) && other != this) return false;
            serverOn = true;
            listening = networkPort;
            Net.servers[networkPort] = this;
            return true;
        }

        public NetworkClient StartClient()
        {
            NetworkManager server;
            Net.servers.TryGetValue(networkPort, out server);
            var conn = new NetworkConnection { server = server, local = this };
            client = new NetworkClient { conn = conn };
            NetworkClient made = client;
            if (server == null) conn.Drop();
            else Net.Join(server, conn);
            return made;
        }

        public NetworkClient StartHost()
        {
            StartServer();
            return StartClient();
        }

        public void StopClient()
        {
            if (client == null) return;
            NetworkConnection conn = client.conn;
            client = null;
            if (conn.server != null && conn.server.connections.Remove(conn))
                Net.Guard(() => conn.server.OnServerDisconnect(conn));
        }

        internal void Stop(bool tellClients)
        {
            if (serverOn && Net.servers.ContainsKey(listening) && Net.servers[listening] == this) Net.servers.Remove(listening);
            serverOn = false;
            foreach (NetworkConnection c in connections.ToArray())
            {
                c.server = null;
                if (tellClients) c.Drop();
            }
            connections.Clear();
        }

        internal override void OnDestroyed()
        {
            Stop(false);
            if (client != null && client.conn.server != null) client.conn.server.connections.Remove(client.conn);
            client = null;
        }

        public virtual void OnServerConnect(NetworkConnection conn) { }

        public virtual void OnServerDisconnect(NetworkConnection conn)
        {
            foreach (PlayerController p in conn.playerControllers)
                if (p.gameObject != null) Destroy(p.gameObject);
        }

        public virtual void OnClientDisconnect(NetworkConnection conn) { StopClient(); }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            // Always spawns at the origin and does not check playerPrefab for null, unlike UNET's
            // default, which uses a registered start position when there is one and logs an error
            // for a missing prefab.
            GameObject player = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
            NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        }
    }

    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);
        static Dictionary<int, KeyValuePair<Type, CmdDelegate>> invokers = new Dictionary<int, KeyValuePair<Type, CmdDelegate>>();
        [NonSerialized] Dictionary<FieldInfo, object> synced;

        /// <summary>
        /// True on every object whenever any manager in this process is serving, and isClient
        /// likewise whenever any manager has a client, unlike UNET, where these belong to each
        /// object and isServer is false on a client-only instance.
        /// </summary>
        public bool isServer { get { return NetworkServer.active; } }
        public bool isClient { get { return NetworkClient.active; } }
        public bool isLocalPlayer { get { NetworkIdentity i = GetComponent<NetworkIdentity>(); return i != null && i.isLocalPlayer; } }
        public NetworkConnection connectionToClient { get { return GetComponent<NetworkIdentity>().connectionToClient; } }

        public virtual void OnStartServer() { }
        public virtual int GetNetworkChannel() { return 0; }
        public virtual float GetNetworkSendInterval() { return 0.1f; }
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { return false; }
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }

        protected static void RegisterCommandDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
        {
            invokers[cmdHash] = new KeyValuePair<Type, CmdDelegate>(invokeClass, func);
        }

        protected static void RegisterRpcDelegate(Type invokeClass, int rpcHash, CmdDelegate func)
        {
            invokers[rpcHash] = new KeyValuePair<Type, CmdDelegate>(invokeClass, func);
        }

        /// <summary>
        /// The channel and name are ignored, and the call runs at once through Deliver with no
        /// authority check, whereas UNET sends it on the channel to the remote side.
        /// </summary>
        protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName) { Deliver(writer); }
        protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName) { Deliver(writer); }

        // The message as UNET frames it: size, message type, hash, netId, then the arguments.
        static void Deliver(NetworkWriter writer)
        {
            var reader = new NetworkReader(writer.ToArray());
            reader.ReadInt16();
            reader.ReadInt16();
            int hash = (int)reader.ReadPackedUInt32();
            NetworkInstanceId id = reader.ReadNetworkId();
            KeyValuePair<Type, CmdDelegate> invoker = invokers[hash];
            NetworkIdentity target;
            if (!Net.identities.TryGetValue(id.Value, out target) || target == null) return;
            invoker.Value((NetworkBehaviour)target.GetComponent(invoker.Key), reader);
        }

        internal override void OnWake()
        {
            synced = new Dictionary<FieldInfo, object>();
            for (Type t = GetType(); t != typeof(NetworkBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var sv = (SyncVarAttribute)f.GetCustomAttribute(typeof(SyncVarAttribute));
                    if (sv != null && sv.hook != null) synced[f] = f.GetValue(this);
                }
        }

        // A hooked SyncVar that changed during the frame gets its hook with the new value, as a client
        // applying the server's update.
        internal static void RunHooks()
        {
            foreach (NetworkBehaviour b in Engine.All<NetworkBehaviour>())
            {
                if (b.synced == null) continue;
                foreach (FieldInfo f in new List<FieldInfo>(b.synced.Keys))
                {
                    object now = f.GetValue(b);
                    if (Equals(now, b.synced[f])) continue;
                    string hook = ((SyncVarAttribute)f.GetCustomAttribute(typeof(SyncVarAttribute))).hook;
                    Engine.Send(b, hook, now);
                    b.synced[f] = f.GetValue(b);
                }
            }
        }
    }

    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter w;
        public NetworkWriter() { w = new BinaryWriter(stream, Encoding.UTF8); }
        public void Write(short value) { w.Write(value); }
        public void Write(string value) { w.Write(value ?? ""); }
        public void Write(Vector3 value) { w.Write(value.x); w.Write(value.y); w.Write(value.z); }
        public void Write(NetworkInstanceId value) { WritePackedUInt32(value.Value); }

        public void WritePackedUInt32(uint value)
        {
            do
            {
                byte b = (byte)(value & 0x7f);
                value >>= 7;
                w.Write((byte)(value != 0 ? b | 0x80 : b));
            } while (value != 0);
        }

        public byte[] ToArray() { w.Flush(); return stream.ToArray(); }
    }

    public class NetworkReader
    {
        readonly BinaryReader r;
        public NetworkReader(byte[] buffer) { r = new BinaryReader(new MemoryStream(buffer), Encoding.UTF8); }
        public short ReadInt16() { return r.ReadInt16(); }
        public string ReadString() { return r.ReadString(); }
        public Vector3 ReadVector3() { return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); }
        public NetworkInstanceId ReadNetworkId() { return new NetworkInstanceId(ReadPackedUInt32()); }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = r.ReadByte();
                value |= (uint)(b & 0x7f) << shift;
                if ((b & 0x80) == 0) return value;
            }
        }
    }

    public static class NetworkCRC
    {
        /// <summary>
        /// Empty here, while UNET records the behaviour and its channel for the CRC check between
        /// client and server.
        /// </summary>
        public static void RegisterBehaviour(string name, int channel) { }
    }
}

namespace UnityEngine.Networking.Match
{
    /// <summary>UNET's matchmaker; src names the namespace and nothing in it.</summary>
    public class MatchInfo { }
}
