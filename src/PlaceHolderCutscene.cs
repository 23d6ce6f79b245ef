/*
 * Displays a title and counts whole seconds down on a label using a one-second Timer; at zero it
 * stops the timer, invokes cutsceneEnd and destroys its GameObject.
 */
using Seltalio.Common.Timer;
using UnityEngine;
using Seltalio.Common.Extensions;

public class PlaceHolderCutscene : MonoBehaviour
{
	[SerializeField]
	private UILabel _nameOfCutscene;

	[SerializeField]
	private UILabel _timeLabel;

	private Timer _timer;

	public void StartCutscene(string title, System.Action cutsceneEnd, int seconds)
	{
		int totalAmountSeconds = seconds;

		_nameOfCutscene.text = title;

		_timeLabel.text = totalAmountSeconds.ToString();
		
		_timer = new Timer(1f);

		
			
		_timer.Start();

		_timer.intervalElapsed += () =>
			{
				totalAmountSeconds--;
				
				
				_timeLabel.text = totalAmountSeconds.ToString();

				// E.g. seconds 3 shows 3, 2, 1, 0; the third tick ends the cutscene.
				if (totalAmountSeconds == 0)
				{
					_timer.Stop();
					
					cutsceneEnd.SafeInvoke();
					
					Destroy(gameObject);

					return;
				}
			};

		
		
	}
}
