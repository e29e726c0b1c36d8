using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Seat highlight that fills up with the turn timer of GamePlayView while the seat's turn runs.
/// </summary>
public class TurnHighlightTimer : MonoBehaviour
{
    public Image targetImage;

    public void SetSprite(Sprite sprite)
    {
        targetImage.sprite = sprite;
    }

    public void StartTime()
    {
        targetImage.fillAmount = 0;
        GamePlayView.onTimerValueChange -= GamePlayView_onTimerValueChange;
        GamePlayView.onTimerValueChange += GamePlayView_onTimerValueChange;
    }

    public void StopTime()
    {
        GamePlayView.onTimerValueChange -= GamePlayView_onTimerValueChange;
        targetImage.fillAmount = 0;
    }

    private void GamePlayView_onTimerValueChange(float time)
    {
        targetImage.fillAmount = time;
    }
}
