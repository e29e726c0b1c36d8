/*
 * Finds games on the local network with raw UDP and turns Unity legacy networking messages into
 * static events. A searching client opens a listener on listenPort, then broadcasts that port
 * number to port 15000. A host listening there with ListenForClients replies to the sender's
 * address at that port with its game name. Replies arrive on thread-pool callbacks, which add
 * Server entries to localServers under a lock and set isNewServerFound, and Update raises
 * onServerFound on the main thread. The host's game itself starts through
 * Network.InitializeServer, and the Unity connection callbacks at the end re-raise as the static
 * events declared here.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using LoggerDLL;
using Logger = LoggerDLL.Logger;
namespace TAG.LocalNetwork.Peer2Peer
{
    /// <summary>
    /// Carries a socket and its bound endpoint through BeginReceive as the async state, so the
    /// callback can finish the receive and start the next one on the same socket.
    /// </summary>
    public class UdpState
    {
        public System.Net.IPEndPoint e;
        public System.Net.Sockets.UdpClient u;
    }
    [System.Serializable]
    public class Server
    {
        public string name;
        public string address;
        public int port;
        public Server(string serverName, string serverAddress, int serverPort)
        {
            name = serverName;
            address = serverAddress;
            port = serverPort;
        }

        public override string ToString()
        {
            return "Server Name :" + name + "[" + address + ":" + port + "]";
        }
    }
    public class NetworkManager : MonoBehaviour
    {
        /// <summary>
        /// Set true when a search or a host listener starts and again after each exchange.
        /// </summary>
        public static bool waitingResponse = false;
        public int listenPort;
        public int clientPort;
        public int netstate = 0;


        /// <summary>
        /// Set in Awake; with more than one NetworkManager, the last one to wake replaces it.
        /// </summary>
        public static NetworkManager Instance = null;
        public NetworkView networkView;
        private UdpClient broadcastClient;
        private IPEndPoint broadcastEndPoint;
        private GameObject PlayerObject;
        private int playerCount;
        /// <summary>
        /// Game name sent back to each searching client; also reused when the host listener reopens
        /// after every request.
        /// </summary>
        private string multiGameName = "";
        private float nextNetworkUpdateTime = 0.0f;
        private float networkUpdateIntervalMax = 0.1f;
        private Vector3 lastPlayerPosition = Vector3.zero;
        private string ServerAddress = "";
        private bool isNewServerFound;
        public string receiveData = string.Empty;
        public string sentData = string.Empty;
        public string LocalAddress = "127.0.0.1";
        public bool LANOnly = true;
        public string broadcastAddress = IPAddress.Broadcast.ToString();
        public UdpClient clientUDP;
        IPEndPoint listenEndPoint;
        UdpClient listenClient;
        UdpState listenState;
        AsyncCallback listenCallback;

        /// <summary>
        /// Shared between thread-pool receive callbacks and Update; lock on the list itself when
        /// reading or writing it together with isNewServerFound.
        /// </summary>
        private List<Server> localServers = new List<Server>();
        #region NetworkEvents

        public delegate void OnConnectedToNetworkServer();
        public delegate void OnNetworkServerInitialized();
        public delegate void OnNetworkPlayerConnected(NetworkPlayer player);
        public delegate void OnNetworkDisconnectFromServer(NetworkDisconnection info);
        public delegate void OnNetworkFailedToConnect(NetworkConnectionError info);
        public delegate void OnNetworkPlayerDisConnected(NetworkPlayer player);
        public delegate void OnNetworkServerFound(Server server);

        public static event OnConnectedToNetworkServer onConnectedToNetworkServer;
        public static event OnNetworkServerInitialized onNetworkServerInitialized;
        public static event OnNetworkPlayerConnected onNetworkPlayerConnected;
        public static event OnNetworkDisconnectFromServer onNetworkDisconnectFromServer;
        public static event OnNetworkFailedToConnect onNetworkFailedToConnect;
        public static event OnNetworkPlayerDisConnected onNetworkPlayerDisConnected;
        public static event OnNetworkServerFound onServerFound;
        #endregion
        #region Callbacks
        /// <summary>
        /// Each Raise method checks for subscribers first, since invoking an event with none
        /// attached would throw NullReferenceException.
        /// </summary>
        public static void RaiseOnConnectedToNetworkServer()
        {
            if (onConnectedToNetworkServer != null)
                onConnectedToNetworkServer();
        }
        public static void RaiseOnNetworkServerInitialized()
        {
            if (onNetworkServerInitialized != null)
                onNetworkServerInitialized();
        }
        public static void RaiseOnNetworkPlayerConnected(NetworkPlayer player)
        {
            if (onNetworkPlayerConnected != null)
                onNetworkPlayerConnected(player);
        }
        public static void RaiseOnNetworkDisconnectFromServer(NetworkDisconnection info)
        {
            if (onNetworkDisconnectFromServer != null)
                onNetworkDisconnectFromServer(info);
        }
        public static void RaiseOnNetworkFailedToConnect(NetworkConnectionError info)
        {
            if (onNetworkFailedToConnect != null)
                onNetworkFailedToConnect(info);
        }
        public static void RaiseOnNetworkPlayerDisConnected(NetworkPlayer player)
        {
            if (onNetworkPlayerDisConnected != null)
                onNetworkPlayerDisConnected(player);
        }
        public static void RaiseOnServerFound(Server server)
        {
            if (onServerFound != null)
                onServerFound(server);
        }
        #endregion
        private void Awake()
        {
            Instance = this;
        }
        private void Update()
        {
            // Replies are added on a pool thread; each frame tells every server found so far.
            lock (localServers)
            {
                if (isNewServerFound)
                {
                    // The flag is cleared before raising. The whole list is raised each time, so a
                    // subscriber sees earlier servers again whenever a new one arrives.
                    isNewServerFound = false;
                    if (onServerFound != null)
                        foreach (Server server in localServers.ToArray())
                            onServerFound(server);
                }
            }
        }
        public bool isNetActive()
        {
            return true;
        }

        public void ListenServer()
        {
            try
            {
                if (clientUDP != null)
                    clientUDP.Close();
                // Binds on every local interface; if the port is taken, the constructor throws and
                // the catch moves on to the next port.
                IPEndPoint ep = new IPEndPoint(IPAddress.Any, listenPort);
                UdpClient uc = new UdpClient(ep);
                clientUDP = uc;
                UdpState us = new UdpState();
                us.e = ep;
                us.u = uc;
                // The receive completes on a pool thread in ListenServerCallback. The same socket
                // is kept as both clientUDP and broadcastClient, so StopBroadcastListener and
                // DisconnectFromNetwork can each close it.
                uc.BeginReceive(new AsyncCallback(ListenServerCallback), us);
                broadcastClient = uc;
                broadcastEndPoint = ep;
                Logger.Log("Broadcast listener opened on port " + broadcastEndPoint.Port.ToString());
            }
            catch (Exception)
            {
                // Tries successive ports, for example 15001 busy then 15002, and the last port
                // attempted is 16000.
                if (listenPort < 16000)
                {
                    listenPort++;
                    ListenServer();
                }
                else
                    Logger.Log("Sorry Try To Enter Other Port No");
            }
        }
        public void FindServer()
        {
            UdpClient client = new UdpClient();
            // Requires ListenServer to have run, since it reads broadcastEndPoint. The payload is
            // the four-byte int of the listener port in this machine's byte order, and the host
            // reads it back with BitConverter.ToInt32, so both ends must share byte order.
            Byte[] Message = System.BitConverter.GetBytes(broadcastEndPoint.Port);
            client.EnableBroadcast = true;
            // 15000 is the default port ListenForClients binds on the host.
            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(broadcastAddress), 15000);
            client.BeginSend(Message, Message.Length, ep, new AsyncCallback(
            FindServerCallback), client);
            NetworkManager.waitingResponse = true;
            Logger.Log("Find server message sent on broadcast listener");
        }

        public void FindServerCallback(IAsyncResult ar)
        {
            // catch the client used in beginsend, dispose of it
            UdpClient client = (UdpClient)ar.AsyncState;
            int bytesSent = client.EndSend(ar);
            // Closes the one-shot send socket once its send completes.
            client.Close();
        }
        public void ListenServerCallback(IAsyncResult ar)
        {
            // get client, remoteendpoint from asyncstate, get message from receive
            UdpClient udpClient = ((UdpState)(ar.AsyncState)).u;
            IPEndPoint remoteEndPoint = ((UdpState)(ar.AsyncState)).e;
            Byte[] receiveBytes;
            // Closing the socket ends the pending receive with one of these exceptions; returning
            // here stops the receive loop without starting another.
            try { receiveBytes = udpClient.EndReceive(ar, ref remoteEndPoint); } catch (ObjectDisposedException) { return; } catch (SocketException) { return; }
            receiveData = Encoding.ASCII.GetString(receiveBytes);
            Logger.Log("AP: " + remoteEndPoint.Port);
            // The payload is the host's game name in ASCII. The recorded port is the reply's
            // source port, which comes from the host's temporary send socket, not from the game
            // port.
            Server server = new Server(receiveData, remoteEndPoint.Address.ToString(), remoteEndPoint.Port);
            lock (localServers)
            {
                // Every reply is appended, so a host that answers twice is listed twice until
                // RefreshServers clears the list.
                localServers.Add(server);
                isNewServerFound = true;
            }
            Logger.Log("Server responded to find server message over broadcast listener");
            // keep listening, so every server that answers is heard until the listener is stopped
            udpClient.BeginReceive(new AsyncCallback(ListenServerCallback), ar.AsyncState);
        }
        public void StopBroadcastListener()
        {
            if (broadcastClient != null)
                broadcastClient.Close();
            Logger.Log("Broadcast listener closed");
        }
        public void DisconnectFromNetwork()
        {
            StopBroadcastListener();

            // Closes the host's discovery listener or the client's search socket, then drops the
            // legacy network connection in either case.
            if (Network.isServer)
            {
                if (listenClient != null)
                    listenClient.Close();
                Network.Disconnect();
            }
            else
            {
                if (clientUDP != null)
                    clientUDP.Close();
                Network.Disconnect();
            }
        }

        public void MName(IAsyncResult ar)
        {

        }
        public void ListenForClients(string gameName, int listeningPort = 15000)
        {
            listenEndPoint = new IPEndPoint(IPAddress.Any, listeningPort);
            // Throws SocketException if the port is already bound; unlike ListenServer, there is
            // no retry here.
            listenClient = new UdpClient(listenEndPoint);
            listenState = new UdpState();
            listenState.e = listenEndPoint;
            listenState.u = listenClient;
            listenCallback = new AsyncCallback(ListenForClientsCallback);
            listenClient.BeginReceive(listenCallback, listenState);
            multiGameName = gameName;
            NetworkManager.waitingResponse = true;
            Logger.Log("Server listening port opened");
        }

        public void ListenForClientsCallback(IAsyncResult ar)
        {
            // Runs on a pool thread, answers one request and then replaces the socket with a fresh
            // listener.
            Logger.Log("Client message received on server listening port");
            // get clientendpoint from asyncstate, get clientport from receive call
            UdpClient udpClient = ((UdpState)(ar.AsyncState)).u;
            IPEndPoint remoteEndPoint = ((UdpState)(ar.AsyncState)).e;
            Byte[] receiveBytes;
            try { receiveBytes = udpClient.EndReceive(ar, ref remoteEndPoint); } catch (ObjectDisposedException) { return; } catch (SocketException) { return; } // closing the port ends the receive with one of these
            // A request must carry at least the four bytes of an int; in a longer message only the
            // first four bytes are read.
            if (receiveBytes != null && receiveBytes.Length >= sizeof(int))
            {
                int requestedPort = BitConverter.ToInt32(receiveBytes, 0);
                // IPEndPoint.MinPort is 0 and MaxPort is 65535, so ports 1 to 65535 pass; for
                // example, bytes encoding 15001 pass and 0 is dropped.
                if (requestedPort > IPEndPoint.MinPort && requestedPort <= IPEndPoint.MaxPort)
                {
                    clientPort = requestedPort;
                    Logger.Log("Client is listening for reply on broadcast port " + clientPort.ToString());
                    // prepare to send back the game name stored in multiGameName
                    sentData = multiGameName;
                    // put that into byte array sendbyte
                    Byte[] sendBytes = Encoding.ASCII.GetBytes(sentData);
                    // same efficient way to respond back to sender:
                    UdpClient sendudp = new UdpClient();
                    // Replies to the sender's address at the port the client asked for, not at the
                    // port the request came from.
                    IPEndPoint clientEndPoint = new IPEndPoint(remoteEndPoint.Address, clientPort);
                    sendudp.BeginSend(sendBytes, sendBytes.Length, clientEndPoint, new AsyncCallback(RespondClientCallback), sendudp);
                }
                else
                    Logger.Log("Client message ignored: port out of range");
            }
            else
                Logger.Log("Client message ignored: too short");
            // reopen the listening port so the server keeps answering future requests
            udpClient.Close();
            Logger.Log("server listening port closed");
            // Always reopens on 15000 with the stored name, whatever port the first call used.
            ListenForClients(multiGameName, 15000);
            NetworkManager.waitingResponse = true;
        }
        public void RespondClientCallback(IAsyncResult ar)
        {
            // catch the client used in beginsend, dispose of it
            UdpClient client = (UdpClient)ar.AsyncState;
            int bytesSent = client.EndSend(ar);
            client.Close();
            NetworkManager.waitingResponse = true;
        }
        public void InitializeServer(string gameName, int noOfPlayers = 2, int port = 25000, int listeningPort = 15000)
        {
            // An empty name starts nothing; noOfPlayers and port go straight to StartServer, and
            // no discovery listener is opened here.
            if (gameName != string.Empty)
            {
                StartServer(noOfPlayers, port);
            }
        }

        public void StartServer(int noOfPlayer, int port)
        {
            // Skipped when this peer is already a server, so repeated calls do not reinitialize
            // it.
            if (Network.isServer == false)
            {
                bool useNat;
                // NAT punch-through is used only outside LAN-only mode and only when the machine
                // has no public address.
                if (LANOnly)
                    useNat = false;
                else
                    useNat = !Network.HavePublicAddress();
                Network.InitializeServer(noOfPlayer, port, useNat);
            }
        }
        /// <summary>
        /// The default 15001 is one above the host's request port 15000.
        /// </summary>
        public void RefreshServers(int pNo = 15001)
        {
            listenPort = pNo;
            lock (localServers)
                localServers.Clear();
            // The old listener is closed before a new one opens. ListenServer must come before
            // FindServer, because FindServer sends the port ListenServer bound.
            StopBroadcastListener();
            ListenServer();
            FindServer();
        }
        private void AddLocalServer(string serverName, string serverAddress, int port)
        {
            Server server = new Server(serverName, serverAddress, port);
            localServers.Add(server);
            Logger.Log(server);
            isNewServerFound = true;
        }
        public void ClearLocalServer()
        {
            localServers.Clear();
        }
        #region Callbacks
        /// <summary>
        /// Unity sends these messages to this component by name; each one logs and re-raises a
        /// static event, so other classes can react without being on this GameObject.
        /// </summary>
        void OnDisconnectedFromServer(NetworkDisconnection info)
        {
            Logger.Log("OnDisconnectedFromServer " + info);
            RaiseOnNetworkDisconnectFromServer(info);
        }
        void OnFailedToConnect(NetworkConnectionError error)
        {
            Logger.Log("OnFailedToConnect");
            RaiseOnNetworkFailedToConnect(error);
        }
        void OnPlayerConnected(NetworkPlayer player)
        {
            Logger.Log("OnPlayerConnected");
            RaiseOnNetworkPlayerConnected(player);
        }
        void OnPlayerDisconnected(NetworkPlayer player)
        {
            Logger.Log("OnPlayerDisconnected");
            RaiseOnNetworkPlayerDisConnected(player);
        }
        void OnServerInitialized()
        {
            Logger.Log("OnServerInitialized");
            RaiseOnNetworkServerInitialized();
        }
        void OnConnectedToServer()
        {
            Logger.Log("OnConnectedToServer");
            RaiseOnConnectedToNetworkServer();
        }
        #endregion
        public void OnDestroy()
        {
            // Destroying the manager ends any legacy network session on this peer.
            Network.Disconnect();
        }
    }
}
