/*
 * Forwards its Toggle's changes to an inspector-assigned CheckBoxGroup, registering in Awake and
 * undoing both links in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class CheckBox : MonoBehaviour {
  Toggle toggle;
  public CheckBoxGroup group;
    // Use this for initialization
  public void Awake() {
    toggle = GetComponent<Toggle>();
    toggle.onValueChanged.AddListener(OnValueChange);
    // The group must already be assigned when Awake runs; otherwise the toggle is never
    // registered.
    if (group != null) {
      group.Register(toggle);
    } else {
      Debug.LogWarning("Please Add reference of CheckBoxGroup into this", this);
    }
  }
  void OnValueChange(bool isOn) {
    if (group != null)
      group.Notify(isOn, toggle);
  }


  public void OnDestroy() {
    if (toggle)
      toggle.onValueChanged.RemoveListener(OnValueChange);
    if (group)
      group.Deregister(toggle);
  }
}
