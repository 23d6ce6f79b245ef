/*
 * During combat, deactivates direct children more than 10 units from the hero model, and
 * reactivates every inactive child outside combat.
 */
using Seltalio.data;
using UnityEngine;

public class DistanceDisabler : MonoBehaviour
{
	private Transform _transform;

	private int counter;
	
	private void Start()
	{
		_transform = base.transform;
	}

	private void Update()
	{
		// counter starts at 0, so the first frame checks; after that, the reset to 50 means a
		// check runs once every 50 frames.
		if (counter <= 0)
		{
			if (PlayerStatus.GetInstance().Status == StatusEnum.Combat)
			{
				for (int i = 0; i < _transform.childCount; i++)
				{
					float distanceToHero = Vector3.Distance(_transform.GetChild(i).transform.position, Hero.ingameModel.transform.position);
					if (distanceToHero > 10f && _transform.GetChild(i).gameObject.activeSelf)
					{
						_transform.GetChild(i).gameObject.SetActive(false);
					}
				}
			}
			else
			{
				for (int j = 0; j < _transform.childCount; j++)
				{
					if (!_transform.GetChild(j).gameObject.activeSelf)
					{
						_transform.GetChild(j).gameObject.SetActive(true);
					}
				}
			}
			counter = 50;
		}
		counter--;
	}
}
