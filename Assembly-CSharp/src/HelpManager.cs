using System.Collections;
using UnityEngine;

/// <summary>
/// A screen's help: its help panel opens the first time the screen asks for it, and again
/// whenever it is forced (the screen's help button). Seen help is remembered in PlayerPrefs
/// under the screen's name.
/// </summary>
public class HelpManager : MonoBehaviour
{
    public GameObject helpPanel;

    public void CheckHelp(float delay, bool isForce)
    {
        if (isForce || PlayerPrefs.GetInt("Help" + gameObject.name, 0) == 0)
        {
            StartCoroutine(ShowHelp(delay));
        }
    }

    IEnumerator ShowHelp(float delay)
    {
        yield return new WaitForSeconds(delay);
        PlayerPrefs.SetInt("Help" + gameObject.name, 1);
        helpPanel.SetActive(true);
    }

    public void OnCloseHelp()
    {
        helpPanel.SetActive(false);
    }
}
