/// <summary>
/// Holds names for custom action events as static string fields that can be reassigned.
/// </summary>
public class CustomActionEvent
{
	public static string CAE_BUTCHER_HIT = "ButcherHit";
	public static string CAE_CANCEL_ATTACK = "CancelAttack";
}
