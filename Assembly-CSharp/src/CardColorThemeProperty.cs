using System;

/// <summary>
/// Themes of one card tier, one per CardGraphicType for ODI and for IPL.
/// </summary>
[Serializable]
public class CardColorThemeProperty
{
    public ThemeData[] themeDataForODI;
    public ThemeData[] themeDataForIPL;

    /// <summary>
    /// Both arrays are indexed by the CardGraphicType's integer value.
    /// </summary>
    public ThemeData GetProperty(bool isIPL, CardGraphicType cardGraphicType)
    {
        return isIPL ? themeDataForIPL[(int)cardGraphicType] : themeDataForODI[(int)cardGraphicType];
    }
}
