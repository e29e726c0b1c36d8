/// <summary>
/// Only Bet games put the stake at risk.
/// </summary>
public enum BetType
{
    NoBet,
    Bet
}
