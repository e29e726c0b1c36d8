/*
 * Forwards back, OK and next clicks to inspector-assigned UnityEvents, and skips any event field
 * left unset.
 */
using UnityEngine;
using UnityEngine.Events;

public class Navigation : MonoBehaviour {

  public UnityEvent OnBackPressedEvent;
  public UnityEvent OnNextPressedEvent;
  public UnityEvent OnOKPressedEvent;

  public void OnBackClick() {
    if (OnBackPressedEvent != null) {
      OnBackPressedEvent.Invoke();
    }
  }
  public void OnOkClick() {
    if (OnOKPressedEvent != null) {
      OnOKPressedEvent.Invoke();
    }
  }
  public void OnNextClick() {
    if (OnNextPressedEvent != null) {
      OnNextPressedEvent.Invoke();
    }
  }

}
