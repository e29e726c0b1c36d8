/// <summary>
/// A screen UIManager can switch to and from.
/// </summary>
public interface IMediator
{
    void OnShow();
    void OnHide();
    void OnBack();
    IMediator PreviousScreen { get; set; }
}
