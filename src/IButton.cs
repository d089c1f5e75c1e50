/// <summary>
/// Receiver of a floor button (ButtonBase.receivers): switched on or off.
/// </summary>
public interface IButton
{
	void SetButtonReceiver(bool pState);
}
