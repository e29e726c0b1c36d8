using TAG.LocalNetwork.Peer2Peer;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The local network match: the "MultiPlayerManager" object (network view, the network manager
/// whose games search stays on this machine, the RPC receivers, the broadcast discovery and the
/// manager itself) and the multiplayer screen "Panel - Multiplayer": Host (the game mode panel,
/// then the server waits for the players), Refresh (the games found appear as "Server 1",
/// "Server 2"..., click one to join) and Back.
/// </summary>
public static partial class GameScene
{
    /// <summary>Where the games search is sent: this machine only.</summary>
    const string BroadcastAddress = "127.0.0.1";

    static partial void BuildMultiplayer()
    {
        GameObject root = Root("MultiPlayerManager");
        NetworkView networkView = root.AddComponent<NetworkView>();
        NetworkManager networkManager = root.AddComponent<NetworkManager>();
        networkManager.networkView = networkView;
        networkManager.broadcastAddress = BroadcastAddress;
        root.AddComponent<LocalNetworkRpc>();
        root.AddComponent<GamePlayRpc>().networkView = networkView;
        MultiPlayerManager manager = root.AddComponent<MultiPlayerManager>();
        manager.networkView = networkView;
        manager.networkManager = networkManager;
        manager.broadcastManager = root.AddComponent<MyBroadcastManager>();

        MultiplayerMediator1 mediator = Ui.Add<MultiplayerMediator1>(Canvas, "Panel - Multiplayer", false);
        Ui.Text(mediator.transform, "Title", "MULTIPLAYER");
        mediator.statusText = Ui.Text(mediator.transform, "Status");
        Ui.Text(Ui.Button(mediator.transform, "HostButton", mediator, "OnHostClick").transform, "Text", "HOST A GAME");
        Ui.Text(Ui.Button(mediator.transform, "RefreshButton", mediator, "OnRefreshClick").transform, "Text", "FIND GAMES");
        ScrollRect list = Ui.Add<ScrollRect>(mediator.transform, "ServerList");
        list.content = (RectTransform)Ui.Node(list.transform, "Content").transform;
        mediator.serverListContent = list.content;
        Ui.Text(Ui.Button(mediator.transform, "BackButton", mediator, "OnBack").transform, "Text", "BACK");

        GameObject item = Engine.CreatePrefab("ServerItem");
        item.AddComponent<RectTransform>();
        Image image = item.AddComponent<Image>();
        mediator.serverItemPrefab = item.AddComponent<Button>();
        mediator.serverItemPrefab.targetGraphic = image;
        Ui.Text(item.transform, "Name");

        manager.mediator = mediator;
        UI.multiplayer = mediator;
    }
}
