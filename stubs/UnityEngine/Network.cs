// Stand-in for Unity's legacy networking (Network, NetworkView, NetworkPlayer, [RPC]) and for
// UnityEngine.Networking.NetworkDiscovery: the members the scripts call, working between processes
// of this machine only. The server listens on TCP 127.0.0.1 (clients connect to the address they
// are given), one JSON message a line; discovery sends its UDP broadcasts to 127.0.0.1. Messages
// are read on background threads and delivered on the main thread at the next frame: the
// connection messages (OnServerInitialized, OnConnectedToServer, OnPlayerConnected,
// OnPlayerDisconnected, OnDisconnectedFromServer, OnFailedToConnect) to every active
// MonoBehaviour, an RPC to the [RPC] methods of the scripts beside the NetworkView of the same
// path (the view's id here) on the peers its RPCMode names; the server relays to the other clients.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }
    public enum NetworkDisconnection { LostConnection, Disconnected }
    public enum NetworkConnectionError { NoError, ConnectionFailed, TooManyConnectedPlayers, CreateSocketOrThreadFailure }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute { }

    /// <summary>A peer of the session: the server is index 0, clients count up from 1.</summary>
    [Serializable]
    public struct NetworkPlayer
    {
        public string guid;
        public int index;
        public override string ToString() { return index.ToString(); }
    }

    public static partial class Network
    {
        /// <summary>One open TCP connection and the peer at its other end.</summary>
        class Link
        {
            public TcpClient client;
            public StreamWriter writer;
            public NetworkPlayer player;
            public void Send(JObject message)
            {
                lock (this)
                {
                    try { writer.WriteLine(message.ToString(Newtonsoft.Json.Formatting.None)); }
                    catch (Exception) { }
                }
            }
        }

        static readonly object gate = new object();
        static readonly ConcurrentQueue<Action> received = new ConcurrentQueue<Action>();
        static readonly List<Link> links = new List<Link>();
        static TcpListener listener;
        static int maxConnections, nextIndex, session;
        static GameObject pump;

        static bool isClient;

        public static bool isServer { get; private set; }
        public static NetworkPlayer player { get; private set; }

        /// <summary>Only loopback here.</summary>
        public static bool HavePublicAddress() { return false; }

        /// <summary>
        /// useNat is ignored here, whereas Unity uses it to attempt NAT punchthrough.
        /// </summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            try
            {
                listener = new TcpListener(IPAddress.Loopback, listenPort);
                listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                listener.Start();
            }
            catch (SocketException e)
            {
                listener = null;
                Debug.LogError("Network.InitializeServer: " + e.Message);
                return NetworkConnectionError.CreateSocketOrThreadFailure;
            }
            StartPump();
            isServer = true;
            maxConnections = connections;
            nextIndex = 1;
            player = new NetworkPlayer { guid = Guid.NewGuid().ToString("N"), index = 0 };
            int mySession = session;
            TcpListener myListener = listener;
            received.Enqueue(() => SendToAll("OnServerInitialized", null, false));
            Background(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = myListener.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    Accept(client, mySession);
                }
            });
            return NetworkConnectionError.NoError;
        }

        static void Accept(TcpClient client, int mySession)
        {
            Link link = new Link { client = client, writer = Writer(client) };
            lock (gate)
            {
                if (mySession != session || links.Count >= maxConnections)
                {
                    link.Send(new JObject { ["t"] = "refused" });
                    client.Close();
                    return;
                }
                link.player = new NetworkPlayer { guid = Guid.NewGuid().ToString("N"), index = nextIndex++ };
                links.Add(link);
            }
            link.Send(new JObject { ["t"] = "welcome", ["guid"] = link.player.guid, ["index"] = link.player.index, ["server"] = player.guid });
            NetworkPlayer joined = link.player;
            received.Enqueue(() => SendToAll("OnPlayerConnected", joined, true));
            Background(() => Read(link, new StreamReader(client.GetStream(), Encoding.UTF8), mySession));
        }

        /// <summary>Starts connecting; OnConnectedToServer or OnFailedToConnect follows.</summary>
        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            StartPump();
            int mySession = session;
            Background(() =>
            {
                TcpClient client = new TcpClient();
                Link link;
                StreamReader reader = null;
                JObject welcome;
                try
                {
                    client.Connect(IPAddress.Parse(IP), remotePort);
                    link = new Link { client = client, writer = Writer(client) };
                    reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                    string line = reader.ReadLine();
                    welcome = line == null ? null : JObject.Parse(line);
                }
                catch (Exception)
                {
                    welcome = null;
                    link = null;
                }
                if (welcome == null || (string)welcome["t"] != "welcome")
                {
                    client.Close();
                    NetworkConnectionError error = welcome == null ? NetworkConnectionError.ConnectionFailed : NetworkConnectionError.TooManyConnectedPlayers;
                    received.Enqueue(() => SendToAll("OnFailedToConnect", error, true));
                    return;
                }
                link.player = new NetworkPlayer { guid = (string)welcome["server"], index = 0 };
                lock (gate)
                {
                    if (mySession != session) { client.Close(); return; }
                    links.Add(link);
                }
                received.Enqueue(() =>
                {
                    if (mySession != session) return;
                    isClient = true;
                    player = new NetworkPlayer { guid = (string)welcome["guid"], index = (int)welcome["index"] };
                    SendToAll("OnConnectedToServer", null, false);
                });
                Read(link, reader, mySession);
            });
            return NetworkConnectionError.NoError;
        }

        /// <summary>Closes every connection; the peers hear of it, and so does this side
        /// (OnDisconnectedFromServer), as in Unity.</summary>
        public static void Disconnect()
        {
            bool wasConnected;
            lock (gate)
            {
                session++;
                wasConnected = isServer || isClient;
                foreach (Link link in links)
                {
                    link.Send(new JObject { ["t"] = "bye" });
                    link.client.Close();
                }
                links.Clear();
                listener?.Stop();
                listener = null;
            }
            isServer = false;
            isClient = false;
            player = new NetworkPlayer();
            while (received.TryDequeue(out Action dropped)) { }
            if (wasConnected)
                SendToAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected, true);
        }

        /// <summary>Reads a connection's lines until it closes, queueing each for the main
        /// thread; the server passes messages meant for other clients straight on.</summary>
        static void Read(Link link, StreamReader reader, int mySession)
        {
            bool saidBye = false;
            while (true)
            {
                string line;
                try { line = reader.ReadLine(); }
                catch (Exception) { line = null; }
                if (line == null) break;
                JObject message = JObject.Parse(line);
                if ((string)message["t"] == "bye") { saidBye = true; break; }
                RPCMode mode = (RPCMode)(int)message["mode"];
                if (mySession == session && isServer && mode != RPCMode.Server)
                    Relay(message, link);
                received.Enqueue(() => { if (mySession == session) Deliver(message); });
            }
            link.client.Close();
            lock (gate)
            {
                if (mySession != session || !links.Remove(link)) return;
            }
            if (link.player.index == 0)
                received.Enqueue(() =>
                {
                    if (mySession != session) return;
                    session++;
                    isClient = false;
                    player = new NetworkPlayer();
                    SendToAll("OnDisconnectedFromServer", saidBye ? NetworkDisconnection.Disconnected : NetworkDisconnection.LostConnection, true);
                });
            else
                received.Enqueue(() => { if (mySession == session) SendToAll("OnPlayerDisconnected", link.player, true); });
        }

        static void Relay(JObject message, Link from)
        {
            Link[] others;
            lock (gate) others = links.Where(l => l != from).ToArray();
            foreach (Link l in others) l.Send(message);
        }

        internal static void Send(NetworkView view, string name, RPCMode mode, object[] args)
        {
            if (!isServer && !isClient)
            {
                Debug.LogError("Can't send RPC function since no connection was started");
                return;
            }
            // Buffered modes act like their plain ones here because nothing is stored, so a client
            // that joins later never gets earlier AllBuffered or OthersBuffered calls. Unity's
            // server replays buffered RPCs to players who connect afterwards.
            if (mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && isServer))
                view.Call(name, args.Select(a => a == null ? JValue.CreateNull() : JToken.FromObject(a)).ToArray());
            if (mode == RPCMode.Server && isServer)
                return;
            JObject message = new JObject { ["t"] = "rpc", ["view"] = view.Path, ["name"] = name, ["mode"] = (int)mode, ["args"] = new JArray(args.Select(a => a == null ? JValue.CreateNull() : JToken.FromObject(a))) };
            Link[] to;
            lock (gate) to = links.ToArray();
            foreach (Link l in to) l.Send(message);
        }

        static void Deliver(JObject message)
        {
            string path = (string)message["view"];
            NetworkView view = Engine.AllObjects().Select(g => g.GetComponent<NetworkView>()).FirstOrDefault(v => v != null && v.Path == path);
            if (view == null)
            {
                Debug.LogWarning("Could't invoke RPC function '" + message["name"] + "' because the networkView '" + path + "' doesn't exist");
                return;
            }
            view.Call((string)message["name"], ((JArray)message["args"]).ToArray());
        }

        /// <summary>A connection message to every active script, as Unity sends them.</summary>
        static void SendToAll(string message, object value, bool withValue)
        {
            foreach (MonoBehaviour b in Engine.behaviours.ToArray())
                if (b.awoken && b.isActiveAndEnabled && !b.destroyed)
                    Engine.Invoke(b, message, value, withValue);
        }

        /// <summary>Runs on the main thread once a frame: what arrived since the last frame.</summary>
        internal static void DeliverReceived()
        {
            while (received.TryDequeue(out Action action))
                action();
        }

        static void StartPump()
        {
            if (pump == null)
                pump = new GameObject("Network", false);
            if (pump.GetComponent<NetworkPump>() == null)
                pump.AddComponent<NetworkPump>();
        }

        static StreamWriter Writer(TcpClient client)
        {
            client.NoDelay = true;
            return new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
        }

        internal static void Background(ThreadStart work)
        {
            new Thread(work) { IsBackground = true }.Start();
        }
    }

    /// <summary>Not in the scene (no root): delivers the network's messages each frame.</summary>
    class NetworkPump : MonoBehaviour
    {
        void Update() { Network.DeliverReceived(); }
    }

    public partial class NetworkView : Behaviour
    {
        /// <summary>The view's id: its object's path, the same in every peer's scene.</summary>
        internal string Path
        {
            get
            {
                string path = gameObject.name;
                for (Transform t = transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
                return path;
            }
        }

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            Network.Send(this, name, mode, args ?? new object[0]);
        }

        /// <summary>Calls the [RPC] method of that name on the scripts of this object.</summary>
        internal void Call(string name, JToken[] args)
        {
            bool found = false;
            foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>())
                for (Type t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.IsDefined(typeof(RPC)) && x.GetParameters().Length == args.Length);
                    if (m == null) continue;
                    found = true;
                    object[] values = m.GetParameters().Select((p, i) => args[i].ToObject(p.ParameterType)).ToArray();
                    try { m.Invoke(b, values); }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
                    }
                    break;
                }
            if (!found)
                Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to'" + gameObject.name + "'");
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Stand-in for the HLAPI's broadcast discovery: the server sends broadcastData every
    /// broadcastInterval ms to broadcastPort on 127.0.0.1; a client listens there and hears each
    /// broadcast in its Update, with the sender's address as Unity gives it ("::ffff:a.b.c.d").</summary>
    public partial class NetworkDiscovery : MonoBehaviour
    {
        public int broadcastPort = 47777;
        public int broadcastInterval = 1000;
        public string broadcastData = "HELLO";
        public bool isServer, isClient;
        UdpClient socket;
        Timer timer;
        readonly ConcurrentQueue<KeyValuePair<string, string>> heard = new ConcurrentQueue<KeyValuePair<string, string>>();

        /// <summary>
        /// Only the length check happens here, and StartAsClient does not depend on it. Unity's
        /// StartAsClient logs an error and returns false when Initialize has not run first.
        /// </summary>
        public bool Initialize()
        {
            return broadcastData.Length < 1024;
        }

        public bool StartAsServer()
        {
            if (socket != null) return false;
            socket = new UdpClient();
            UdpClient mySocket = socket;
            byte[] data = Encoding.UTF8.GetBytes(broadcastData);
            IPEndPoint to = new IPEndPoint(IPAddress.Loopback, broadcastPort);
            timer = new Timer(_ =>
            {
                try { mySocket.Send(data, data.Length, to); }
                catch (Exception) { }
            }, null, 0, broadcastInterval);
            isServer = true;
            return true;
        }

        public bool StartAsClient()
        {
            if (socket != null) return false;
            UdpClient mySocket = new UdpClient();
            try
            {
                mySocket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                mySocket.Client.Bind(new IPEndPoint(IPAddress.Loopback, broadcastPort));
            }
            catch (SocketException e)
            {
                Debug.LogError("NetworkDiscovery.StartAsClient: " + e.Message);
                mySocket.Close();
                return false;
            }
            socket = mySocket;
            Network.Background(() =>
            {
                while (true)
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data;
                    try { data = mySocket.Receive(ref from); }
                    catch (Exception) { return; }
                    if (socket != mySocket) return;
                    heard.Enqueue(new KeyValuePair<string, string>("::ffff:" + from.Address, Encoding.UTF8.GetString(data)));
                }
            });
            isClient = true;
            return true;
        }

        public void StopBroadcast()
        {
            timer?.Dispose();
            timer = null;
            socket?.Close();
            socket = null;
            isServer = isClient = false;
            while (heard.TryDequeue(out _)) { }
        }

        void Update()
        {
            while (isClient && heard.TryDequeue(out KeyValuePair<string, string> broadcast))
                OnReceivedBroadcast(broadcast.Key, broadcast.Value);
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }

        void OnDestroy()
        {
            StopBroadcast();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Empty here, whereas Unity's interface declares the platform's members such as the local
    /// user, achievements and leaderboards.
    /// </summary>
    public interface ISocialPlatform { }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>
    /// Empty and not an ISocialPlatform here, unlike Unity's class, which implements that interface
    /// and has static members such as ShowDefaultAchievementCompletionBanner.
    /// </summary>
    public class GameCenterPlatform { }
}
