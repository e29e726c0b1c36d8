using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks a new player for a name: OK stores the typed name and closes the window; an empty name
/// is refused and the window stays.
/// </summary>
public class UserNameWindow : MonoBehaviour
{
    public InputField nameInputField;

    public void OnOkClicked()
    {
        string userName = nameInputField.text.Trim();
        if (userName.Length == 0)
        {
            UIManager.instance.Show("Opps", "PLEASE ENTER YOUR NAME", () => { }, "OK");
            return;
        }
        SoundManager.Instance.PlayButtonTapSound();
        CardDatabase.instance.Name = userName;
        CardDatabase.instance.SaveOtherGameData();
        Destroy(gameObject);
    }
}
