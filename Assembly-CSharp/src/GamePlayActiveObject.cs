/*
 * Forwards network disconnect events to the gameplay mediator, but only while this object is
 * enabled and a game is running. OnEnable subscribes three static handlers and OnDisable removes
 * them again. A game-over event drops the two network handlers early, so disconnects after the
 * game ends are no longer passed on.
 */
using TAG.LocalNetwork.Peer2Peer;
using UnityEngine;

public class GamePlayActiveObject : MonoBehaviour
{
    public GamePlayMediator mediator;   

    public void OnDisable()
    {
        NetworkManager.onNetworkPlayerDisConnected -= NetworkManager_onNetworkPlayerDisConnected;
        NetworkManager.onNetworkDisconnectFromServer -= NetworkManager_onNetworkDisconnectFromServer;
        GameManager.onGameOver -= GameManager_onGameOver;
    }

    public void OnEnable()
    {
        NetworkManager.onNetworkPlayerDisConnected += NetworkManager_onNetworkPlayerDisConnected;
        NetworkManager.onNetworkDisconnectFromServer += NetworkManager_onNetworkDisconnectFromServer;
        GameManager.onGameOver += GameManager_onGameOver;
    }

    /// <summary>
    /// Only the network handlers are dropped here; the game-over handler stays until OnDisable,
    /// where removing the already-removed network handlers has no effect.
    /// </summary>
    private void GameManager_onGameOver(GameResult result)
    {
        NetworkManager.onNetworkPlayerDisConnected -= NetworkManager_onNetworkPlayerDisConnected;
        NetworkManager.onNetworkDisconnectFromServer -= NetworkManager_onNetworkDisconnectFromServer;
    }

    private void NetworkManager_onNetworkDisconnectFromServer(NetworkDisconnection info)
    {
        // A server disconnect that arrives while no game is running is only logged as an error and
        // never reaches the mediator.
        if (GameManager.isGameRunning)
        {
            mediator.OnDisconnectFromServer(info);
        }
        else
        {
            Debug.LogError("Game not running");
        }
    }

    private void NetworkManager_onNetworkPlayerDisConnected(NetworkPlayer player)
    {
         Debug.Log("Network player disconnected = " + player.guid);
        if (GameManager.isGameRunning)
        {
            Debug.Log("isgamerunning true :) . . .");
            mediator.OnPlayerDisconnect(player);
        }
        else
        {
            Debug.LogError("Game not running");
        }
    }
}
