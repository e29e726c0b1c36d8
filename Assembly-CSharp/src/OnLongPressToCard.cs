/*
 * Defines the delegate type for a card press, carrying the card's player and the pressed
 * GameObject.
 */
using UnityEngine;

public delegate void OnLongPressToCard(CricketPlayer pressedCricketPlayer, GameObject pressedGameObject);
