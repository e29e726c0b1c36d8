/*
 * Turns the attached button's image gray when clicked and back to white on game reset or when
 * disabled; listeners are added on enable and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickOnClolorChange : MonoBehaviour
{
    public Button btn;
    public Image image;

    /// <summary>
    /// Both references are taken from this object here, replacing anything assigned in the
    /// Inspector.
    /// </summary>
    private void Awake()
    {
        image = GetComponent<Image>();
        btn = GetComponent<Button>();
    }

    void OnEnable()
    {
        btn.onClick.AddListener(OnClick);
        GameManager.onGameReset += GameManager_onGameReset;
    }

    void OnDisable()
    {
        btn.onClick.RemoveListener(OnClick);
        GameManager.onGameReset -= GameManager_onGameReset;
        image.color = Color.white;
    }

    void OnClick()
    {
        image.color = Color.gray;
    }

    private void GameManager_onGameReset()
    {
        image.color = Color.white;
    }
}
