/*
 * Turns incoming network RPC calls into static C# events. Each method marked [RPC] takes a string,
 * int or byte payload. It converts that payload with Newtonsoft JSON, a type's own ToObject
 * parser, an enum cast or image decoding, then passes the result to whoever subscribed to the
 * matching event. The events are static, so subscribers need no reference to this component, and
 * every instance raises the same events. A handler must be attached before the call arrives. With
 * no subscriber, the payload is dropped without being parsed. The two photo methods raise no
 * event; they store sprites in the players' photo dictionary on MultiPlayerManager.
 */
using System.Collections.Generic;
using LoggerDLL;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Logger = LoggerDLL.Logger;

/// <summary>
///     Receives RPC calls and raises the matching events.
/// </summary>
public class LocalNetworkRpc : MonoBehaviour {
    /// <summary>
    /// Receives the full player map, keyed by the property names of the JSON object sent in
    /// RpcPlayersDetailsSend.
    /// </summary>
    public delegate void OnAllPlayersDetailsReceived(Dictionary<string, NetworkPlayerConfig> networkPlayers);

    public delegate void OnGameDataReceived(string data);

    public delegate void OnPlayerDeckDetailsReceived(PlayersDeck playersDeck);

    public delegate void OnPlayerDetailsReceived(NetworkPlayerConfig networkPlayerConfig);

    public delegate void OnPlayerGameDatailsReceived(string updatedDate, NetworkPlayerConfig player);

    public delegate void OnPlayersAllDeckReceived(Dictionary<string, PlayersDeck> Deck);

    /// <summary>
    /// Carries each key's turn number, as deserialized from a JSON object of string-to-integer
    /// pairs.
    /// </summary>
    public delegate void OnRandomTurnReceived(Dictionary<string, int> turnsWithIds);

    public delegate void OnReceivedGameConfiguration(GameConfig gameConfig);

    public delegate void OnReceivedRandomeGeneratedDeck(Dictionary<string, PlayersDeck> Deck);

    public delegate void OnRequestFromServer(ServerRequest serverRequest);

    public delegate void OnResponseFromClient(ClientResponse clientResonse);

    public delegate void OnTextureRecived(Texture2D texture2D, string info);

    [RPC]
    private void RpcSendGameConfiguration(string gameConfiguration) {
        if ( onReceivedGameConfiguration != null ) {
            onReceivedGameConfiguration(GameConfig.ToObject(gameConfiguration));
        }
    }

    [RPC]
    private void RpcSendMyDetails(string networkPlayerConfig) {
        if ( onPlayerDetailsReceived != null ) {
            onPlayerDetailsReceived(NetworkPlayerConfig.ToObject(networkPlayerConfig));
        }
    }


    [RPC]
    private void RpcPlayersDetailsSend(string data) {
        Debug.Log("RPC SEND");
        Logger.Log("RpcPlayersDetailsSend");
        if ( onAllPlayersDetailsReceived != null ) {
            Debug.Log("Yes player detail recived :)");
            // Deserialization happens only after a subscriber is confirmed. Malformed JSON throws
            // here, before any handler runs.
            onAllPlayersDetailsReceived(JsonConvert.DeserializeObject<Dictionary<string, NetworkPlayerConfig>>(data));
        }
    }

    [RPC]
    private void RpcPlayerGameDatailsReceived(string date, string player) {
        Logger.Log("RpcPlayerGameDatailsReceived");
        if ( onPlayerGameDatailsReceived != null ) {
            onPlayerGameDatailsReceived(date, NetworkPlayerConfig.ToObject(player));
        }
    }

    [RPC]
    private void RpcGameDataReceived(string date) {
        Logger.Log("RpcGameDataReceived");
        if ( onGameDataReceived != null ) {
            onGameDataReceived(date);
        }
    }

    [RPC]
    private void RpcRequestFromServerToClient(int serverRequest) {
        Logger.Log("RpcGameDataReceived");
        if ( onRequestFromServer != null ) {
            onRequestFromServer((ServerRequest) serverRequest);
        }
    }

    [RPC]
    private void RpcResponseFromClient(int clientResonse) {
        Logger.Log("RpcResonseFromClient");
        if ( onResonseFromClient != null ) {
            onResonseFromClient((ClientResponse) clientResonse);
        }
    }

