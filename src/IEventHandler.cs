/// <summary>
/// Callbacks for clicking a tip and for confirming that tip.
/// </summary>
public interface IEventHandler
{
    void OnTipClick();
    void OnTipConfirmClick();
}
