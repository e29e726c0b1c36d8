/*
 * Measures mouse button 0 travel between press and release and raises onLeftSwap or onRightSwap
 * for a wide enough horizontal swipe.
 */
using UnityEngine;
using UnityEngine.Events;

public class GestureRecognition : MonoBehaviour {
  public UnityEvent onLeftSwap;
  public UnityEvent onRightSwap;

  bool isMouseDown;
  private Vector2 downPositionVector;

  bool isMouseUp;
  private Vector2 upPositionVector;

  private Vector2 direction;

  [Range(0.0f, 1.0f)]
  public float thresold = 1.0f;

	// Update is called once per frame
	void Update () {

    if (Input.GetMouseButtonDown(0)) {
      isMouseDown = true;
      isMouseUp = false;
      downPositionVector = Input.mousePosition;
    }
    if (Input.GetMouseButtonUp(0)) {
      isMouseUp = true;
      isMouseDown = false;
      upPositionVector = Input.mousePosition;
      direction = upPositionVector - downPositionVector;
      // Short swipes are ignored: horizontal travel must reach thresold times the screen width.
      // For example, 0.25 on a 1080-pixel-wide screen needs 270 pixels, and the default of 1 needs
      // a full screen width.
      if (Mathf.Abs(direction.x) < Screen.width * thresold) {
        return;
      }
      direction.Normalize();
      // Only the sign of x decides the event; normalizing keeps that sign.
      if (direction.x < 0) {
        onLeftSwap.Invoke();
        LoggerDLL.Logger.Log("Left");
      }
      else {
        onRightSwap.Invoke();
        LoggerDLL.Logger.Log("Right");
      }
    }
  }
}
