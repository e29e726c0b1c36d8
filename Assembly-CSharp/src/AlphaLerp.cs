using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades targetImage: alphaLerpValue 0 is transparent and 1 is maxAlpha.
/// </summary>
public class AlphaLerp : MonoBehaviour
{
    public Image targetImage;
    public float maxAlpha = 1f;

    public float alphaLerpValue
    {
        set
        {
            Color color = targetImage.color;
            color.a = Mathf.Lerp(0, maxAlpha, value);
            targetImage.color = color;
        }
    }
}
