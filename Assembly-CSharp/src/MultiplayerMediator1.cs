using TAG.LocalNetwork.Peer2Peer;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The multiplayer screen: host a game (the game mode panel picks the room and the number of
/// players, then HostGame), or refresh the list of games on the local network and join one.
/// </summary>
public class MultiplayerMediator1 : Mediator
{
    public Text statusText;
    public Transform serverListContent;
    /// <summary>
    /// One entry of the list: a button with a Text child for the game's name.
    /// </summary>
    public Button serverItemPrefab;
    int serversShown;

    public void OnHostClick()
    {
        SoundManager.Instance.PlayButtonTapSound();
        GameObject temp = (GameObject)Instantiate(Resources.Load("Panel-GameMode"));
        temp.transform.SetParent(this.transform, false);
        GameModeSelectionPanel selection = temp.GetComponent<GameModeSelectionPanel>();
        selection.Show(true, this);
    }

    /// <summary>
    /// Called by the game mode panel once MultiPlayerManager has the game configuration.
    /// </summary>
    public void HostGame()
    {
        Debug.Log("Host game " + MultiPlayerManager.instance.gameConfig.numberOfPlayers + " players");
        ClearServerList();
        ShowStatus("WAITING FOR PLAYERS");
        MultiPlayerManager.instance.HostGame();
    }

    public void OnRefreshClick()
    {
        SoundManager.Instance.PlayButtonTapSound();
        ClearServerList();
        ShowStatus("SEARCHING FOR GAMES");
        MultiPlayerManager.instance.RefreshServers();
    }

    public void AddServer(Server server)
    {
        Button item = Instantiate(serverItemPrefab);
        item.transform.SetParent(serverListContent, false);
        item.name = "Server " + (++serversShown);
        item.GetComponentInChildren<Text>().text = server.name;
        item.onClick.AddListener(() => Join(server));
        ShowStatus("GAMES FOUND");
    }

    void Join(Server server)
    {
        SoundManager.Instance.PlayButtonTapSound();
        ShowStatus("JOINING " + server.name);
        MultiPlayerManager.instance.JoinServer(server);
    }

    public void ShowStatus(string status)
    {
        statusText.text = status;
    }

    public void OnMatchStart()
    {
        ClearServerList();
        ShowStatus(string.Empty);
        UIManager.instance.ChangeScreen(this, UIManager.instance.gameMediator);
    }

    void ClearServerList()
    {
        serversShown = 0;
        for (int i = 0; i < serverListContent.childCount; i++)
        {
            Destroy(serverListContent.GetChild(i).gameObject);
        }
    }

    public override void OnBack()
    {
        SoundManager.Instance.PlayButtonTapSound();
        MultiPlayerManager.instance.Disconnect();
        MultiPlayerManager.instance.ClearNetworkData();
        ClearServerList();
        ShowStatus(string.Empty);
        base.OnBack();
    }
}
