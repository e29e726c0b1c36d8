using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using TAG.LocalNetwork.Peer2Peer;
using UnityEngine;

/// <summary>
/// Sets up a match on the local network. The host starts the server and answers the games search;
/// a joiner finds it and connects. Every player sends its details (and photo) to the server, which
/// keeps them with the network player of each. Once numberOfPlayers are in, the server sends the
/// game configuration and all players' details, asks everyone for a deck of numberOfCards cards,
/// sends all decks and a random turn order, and every peer starts GameManager with those players.
/// </summary>
public class MultiPlayerManager : MonoBehaviour
{
    public static MultiPlayerManager instance;

    public GameConfig gameConfig;
    /// <summary>
    /// Photos by player id, from PhotoToServer / PhotoByServer.
    /// </summary>
    public Dictionary<string, Sprite> playersPhotos = new Dictionary<string, Sprite>();
    /// <summary>
    /// Network player (its ToString) to player id, kept by the server.
    /// </summary>
    public Dictionary<string, string> tempIndexForPlayers = new Dictionary<string, string>();

    public NetworkView networkView;
    public NetworkManager networkManager;
    public MyBroadcastManager broadcastManager;
    public MultiplayerMediator1 mediator;
    public int port = 25000;

    Dictionary<string, NetworkPlayerConfig> players = new Dictionary<string, NetworkPlayerConfig>();
    Dictionary<string, PlayersDeck> decks = new Dictionary<string, PlayersDeck>();
    List<Server> servers = new List<Server>();

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        NetworkManager.onNetworkServerInitialized += NetworkManager_onNetworkServerInitialized;
        NetworkManager.onConnectedToNetworkServer += NetworkManager_onConnectedToNetworkServer;
        NetworkManager.onNetworkFailedToConnect += NetworkManager_onNetworkFailedToConnect;
        NetworkManager.onNetworkPlayerDisConnected += NetworkManager_onNetworkPlayerDisConnected;
        NetworkManager.onNetworkDisconnectFromServer += NetworkManager_onNetworkDisconnectFromServer;
        NetworkManager.onServerFound += NetworkManager_onServerFound;
        LocalNetworkRpc.onPlayerDetailsReceived += LocalNetworkRpc_onPlayerDetailsReceived;
        LocalNetworkRpc.onReceivedGameConfiguration += LocalNetworkRpc_onReceivedGameConfiguration;
        LocalNetworkRpc.onAllPlayersDetailsReceived += LocalNetworkRpc_onAllPlayersDetailsReceived;
        LocalNetworkRpc.onRequestFromServer += LocalNetworkRpc_onRequestFromServer;
        LocalNetworkRpc.onPlayerDeckDetailReceived += LocalNetworkRpc_onPlayerDeckDetailReceived;
        LocalNetworkRpc.onPlayersAllDeckReceived += LocalNetworkRpc_onPlayersAllDeckReceived;
        LocalNetworkRpc.onRandomTurnReceived += LocalNetworkRpc_onRandomTurnReceived;
    }

    private void OnDisable()
    {
        NetworkManager.onNetworkServerInitialized -= NetworkManager_onNetworkServerInitialized;
        NetworkManager.onConnectedToNetworkServer -= NetworkManager_onConnectedToNetworkServer;
        NetworkManager.onNetworkFailedToConnect -= NetworkManager_onNetworkFailedToConnect;
        NetworkManager.onNetworkPlayerDisConnected -= NetworkManager_onNetworkPlayerDisConnected;
        NetworkManager.onNetworkDisconnectFromServer -= NetworkManager_onNetworkDisconnectFromServer;
        NetworkManager.onServerFound -= NetworkManager_onServerFound;
        LocalNetworkRpc.onPlayerDetailsReceived -= LocalNetworkRpc_onPlayerDetailsReceived;
        LocalNetworkRpc.onReceivedGameConfiguration -= LocalNetworkRpc_onReceivedGameConfiguration;
        LocalNetworkRpc.onAllPlayersDetailsReceived -= LocalNetworkRpc_onAllPlayersDetailsReceived;
        LocalNetworkRpc.onRequestFromServer -= LocalNetworkRpc_onRequestFromServer;
        LocalNetworkRpc.onPlayerDeckDetailReceived -= LocalNetworkRpc_onPlayerDeckDetailReceived;
        LocalNetworkRpc.onPlayersAllDeckReceived -= LocalNetworkRpc_onPlayersAllDeckReceived;
        LocalNetworkRpc.onRandomTurnReceived -= LocalNetworkRpc_onRandomTurnReceived;
    }

    #region HOST AND JOIN

    /// <summary>
    /// Starts the server for the other numberOfPlayers - 1 players of gameConfig.
    /// </summary>
    public void HostGame()
    {
        ClearNetworkData();
        networkManager.InitializeServer(CardDatabase.instance.Name, gameConfig.numberOfPlayers - 1, port);
    }

    /// <summary>
    /// Searches the games of the local network again; each one found is shown once.
    /// </summary>
    public void RefreshServers()
    {
        servers.Clear();
        networkManager.RefreshServers();
        broadcastManager.Stop();
        broadcastManager.Join();
    }

    public void NetworkManager_onServerFound(Server server)
    {
        if (servers.Any(x => x.address == server.address))
        {
            return;
        }
        Debug.Log("Server found " + server);
        servers.Add(server);
        mediator.AddServer(server);
    }

    public void JoinServer(Server server)
    {
        Network.Connect(server.address, port);
    }

    private void NetworkManager_onNetworkServerInitialized()
    {
        networkManager.ListenForClients(CardDatabase.instance.Name);
        broadcastManager.Host();
        SendMyDetails(true);
    }

    private void NetworkManager_onConnectedToNetworkServer()
    {
        broadcastManager.Stop();
        mediator.ShowStatus("WAITING FOR THE HOST TO START");
        SendMyDetails(false);
    }

    private void NetworkManager_onNetworkFailedToConnect(NetworkConnectionError info)
    {
        mediator.ShowStatus("COULD NOT JOIN THE GAME");
    }

    /// <summary>
    /// Before the match a player who leaves is forgotten and the server waits for another; in the
    /// match GamePlayMediator handles it.
    /// </summary>
    private void NetworkManager_onNetworkPlayerDisConnected(NetworkPlayer player)
    {
        string id;
        if (GameManager.isGameRunning || !tempIndexForPlayers.TryGetValue(player.ToString(), out id))
        {
            return;
        }
        tempIndexForPlayers.Remove(player.ToString());
        players.Remove(id);
        decks.Remove(id);
        playersPhotos.Remove(id);
        mediator.ShowStatus("PLAYERS " + players.Count + "/" + gameConfig.numberOfPlayers);
    }

    private void NetworkManager_onNetworkDisconnectFromServer(NetworkDisconnection info)
    {
        if (!GameManager.isGameRunning)
        {
            mediator.ShowStatus("DISCONNECTED");
        }
    }

    /// <summary>
    /// Your details go to the server, and your photo when you have one.
    /// </summary>
    void SendMyDetails(bool isServer)
    {
        NetworkPlayerConfig config = new NetworkPlayerConfig(CardDatabase.instance.Name, Network.player, 0, isServer);
        networkView.RPC("RpcSendMyDetails", RPCMode.Server, config.ToJson());
        byte[] photo = GameManager.instance.defaultProfilePicture.texture.EncodeToPNG();
        if (photo != null)
        {
            networkView.RPC("PhotoToServer", RPCMode.Server, photo, config.vieID);
        }
    }

    #endregion

    #region MATCH SETUP

    /// <summary>
    /// Server: once everyone is in, all peers get the configuration, the players and their photos,
    /// and are asked for their decks.
    /// </summary>
    private void LocalNetworkRpc_onPlayerDetailsReceived(NetworkPlayerConfig networkPlayerConfig)
    {
        Debug.Log("Player details received " + networkPlayerConfig.playerName);
        players[networkPlayerConfig.vieID] = networkPlayerConfig;
        tempIndexForPlayers[networkPlayerConfig.networkPlayer.ToString()] = networkPlayerConfig.vieID;
        mediator.ShowStatus("PLAYERS " + players.Count + "/" + gameConfig.numberOfPlayers);
        if (players.Count < gameConfig.numberOfPlayers)
        {
            return;
        }
        broadcastManager.Stop();
        decks.Clear();
        networkView.RPC("RpcSendGameConfiguration", RPCMode.All, gameConfig.ToJson());
        networkView.RPC("RpcPlayersDetailsSend", RPCMode.All, JsonConvert.SerializeObject(players));
        foreach (var photo in playersPhotos)
        {
            networkView.RPC("PhotoByServer", RPCMode.Others, photo.Value.texture.EncodeToPNG(), photo.Key);
        }
        networkView.RPC("RpcRequestFromServerToClient", RPCMode.All, (int)ServerRequest.SendYourDeck);
    }

    private void LocalNetworkRpc_onReceivedGameConfiguration(GameConfig config)
    {
        gameConfig = config;
    }

    private void LocalNetworkRpc_onAllPlayersDetailsReceived(Dictionary<string, NetworkPlayerConfig> networkPlayers)
    {
        players = networkPlayers;
    }

    /// <summary>
    /// Sends numberOfCards cards drawn from your deck of the match type. With fewer cards in that
    /// deck, or fewer coins than the stake, you cannot play: you leave the game.
    /// </summary>
    private void LocalNetworkRpc_onRequestFromServer(ServerRequest serverRequest)
    {
        List<CricketPlayer> myDeck = gameConfig.matchType == MatchType.IPL ? CardDatabase.instance.MyDeckCardsForIPL : CardDatabase.instance.MyDeckCardsForODI;
        bool hasCoins = CardDatabase.instance.Coins >= gameConfig.betValue;
        if (myDeck.Count < gameConfig.numberOfCards || !hasCoins)
        {
            Disconnect();
            ClearNetworkData();
            mediator.ShowStatus(string.Empty);
            UIManager.instance.Show("OPPS", hasCoins ? "YOU NEED " + gameConfig.numberOfCards + " CARDS IN YOUR " + gameConfig.matchType + " DECK" : Constants.YOU_DONT_HAVE_ENOUGH_COINS, () => { }, "OK");
            return;
        }
        PlayersDeck playersDeck = new PlayersDeck()
        {
            playerId = Network.player.guid,
            deck = myDeck.OrderBy(x => Random.value).Take(gameConfig.numberOfCards).ToList()
        };
        networkView.RPC("RpcPlayerDeckDetailsReceived", RPCMode.Server, JsonConvert.SerializeObject(playersDeck));
    }

    /// <summary>
    /// Server: with every deck in, all peers get the decks and a random turn order.
    /// </summary>
    private void LocalNetworkRpc_onPlayerDeckDetailReceived(PlayersDeck playersDeck)
    {
        decks[playersDeck.playerId] = playersDeck;
        if (decks.Count < players.Count)
        {
            return;
        }
        networkView.RPC("RpcPlayersAllDeckReceived", RPCMode.All, JsonConvert.SerializeObject(decks));
        Dictionary<string, int> turns = new Dictionary<string, int>();
        foreach (string id in players.Keys.OrderBy(x => Random.value))
        {
            turns[id] = turns.Count;
        }
        networkView.RPC("RpcRandomTurnReceived", RPCMode.All, JsonConvert.SerializeObject(turns));
    }

    private void LocalNetworkRpc_onPlayersAllDeckReceived(Dictionary<string, PlayersDeck> Deck)
    {
        decks = Deck;
    }

    /// <summary>
    /// Every peer starts the match with the players in turn order; yours is YourProfile.
    /// </summary>
    private void LocalNetworkRpc_onRandomTurnReceived(Dictionary<string, int> turnsWithIds)
    {
        List<PlayerWithCard> playersWithCard = new List<PlayerWithCard>();
        foreach (var turn in turnsWithIds.OrderBy(x => x.Value))
        {
            NetworkPlayerConfig config = players[turn.Key];
            Player player = new Player(config) { turnId = turn.Value };
            player.picture = playersPhotos.ContainsKey(config.vieID) ? playersPhotos[config.vieID] : GameManager.instance.defaultProfilePicture;
            playersWithCard.Add(new PlayerWithCard() { player = player, myDeck = decks[turn.Key].deck, IsServer = config.isServer });
        }
        GameManager.instance.players = playersWithCard;
        GameManager.instance.YourProfile = playersWithCard.Single(x => x.player.uniqueId == Network.player.guid).player;
        GameManager.instance.StartGameThread(gameConfig);
        mediator.OnMatchStart();
    }

    #endregion

    /// <summary>
    /// Ends the search and the connection.
    /// </summary>
    public void Disconnect()
    {
        broadcastManager.Stop();
        networkManager.DisconnectFromNetwork();
    }

    /// <summary>
    /// Forgets the players, photos, decks and games found.
    /// </summary>
    public void ClearNetworkData()
    {
        players.Clear();
        decks.Clear();
        servers.Clear();
        playersPhotos.Clear();
        tempIndexForPlayers.Clear();
    }
}
