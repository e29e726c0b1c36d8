/*
 * Runs the mode selection screen. On enable it refreshes the coin and budget counts and plays menu
 * music. Single player opens the "Panel-GameMode" prefab as a child, and multiplayer switches to
 * the multiplayer screen with no delay. Back or Escape returns home.
 */
using UnityEngine;

public class GameSelectionMediator : Mediator
{
    public CoinAndCardBudgetCount coinAndCardBudgetCount;

    public void OnEnable()
    {
        coinAndCardBudgetCount.Refresh();
        SoundManager.Instance.PlayMainMenuBgmSound();
    }

    public void OnSinglePlayerMatch()
    {
        SoundManager.Instance.PlayButtonTapSound();
        GameObject temp = (GameObject)Instantiate(Resources.Load("Panel-GameMode"));
        temp.transform.SetParent(this.transform, false);
        GameModeSelectionPanel selection = temp.GetComponent<GameModeSelectionPanel>();
        selection.Show(false);
    }

    public void OnMultiPlayerMatch()
    {
        SoundManager.Instance.PlayButtonTapSound();

        UIManager.instance.ChangeScreen(this, UIManager.instance.multiplayer, 0);
    }

    public override void OnBack()
    {
        SoundManager.Instance.PlayButtonTapSound();
        UIManager.instance.ChangeScreen(this, UIManager.instance.homeMediator); // Handle Back Key
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Yeeee Its mode selector screen :)");
            // Escape is ignored while the IAP screen is active, and unlike OnBack it plays no tap
            // sound.
            if (!UIManager.instance.iapMediator.isActiveAndEnabled)
                UIManager.instance.ChangeScreen(this, UIManager.instance.homeMediator); // Handle Back Key
        }
    }
}
