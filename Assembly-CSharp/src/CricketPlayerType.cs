/// <summary>
/// Player role, matching the role filters of the card lists.
/// </summary>
public enum CricketPlayerType
{
    Batsman,
    Bowler,
    WicketKeeper,
    AllRounder
}
