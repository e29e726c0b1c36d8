/// <summary>
/// Card layout a theme is drawn for: the full ten-stat card, the six-stat card and the deck item.
/// The integer value indexes the theme arrays of CardColorThemeProperty.
/// </summary>
public enum CardGraphicType
{
    Big10AttributeCard,
    Medium6AttributeCard,
    SmallAttributeCard
}
