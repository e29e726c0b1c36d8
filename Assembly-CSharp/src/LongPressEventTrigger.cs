/*
 * Tells single taps from double taps. The first click opens a 0.2-second window, and when it
 * closes, one counted click raises onClick while two or more raise onDoubleClick.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LongPressEventTrigger : UIBehaviour, IPointerClickHandler {

  public UnityEvent onClick = new UnityEvent();
	public UnityEvent onDoubleClick = new UnityEvent();
  float interval = 0.2f;
  int tap;
  bool readyForDoubleTap;

  public void OnPointerClick(PointerEventData eventData) {
    tap++;
    // Later clicks inside the window only increase tap, which goes back to 0 when the window
    // resolves.
    if (tap == 1) {
      StartCoroutine(DoubleTapInterval());
    }
  }

  IEnumerator DoubleTapInterval() {
    yield return new WaitForSeconds(interval);
    if (tap == 1) {
			onClick.Invoke ();
      readyForDoubleTap = false;
      tap = 0;
    }
    else if (tap > 1) {
      onDoubleClick.Invoke();
      tap = 0;
    }
  }

}
