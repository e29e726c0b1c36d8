using System;
using UnityEngine;

/// <summary>
/// Look of one card layout for one tier and format: the card sprite and the text styles.
/// </summary>
[Serializable]
public class ThemeData
{
    public Sprite mainSprite;
    public FontThemeProperty fontThemeProperty;
    public FontThemeProperty fontThemePropertyForCardType;
    public FontThemeProperty fontThemePropertyForCardName;
}

/// <summary>
/// Text style applied to a card's Text and its Outline.
/// </summary>
[Serializable]
public class FontThemeProperty
{
    public Color TextColor;
    public int FontSize;
    public Color BorderColor;
    public TextAnchor TextAlignment;
}
