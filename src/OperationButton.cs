/// <summary>
/// Indexes of Game.operationButtons, in the order tip, add, share.
/// </summary>
public enum OperationButton
{
    OPERATION_BUTTON_TIP = 0,
    OPERATION_BUTTON_ADD = 1,
    OPERATION_BUTTON_SHARE = 2
}
