/*
 * Relays turn-based card game actions between peers with Unity's legacy NetworkView RPCs. Clicks
 * on a card stat arrive through the static CardView events subscribed in OnEnable, and each
 * handler passes the property's runtime type to RpcToOther. RpcToOther sends it to the other peers
 * on the turn owner's peer, and the receivers replay the same property action on that player's
 * view. Turn changes, time-outs and pause or resume go to every peer including the sender, while
 * player removal goes only to the others. Receivers find players in GameManager by uniqueId.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class GamePlayRpc : MonoBehaviour
{
    /// <summary>
    /// Every send in this class goes through this view, and the peers' receiving methods marked
    /// [RPC] are found by name on it.
    /// </summary>
    public NetworkView networkView;

    public void OnEnable()
    {
        // The same handlers are removed in OnDisable, so enable and disable must stay paired or a
        // handler would be added twice and send twice per click.
        CardView.onMatchsPropertyClicked += CardView_onMatchsPropertyClicked;
        CardView.onAveragePropertyClicked += CardView_onAveragePropertyClicked;
        CardView.onRunPropertyClicked += CardView_onRunPropertyClicked;
        CardView.onStrikeRatePropertyClicked += CardView_onStrikeRatePropertyClicked;
        CardView.onHighScorePropertyClicked += CardView_onHighScorePropertyClicked;
        CardView.onWicketsPropertyClicked += CardView_onWicketsPropertyClicked;
        CardView.onTotal100sPropertyClicked += CardView_onTotal100sPropertyClicked;
        CardView.onTotal50sPropertyClicked += CardView_onTotal50sPropertyClicked;
        CardView.onBowlingAveragePropertyClicked += CardView_onBowlingAveragePropertyClicked;
        CardView.onEconomyPropertyClicked += CardView_onEconomyPropertyClicked;
        CardView.onBestBowlingPropertyClicked += CardView_onBestBowlingPropertyClicked;
    }

   


    /// <summary>
    /// The CardView events are static, so without this removal a disabled or destroyed component
    /// would still be called on every click.
    /// </summary>
    public void OnDisable()
    {
        CardView.onMatchsPropertyClicked -= CardView_onMatchsPropertyClicked;
        CardView.onAveragePropertyClicked -= CardView_onAveragePropertyClicked;
        CardView.onRunPropertyClicked -= CardView_onRunPropertyClicked;
        CardView.onStrikeRatePropertyClicked -= CardView_onStrikeRatePropertyClicked;
        CardView.onHighScorePropertyClicked -= CardView_onHighScorePropertyClicked;
        CardView.onWicketsPropertyClicked -= CardView_onWicketsPropertyClicked;
        CardView.onTotal100sPropertyClicked -= CardView_onTotal100sPropertyClicked;
        CardView.onTotal50sPropertyClicked -= CardView_onTotal50sPropertyClicked;
        CardView.onBowlingAveragePropertyClicked -= CardView_onBowlingAveragePropertyClicked;
        CardView.onEconomyPropertyClicked -= CardView_onEconomyPropertyClicked;
        CardView.onBestBowlingPropertyClicked -= CardView_onBestBowlingPropertyClicked;
    }
    private void Update()
    {
        // Only the hosting peer can pause or resume; P and R do nothing on a client.
        if(Network.isServer)
        {
            if(Input.GetKeyDown(KeyCode.P))
            {
                GamePause();
            }
            if(Input.GetKeyDown(KeyCode.R))
            {
                GameResume();
            }
        }

    }
    public void GameResume()
    {
        Debug.Log("Resume call");
        // RPCMode.All also runs RpcGameResume on this peer, so the host resumes along with
        // everyone else.
        networkView.RPC("RpcGameResume", RPCMode.All);
    }
    public void GamePause()
    {
        Debug.Log("Pause call");
        networkView.RPC("RpcGamePause", RPCMode.All);
    }
    [RPC]
    void RpcGamePause()
    {
        // A time scale of 0 freezes Time.deltaTime and scaled timers on this peer, which also
        // stalls UIManager fades, until RpcGameResume sets it back to 1.
        Time.timeScale = 0;
    }
    [RPC]
    void RpcGameResume()
    {
        Time.timeScale = 1;
    }
    public void RpcToOther(Type type)
    {
        // Sends only in multiplayer and only from the peer whose turn it is; any other click stays
        // local.
        if (GameManager.instance.IsYourTurn() && GameManager.isGameModeMultiPlayer)
        {
            // The Type travels as JSON text because legacy RPC arguments are limited to simple
            // types such as strings.
            networkView.RPC("RpcOnPropertyClicked", RPCMode.Others, JsonConvert.SerializeObject(type), GameManager.instance.CurrentActivePlayer.player.uniqueId);
        }
    }
    public void RpcToOtherForNextTurn(int index, PlayerWithCard currentPlayer)
    {
        // Only the uniqueId crosses the network, and each peer, the sender included, resolves its
        // own player object.
        networkView.RPC("OnNextTurn", RPCMode.All, index, currentPlayer.player.uniqueId);
    }
    public void RpcForTimeOut()
    {
        networkView.RPC("RpcTimeOut", RPCMode.All);
    }
    [RPC]
    void RpcTimeOut()
    {
        UIManager.instance.gamePlayMediator.SkipTurnCallFromServerForAll();
    }
    [RPC]
    void RpcOnPropertyClicked(string typeData, string id)
    {
        var type = JsonConvert.DeserializeObject<Type>(typeData);
        // Single throws if no player or more than one player has this uniqueId, so ids must be
        // unique in GameManager.players.
        var player = GameManager.instance.players.Single(x => x.player.uniqueId.Equals(id));
        // Throws KeyNotFoundException if the view has no entry for this property type; invoking
        // the mapped action repeats here the click made on the sender.
        player.player.view.propertyViewAttributeMapper[type].action();
    }
    [RPC]
    void OnNextTurn(int index, string id)
    {
        // Only an active player with the id matches; First throws if that player was removed or
        // made inactive before the message arrived.
        UIManager.instance.gamePlayMediator.NextTurnCall(index, GameManager.instance.players.First(x => x.IsPlayerActive && x.player.uniqueId.Equals(id)));
    }
    public void RpcForRemovePlayer(string id)
    {
        // Sent to the others only, so this call does not remove the player on the sending peer.
        networkView.RPC("RpcRemoveThisPlayer", RPCMode.Others, id);

    }
    [RPC]
    void RpcRemoveThisPlayer(string id)
    {
        UIManager.instance.gamePlayMediator.RemovePlayer(id);
    }
    /// <summary>
    /// Each of these handlers ignores the card data and forwards only the property's runtime type,
    /// which identifies the clicked stat on the receiver.
    /// </summary>
    private void CardView_onBestBowlingPropertyClicked(BestBowlingProperty property, CardDataWithProperty data)
    {
        RpcToOther(property.GetType());
    }

    private void CardView_onEconomyPropertyClicked(EconomyProperty property, CardDataWithProperty data)
    {
        RpcToOther(property.GetType());
    }

    private void CardView_onBowlingAveragePropertyClicked(BowlingAverageProperty property, CardDataWithProperty data)
    {
        RpcToOther(property.GetType());
    }

    private void CardView_onTotal50sPropertyClicked(Total50sProperty property, CardDataWithProperty data)
    {
        RpcToOther(property.GetType());
    }

    private void CardView_onTotal100sPropertyClicked(Total100sProperty property, CardDataWithProperty data)
    {
        RpcToOther(property.GetType());
    }

    private void CardView_onWicketsPropertyClicked(WicketsProperty property, CardDataWithProperty data)
    {
        RpcToOther(property.GetType());
    }

    private void CardView_onHighScorePropertyClicked(HighScoreProperty property, CardDataWithProperty data)
    {
        RpcToOther(property.GetType());
    }

    private void CardView_onStrikeRatePropertyClicked(StrikeRateProperty property, CardDataWithProperty data)
    {
        RpcToOther(property.GetType());
    }

    private void CardView_onRunPropertyClicked(RunsProperty property, CardDataWithProperty data)
    {
        RpcToOther(property.GetType());
    }

    private void CardView_onAveragePropertyClicked(AverageProperty property, CardDataWithProperty data)
    {
        RpcToOther(property.GetType());
    }

    private void CardView_onMatchsPropertyClicked(MatchsProperty property, CardDataWithProperty data)
    {
        RpcToOther(property.GetType());
    }
}
