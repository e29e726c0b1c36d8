using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stat row of a card: its name, its value and, on cards that can be played, the Button on
/// the same GameObject that calls the stat's action.
/// </summary>
public class PropertyView : MonoBehaviour
{
    public Text propertyName;
    public Text value;

    public void SetValue(string name, Action action)
    {
        propertyName.text = name;
        GetComponent<Button>().onClick.AddListener(() => action());
    }

    public void SetValue(string name, string value)
    {
        propertyName.text = name;
        this.value.text = value;
    }

    public void SetValue(string value)
    {
        this.value.text = value;
    }
}
