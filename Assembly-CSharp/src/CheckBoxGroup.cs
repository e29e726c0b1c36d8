/*
 * Keeps at least one registered toggle switched on: Notify undoes any change that would leave none
 * on.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

[AddComponentMenu("Check box Group")]
public class CheckBoxGroup : MonoBehaviour {

  private List<Toggle> toggles = new List<Toggle>();

  internal void Register(Toggle toggle) {
    if (!toggles.Contains(toggle)) {
      toggles.Add(toggle);
    }
  }

  internal void Deregister(Toggle toggle) {
    if (toggles.Contains(toggle)) {
      toggles.Remove(toggle);
    }
  }

  internal void Notify(bool value, Toggle toggle) {
    bool anyOn = false;
    foreach (var item in toggles) {
      anyOn = anyOn || item.isOn;
    }
    // Reverting isOn raises onValueChanged again and re-enters Notify; that pass finds a toggle on
    // and stops.
    if (!anyOn)
      toggle.isOn = !toggle.isOn;
  }
}
