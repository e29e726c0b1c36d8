/*
 * Moves and resizes this object's RectTransform to one of two inspector-set layouts, chosen by
 * match type.
 */
using System;
using UnityEngine;

public class ImagePosition : MonoBehaviour {

  public ImageSizeScale imageSizeScaleODI;
  public ImageSizeScale imageSizeScaleIPL;

  public void Set(MatchType matchType) {
    // ODI selects the ODI layout; any other MatchType value gets the IPL layout.
    if (matchType == MatchType.ODI) {
      RectTransform rectTransform = this.GetComponent<RectTransform>();
      rectTransform.anchoredPosition = imageSizeScaleODI.position;
      rectTransform.sizeDelta = imageSizeScaleODI.size;
    }
    else {
      RectTransform rectTransform = this.GetComponent<RectTransform>();
      rectTransform.anchoredPosition = imageSizeScaleIPL.position;
      rectTransform.sizeDelta = imageSizeScaleIPL.size;
    }
  }
}

[Serializable]
public class ImageSizeScale {
  public Vector2 position;
  public Vector2 size;
}
