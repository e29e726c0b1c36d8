using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.AI;


/// <summary>
/// Computer opponent that picks one statistic of its active card after a delay and runs the action
/// tied to it.
/// </summary>
public class MediumAI : MonoBehaviour, IAI {

    private PlayerWithCard aiPlayer;
    private AIManager aiManager;
    public void InitAi(AIManager aiManager, PlayerWithCard aiPlayerWaitCard ) {
        this.aiManager = aiManager;
        this.aiPlayer = aiPlayerWaitCard;
    }

	public void OpenCard() {
        LoggerDLL.Logger.Log("after 2 sec AI tap to card");
	}

    public void Destroy() {
        GameObject.Destroy(this);
    }

    public void GetDataAndTakeAction()
    {
        LoggerDLL.Logger.Log("Get Data Called");
        // The human player's card is looked up through the game manager, while the opponent's card
        // comes from the player handed to InitAi, so InitAi must run first.
        CardDataWithProperty player1CardData = GameManager.instance.FindSpecificPlayer(GameManager.instance.YourProfile).currentActiveCard;
        CardDataWithProperty player2CardData = aiPlayer.currentActiveCard;
        List<Type> validMoves = new List<Type>();
        // calculating valid move
        // if player 2 turn had more
        if (player2CardData.matches.CompareTo(player1CardData.matches) == 1)
        {
            // Moves are stored by property type, which is also the key later used to find the
            // action to run.
            validMoves.Add(player2CardData.matches.GetType());
        }

        // calculating valid move
        // if player 2 turn had more
        if (player2CardData.runs.CompareTo(player1CardData.runs) == 1)
        {
            validMoves.Add(player2CardData.runs.GetType());
        }

        // calculating valid move
        // if player 2 turn had more
        if (player2CardData.highestScore.CompareTo(player1CardData.highestScore) == 1)
        {
            validMoves.Add(player2CardData.highestScore.GetType());
        }

        // calculating valid move
        // if player 2 turn had more
        if (player2CardData.wickets.CompareTo(player1CardData.wickets) == 1)
        {
            validMoves.Add(player2CardData.wickets.GetType());
        }

        // calculating valid move
        // if player 2 turn had more
        if (player2CardData.total100s.CompareTo(player1CardData.total100s) == 1)
        {
            validMoves.Add(player2CardData.total100s.GetType());
        }

        // calculating valid move
        // if player 2 turn had more
        if (player2CardData.total50s.CompareTo(player1CardData.total50s) == 1)
        {
            validMoves.Add(player2CardData.total50s.GetType());
        }

        // calculating valid move
        // if player 2 turn had more
        if (player2CardData.bestBowling.CompareTo(player1CardData.bestBowling) == 1)
        {
            validMoves.Add(player2CardData.bestBowling.GetType());
        }

        // calculating valid move
        // if player 2 turn had more
        if (player2CardData.bowlingAverage.CompareTo(player1CardData.bowlingAverage) == 1)
        {
            validMoves.Add(player2CardData.bowlingAverage.GetType());
        }

        // calculating valid move
        // if player 2 turn had more
        if (player2CardData.economy.CompareTo(player1CardData.economy) == 1)
        {
            validMoves.Add(player2CardData.economy.GetType());
        }

        // calculating valid move
        // if player 2 turn had more
        if (player2CardData.Data.matchType == MatchType.ODI)
        {
            if (player2CardData.battingAverage.CompareTo(player1CardData.battingAverage) == 1)
            {
                validMoves.Add(player2CardData.battingAverage.GetType());
            }
        }
        else
        {
            if (player2CardData.strikeRrate.CompareTo(player1CardData.strikeRrate) == 1)
            {
                validMoves.Add(player2CardData.strikeRrate.GetType());
            }
        }


        // randomly select compair element
        Type randomMove = null;
        if (validMoves.Count > 0)
        {
            //(45 % lucky)
            if (UnityEngine.Random.Range(0, 101) < 45)
            {
                randomMove = Utility.Random(validMoves);
            }
            else
            {
                randomMove = Utility.Random(aiPlayer.player.view.keys);
            }

        }
        else
        {
            // With no winning statistic the pick falls back to any key in the view.
            randomMove = Utility.Random(aiPlayer.player.view.keys);
        }
        StartCoroutine(WaitAndTakeAction(aiManager.timeToWaitBeforeDataSelect, () =>
        {
#pragma warning disable CS0618 // Type or member is obsolete
            // The chosen type must be a key of the mapper, or the lookup throws.
            aiPlayer.player.view.propertyViewAttributeMapper[randomMove].action();
#pragma warning restore CS0618 // Type or member is obsolete
        }));
    }

    // wait method
    private IEnumerator WaitAndTakeAction(float wait, Action action)
    {
        // Time is measured as a fraction of the wait, so a 2 second wait gives a rate of 0.5 and
        // ends after about 2 seconds of frames. A wait of zero makes the rate infinite, so the
        // loop ends after one frame.
        float rate = 1 / wait;
        float time = 0;
        while(time <= 1)
        {
            // Yielding before adding time means the action runs at least one frame later.
            yield return null;
            time += Time.deltaTime * rate;
        }
        if (action != null)
        {
            action();
        }
    }

   
}
