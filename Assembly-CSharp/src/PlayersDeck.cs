using System;
using System.Collections.Generic;

/// <summary>
/// One player's deck as sent between host and clients in JSON.
/// </summary>
[Serializable]
public class PlayersDeck
{
    public string playerId;
    public List<CricketPlayer> deck;
}
