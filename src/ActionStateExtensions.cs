/// <summary>
/// ActionStateController.GetList gives plain objects; these read them as ActionStates.
/// </summary>
public static class ActionStateExtensions
{
	/// <summary>
	/// The state's animation node; null for anything that is not an ActionState.
	/// </summary>
	public static NodeSys.AnimNode GetAnimNode(this object state)
	{
		ActionState actionState = state as ActionState;
		return actionState != null ? actionState.GetAnimNode() : null;
	}

	/// <summary>
	/// The state's name; for anything else its text.
	/// </summary>
	public static string GetName(this object state)
	{
		ActionState actionState = state as ActionState;
		if (actionState != null)
		{
			return actionState.GetName();
		}
		return state != null ? state.ToString() : "null";
	}
}