    /// Responsable for receiving Photos (Texture) from other players.
    [RPC]
    private void RpcSendTexture(byte[] texture, string info) {
        Logger.Log("RpcSendTexture");
        // The 1x1 size is only a starting point. LoadImage replaces the texture's size and pixels
        // with the decoded PNG or JPG data. The texture is built and decoded even when no handler
        // is subscribed.
        var tex = new Texture2D(1, 1);
        tex.LoadImage(texture);


        if ( onTextureRecived != null ) {
            onTextureRecived(tex, info);
        }
    }

    [RPC]
    private void RpcPlayerDeckDetailsReceived(string data) {
        // Logs the raw JSON before deciding whether anyone is listening, unlike
        // RpcPlayersAllDeckReceived, which logs only when a subscriber exists.
        Logger.Log(data);
        if ( onPlayerDeckDetailReceived != null ) {
            onPlayerDeckDetailReceived(JsonConvert.DeserializeObject<PlayersDeck>(data));
        }
    }

    [RPC]
    private void RpcPlayersAllDeckReceived(string data) {
        if ( onPlayersAllDeckReceived != null ) {
            Logger.Log(data);
            onPlayersAllDeckReceived(JsonConvert.DeserializeObject<Dictionary<string, PlayersDeck>>(data));
        }
    }

    [RPC]
    private void RpcReceivedRandomeGeneratedDeck(string data) {
        if ( onReceivedRandomeGeneratedDeck != null ) {
            // Expects the same dictionary-of-decks JSON shape as RpcPlayersAllDeckReceived but
            // raises a separate event.
            onReceivedRandomeGeneratedDeck(JsonConvert.DeserializeObject<Dictionary<string, PlayersDeck>>(data));
        }
    }


    [RPC]
    private void RpcRandomTurnReceived(string data) {
        if ( onRandomTurnReceived != null ) {
            onRandomTurnReceived(JsonConvert.DeserializeObject<Dictionary<string, int>>(data));
        }
    }
    [RPC]
    private void PhotoToServer(byte[] data, string id) {
        try
        {
            // Decodes the bytes, uploads them with Apply, and wraps the whole texture in a sprite
            // with its pivot at the centre. Assigning by id adds a new entry or replaces an
            // earlier photo for the same id.
            var tex = new Texture2D(128, 128);
            tex.LoadImage(data);
            tex.Apply();
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            MultiPlayerManager.instance.playersPhotos[id] = sprite;
            Debug.Log("PhotoToServer success");
        }
        
        
        catch (System.Exception e)
        {
            Debug.Log("PhotoToServer error");
        }
        

    }
    [RPC]
    private void PhotoByServer(byte[] data, string id) {
        try
        {
            var tex = new Texture2D(128, 128);
            tex.LoadImage(data);
            tex.Apply();
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            MultiPlayerManager.instance.playersPhotos[id] = sprite;
            Debug.Log("PhotoToServer success");
        }


        catch (System.Exception e)
        {
            Debug.Log("PhotoToServer error");
        }


    }

    /// <summary>
    /// Static events hold their subscribers independently of any LocalNetworkRpc instance, so
    /// handlers stay attached until they remove themselves.
    /// </summary>
    public static event OnReceivedGameConfiguration onReceivedGameConfiguration;
    public static event OnPlayerDetailsReceived onPlayerDetailsReceived;
    public static event OnAllPlayersDetailsReceived onAllPlayersDetailsReceived;
    public static event OnPlayerGameDatailsReceived onPlayerGameDatailsReceived;
    public static event OnGameDataReceived onGameDataReceived;

    
    public static event OnRequestFromServer onRequestFromServer;
    public static event OnResponseFromClient onResonseFromClient;

    public static event OnTextureRecived onTextureRecived;

    
    public static event OnPlayerDeckDetailsReceived onPlayerDeckDetailReceived;
    public static event OnPlayersAllDeckReceived onPlayersAllDeckReceived;

    public static event OnReceivedRandomeGeneratedDeck onReceivedRandomeGeneratedDeck;

    public static event OnRandomTurnReceived onRandomTurnReceived;
}
