/*
 * Each frame, sets a fill rectangle's width to progress times the container's width, either at
 * once or by easing toward it.
 */
using UnityEngine;

public class Progressbar : MonoBehaviour {
  [Range(0,1)]
  public float progress;
  public bool smoothProgress;
  public RectTransform filleImage;
  public RectTransform rectTransform;
  private float maxWidth;
  private float height;
  private float currentWidth;

  void Start() {
    progress = 0;
    maxWidth = rectTransform.sizeDelta.x;
    height = filleImage.sizeDelta.y;
  }

  void Update() {
    currentWidth = Mathf.Lerp(0, maxWidth, progress);
    if (smoothProgress) {
      // Easing closes a deltaTime fraction of the remaining gap per frame, about 1.7% at 60 fps,
      // so the speed depends on frame rate.
      float addPadding = Mathf.Lerp(filleImage.sizeDelta.x, currentWidth, Time.deltaTime);
      filleImage.sizeDelta = new Vector2(addPadding, height);
    }
    else {
      filleImage.sizeDelta = new Vector2(currentWidth, height);
    }
  }

}
