/// <summary>
/// Card tier. The integer value indexes GameManager.cardColorThemeProperty, and Range(0, 3)
/// picks only the first three tiers.
/// </summary>
public enum CardType
{
    Bronze,
    Silver,
    Gold,
    Platinum
}
