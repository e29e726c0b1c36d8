/*
 * Holds one result's bet value and the players array given to it.
 */
using UnityEngine;

public class GameResult  {
	public Player[] players;
	public int bet;

	public GameResult(int bet ,Player[] players) {
		this.bet = bet;
		this.players = players;
	}
}
