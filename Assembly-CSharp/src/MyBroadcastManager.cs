/*
 * Uses Unity's NetworkDiscovery to announce a hosted game on the LAN or to listen for one, and
 * turns each heard broadcast into a Server entry for MultiPlayerManager, with the game port fixed
 * at 25000.
 */
using LoggerDLL;
using UnityEngine;
using UnityEngine.Networking;
using Logger = LoggerDLL.Logger;

public class MyBroadcastManager : NetworkDiscovery
{
    bool isRunning = false;
    public void Host()
    {
        broadcastData = "Cricket Card Game";
        Initialize();
        isRunning = StartAsServer();
    }
    public void Join()
    {
        broadcastData = "Cricket Card Game";
        Initialize();
        isRunning = StartAsClient();
    }
    public void Stop()
    {
        // StopBroadcast is called only after a successful start; isRunning stays false if
        // StartAsServer or StartAsClient returned false.
        if (isRunning)
        {
            StopBroadcast();
        }
        isRunning = false;
    }
    public override void OnReceivedBroadcast(string fromAddress, string data)
    {
        Logger.Log("received broadcast from : " + fromAddress);
        string[] address = fromAddress.Split(':');
        TAG.LocalNetwork.Peer2Peer.Server serverInfo = new TAG.LocalNetwork.Peer2Peer.Server(data, address[address.Length - 1], 25000);
        GetComponent<MultiPlayerManager>().NetworkManager_onServerFound(serverInfo);
    }
}
