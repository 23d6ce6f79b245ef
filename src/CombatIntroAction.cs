/*
 * A CombatInit action whose Update clears the inherited running flag on the first frame it is set.
 */
using UnityEngine;

public class CombatIntroAction : BaseAction
{
	public GameObject[] GameObjectsInView;
	public Camera CombatCamera;

	public override BaseAction.ActionType GetActionType()
	{
		return BaseAction.ActionType.CombatInit;
	}

	public override void Run()
	{
	}

	private void Update()
	{
		if (_Running)
		{
			_Running = false;
		}
	}
}
