using UnityEngine;

/// <summary>
/// A screen: shown and hidden by activating its GameObject. UIManager sets PreviousScreen when
/// it switches to this screen, and OnBack returns there.
/// </summary>
public class Mediator : MonoBehaviour, IMediator
{
    public IMediator PreviousScreen { get; set; }

    public virtual void OnShow()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnHide()
    {
        gameObject.SetActive(false);
    }

    public virtual void OnBack()
    {
        UIManager.instance.ChangeScreen(this, PreviousScreen);
    }
}
