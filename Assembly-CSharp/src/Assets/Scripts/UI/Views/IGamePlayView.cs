namespace Assets.Scripts.UI.Views
{
    /// <summary>
    /// The match screen's view. GamePlayMediator drives it through its GamePlayView type.
    /// </summary>
    public interface IGamePlayView
    {
    }
}
