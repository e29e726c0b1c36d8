using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.AI;

/// <summary>
/// Plays the computer players of a game against the computer. Every computer player gets a
/// MediumAI, whatever the difficulty; it picks a statistic once its card has opened.
/// </summary>
public class AIManager : MonoBehaviour
{
    /// <summary>
    /// Seconds between a computer player's card opening and its pick.
    /// </summary>
    public float timeToWaitBeforeDataSelect = 2f;

    private Dictionary<string, IAI> aiPlayers = new Dictionary<string, IAI>();

    private void OnEnable()
    {
        CardView.onCardClickd += CardView_onCardClickd;
    }

    private void OnDisable()
    {
        CardView.onCardClickd -= CardView_onCardClickd;
    }

    /// <summary>
    /// The computer players of the last match are dropped first.
    /// </summary>
    public void SetAiPlayers(List<PlayerWithCard> aiPlayersWithCard)
    {
        Reset();
        foreach (PlayerWithCard aiPlayer in aiPlayersWithCard)
        {
            IAI ai = gameObject.AddComponent<MediumAI>();
            ai.InitAi(this, aiPlayer);
            aiPlayers.Add(aiPlayer.player.uniqueId, ai);
        }
    }

    /// <summary>
    /// The active card opens when its zoom ends; only a computer player's card makes its AI act.
    /// </summary>
    private void CardView_onCardClickd(Player cardOwner, CardDataWithProperty data, CardView view)
    {
        IAI ai;
        if (aiPlayers.TryGetValue(cardOwner.uniqueId, out ai))
        {
            ai.OpenCard();
            ai.GetDataAndTakeAction();
        }
    }

    /// <summary>
    /// Removes every AI, and with it any pick it is still waiting to make.
    /// </summary>
    public void Reset()
    {
        foreach (IAI ai in aiPlayers.Values)
        {
            ai.Destroy();
        }
        aiPlayers.Clear();
    }
}
