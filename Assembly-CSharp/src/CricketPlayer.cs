/*
 * Holds one player's identity, stats and card classification as read from JSON. JsonProperty maps
 * the snake_case keys, and Newtonsoft preserves object references between players. Sprites are not
 * stored; they are fetched from CardDatabase by id on each access. Equality and ordering rest on
 * uniqueId alone. RandomData fills the stats with test values, and Clone builds a field-by-field
 * copy.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
[JsonObject(IsReference = true)]
public class CricketPlayer : IEquatable<CricketPlayer>, IComparable<CricketPlayer>, ICloneable
{
    public string uniqueId;
    public int numberOfCardsCount;

    public string firstName;
    public string lastName;
    
    [JsonProperty("team_id")]
    public string teamId;
    public CardType cardType;
    public CricketPlayerType cricketPlayerType;
    public MatchType matchType;

    public int matches;
    public int runs;
    [JsonProperty("highest_score")]
    public int highestScore;
    public int total100s;
    public int total50s;
    public BestBowling bestBowling;
    public int wickets;
    [JsonProperty("bowling_average")]
    public float bowlingAverage;
    public float economy;
    [JsonProperty("batting_average")]
    public float average;
    [JsonProperty("strike_rate")]
    public float strikeRrate;
    public string profilePictureName = string.Empty;

    /// <summary>
    /// Joins the names with a single space, so a null last name still leaves a trailing space;
    /// first name "A" with a null last name gives "A ".
    /// </summary>
    public string name => firstName + " " + lastName;    
    [JsonIgnore]
    public Sprite playerImage
    {
        get => CardDatabase.instance.GetPlayerSprite(uniqueId);
    }
    [JsonIgnore]
    public Sprite teamImage
    {
        get => CardDatabase.instance.GetTeamSprite(teamId);
    }

    public bool Equals(CricketPlayer other)
    {
        // Two players with the same uniqueId are equal whatever their stats. This throws if this
        // player's uniqueId is null or if other is null.
        return uniqueId.Equals(other.uniqueId);
    }

    public void RandomData()
    {
        // The int overload of Random.Range excludes its upper bound, giving 5 to 998. The float
        // overloads below include it, giving 5 to 999.
        matches = UnityEngine.Random.Range(5, 999);
        runs = UnityEngine.Random.Range(5, 999);
        highestScore = UnityEngine.Random.Range(5, 999);
        total100s = UnityEngine.Random.Range(5, 999);
        total50s = UnityEngine.Random.Range(5, 999);
        bestBowling = new BestBowling(UnityEngine.Random.Range(5, 999),UnityEngine.Random.Range(5, 999));
        wickets = UnityEngine.Random.Range(5, 999);
        bowlingAverage = UnityEngine.Random.Range(5f, 999);
        economy = UnityEngine.Random.Range(5f, 999f);
        average = UnityEngine.Random.Range(5f, 999f);
        strikeRrate = UnityEngine.Random.Range(5f, 999f); ;
        matchType = Utility.Random<MatchType>(matchType);
        cricketPlayerType = Utility.Random<CricketPlayerType>(cricketPlayerType);
        cardType = Utility.Random<CardType>(cardType);
    }

    /// <summary>
    /// Copies every serialized field. The sprites need no copy because they are looked up again
    /// from uniqueId and teamId.
    /// </summary>
    public object Clone()
    {
        // The bestBowling object is shared rather than copied.
        return new CricketPlayer
        {
            numberOfCardsCount = numberOfCardsCount,
            firstName = firstName,
            lastName = lastName,
            teamId = teamId,
            matches = matches,
            runs = runs,
            highestScore = highestScore,
            total100s = total100s,
            total50s = total50s,
            bestBowling = bestBowling,
            wickets = wickets,
            bowlingAverage = bowlingAverage,
            economy = economy,
            average = average,
            strikeRrate = strikeRrate,
            uniqueId = uniqueId,
            cardType = cardType,
            cricketPlayerType = cricketPlayerType,
            matchType = matchType,
            profilePictureName = profilePictureName
        };
    }

    public int CompareTo(CricketPlayer other)
    {
        // string.CompareTo is culture-sensitive. A null other.uniqueId sorts before any id, while
        // a null uniqueId on this player throws.
        return uniqueId.CompareTo(other.uniqueId);
    }
}
