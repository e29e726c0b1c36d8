/// <summary>
/// Card format. The integer value indexes the per-format sprite arrays (card backs, decks).
/// </summary>
public enum MatchType
{
    ODI,
    IPL
}
