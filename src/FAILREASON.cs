/// <summary>
/// Why a level was lost; PopUpManager.MakeSuccessFailed shows a matching text.
/// </summary>
public enum FAILREASON
{
	TIME,
	EXPLOSION,
	GENERICFAIL,
	CARCRASH,
	KILL,
	FALL
}
