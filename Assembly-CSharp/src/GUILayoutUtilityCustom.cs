/*
 * Computes posRect, a width-by-height screen rectangle placed at one of nine anchor points.
 * CalculateLayout has to be called again after the screen size, anchor or size fields change,
 * because nothing else updates posRect.
 */
using UnityEngine;

public class GUILayoutUtilityCustom : MonoBehaviour {
  public int horizontal = 10;
  public int vertical = 10;
  public Position UIPosition;
  public float width = 100;
  public float height = 100;

  internal Rect posRect;

  /// <summary>
  /// Origin is top left, as the Top cases give y = vertical. The offsets are added in the left and
  /// top cases and subtracted in the others: MiddleCenter on a 1920x1080 screen with a 100x100 box
  /// and offsets of 10 gives x = 960 - 50 - 10 = 900 and y = 540 - 50 - 10 = 480.
  /// </summary>
  public void CalculateLayout() {
    switch (UIPosition) {
      case Position.MiddleCenter:
      posRect = new Rect(Screen.width * 0.5f - width * 0.5f - horizontal, Screen.height * 0.5f - height * 0.5f - vertical, width, height);
      break;
      case Position.MiddleLeft:
      posRect = new Rect(horizontal, Screen.height * 0.5f - height * 0.5f - vertical, width, height);
      break;
      case Position.MiddleRight:
      posRect = new Rect(Screen.width - width - horizontal, Screen.height * 0.5f - height * 0.5f - vertical, width, height);
      break;
      case Position.TopCenter:
      posRect = new Rect(Screen.width * 0.5f - width * 0.5f - horizontal, vertical, width, height);
      break;
      case Position.TopLeft:
      posRect = new Rect(horizontal, vertical, width, height);
      break;
      case Position.TopRight:
      posRect = new Rect(Screen.width - width - horizontal, vertical, width, height);
      break;
      case Position.BottomCenter:
      posRect = new Rect(Screen.width * 0.5f - width * 0.5f - horizontal, Screen.height - height - vertical, width, height);
      break;
      case Position.BottomLeft:
      posRect = new Rect(horizontal, Screen.height - height - vertical, width, height);
      break;
      case Position.BottomRight:
      posRect = new Rect(Screen.width - width - horizontal, Screen.height - height - vertical, width, height);
      break;
    }

  }
  public enum Position {
    TopCenter, TopLeft, TopRight,
    MiddleLeft, MiddleCenter, MiddleRight,
    BottomLeft, BottomCenter, BottomRight
  };
}
