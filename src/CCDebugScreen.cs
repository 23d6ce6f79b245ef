/*
 * A debug screen whose buttons act on the parry tracking singleton, UI flags and scene objects,
 * and whose labels show parry totals and device graphics details. Show re-enables the upload
 * button and calls Refresh. Most handlers change state first and then call Refresh, so the labels
 * match the new state. Refresh recomputes the totals from the per-enemy fail records on every
 * call. Upload overwrites the labels that Refresh just filled and hides its own button until the
 * next Show.
 */
using System.Collections.Generic;
using Seltalio.Common.Performance;
using Seltalio.Common.Utility;
using DorteVan;
using UnityEngine;

[DebugModule("CC debug")]
public class CCDebugScreen : UIDebugScreen
{
	[SerializeField]
	private UILabel _goldAmountLabel;

	[SerializeField]
	private UILabel _GraphicsSettings;

	[SerializeField]
	private UILabel _parryInfoLabel;

	[SerializeField]
	private UILabel _fpsInfoLabel;

	[SerializeField]
	private GameObject _uploadButton;

	public override void Show(object preparePayload = null)
	{
		base.Show(preparePayload);

		_uploadButton.SetActive(true);

		Refresh();
	}

	public void Upload()
	{
		ParryTracking.GetInstance.Upload();
		Refresh();

		// Refresh runs first, so the text set here replaces its output in both labels.
		_goldAmountLabel.text = "Upploading";
		_GraphicsSettings.text = string.Empty;

		_uploadButton.SetActive(false);
	}

	public void OpenWebsite()
	{
		Application.OpenURL("http://www.parrystats.example/fantasy/index.php");
	}

	public void Save()
	{
		ParryTracking.GetInstance.Save();
		Refresh();
	}

	public void ToggleDisplayParryText()
	{
		UIInterface.DisplayParryInfoText = !UIInterface.DisplayParryInfoText;
		Refresh();
	}

	public void ClearLocal()
	{
		ParryTracking.GetInstance.Clear();
		Refresh();

		// Clearing also deactivates the object carrying StaticUpdater, reached through the object
		// named _ui.
		GameObject.Find("_ui").GetComponent<StaticUpdater>().gameObject.SetActive(false);
	}

	public void ShowFps()
	{
		GameCamera.instance.ShowFps = !GameCamera.instance.ShowFps;

		// The label names the action the next press performs, so it reads Hide Fps while fps
		// display is on.
		if (GameCamera.instance.ShowFps)
		{
			_fpsInfoLabel.text = "Hide Fps";
		}
		else
		{
			_fpsInfoLabel.text = "Show Fps";
		}
	}

	public void ToggleShadows()
	{
		SunVector shadow = FindObjectOfType<SunVector>();
		if (shadow != null)
		{
			shadow.EnableOnGUI = !shadow.EnableOnGUI;
		}
	}

	public void CreateStressTester()
	{
		// Pressing again acts as a toggle: an existing object named Stress Tester is destroyed
		// instead of a second one being created.
		GameObject stressTesterObject = GameObject.Find("Stress Tester");
		if (stressTesterObject != null)
		{
			Destroy(stressTesterObject);
			return;
		}

		stressTesterObject = new GameObject("Stress Tester");
		var stressTester = stressTesterObject.AddComponent<StressTester>();
		// DontDestroyOnLoad keeps the tester across scene loads until it is toggled off here.
		DontDestroyOnLoad(stressTesterObject);
		stressTester.showUI = true;
	}

	private void Refresh()
	{
		int parryAngleDeltaBonus = 0;
		int percentageTimingBonus = 0;
		int succesfullParrys = 0;

		// Totals are summed over every fail entry of every enemy. For example, entries with
		// FaildTiming 3 and 2 give Timing Fails 5. With no enemies, all three counts stay 0.
		for (int i = 0; i < ParryTracking.GetInstance.parryTrackingData.EnemyList.Count; i++)
		{
			Dictionary<string, ParryTrackingDatabase.Fails> Fails = ParryTracking.GetInstance.parryTrackingData.EnemyList[i].FaildList;

			foreach (var No in Fails.Keys)
			{
				// parryAngleDeltaBonus sums FaildTiming and is shown as Timing Fails, while
				// percentageTimingBonus sums FailedAngle and is shown as Angle Fails.
				parryAngleDeltaBonus = parryAngleDeltaBonus + Fails[No].FaildTiming;
				percentageTimingBonus = percentageTimingBonus + Fails[No].FailedAngle;
				succesfullParrys = succesfullParrys + Fails[No].SucecfullParrys;
			}
		}

		// device is a one-line summary used only in the gold label. The graphics label spreads the
		// same data over several lines and adds the Android score and category.
		string device = "(" + Screen.width + "/" + Screen.height + ") " + Screen.dpi + " dpi, " + MobileDeviceManager.GetCurrentDeviceType() + " Quality:" + MobileDeviceManager.CurrentPresetType;
		_GraphicsSettings.text = MobileDeviceManager.GetCurrentDeviceType();
		_GraphicsSettings.text += "(" + AndroidCategorizer.score + " " + AndroidCategorizer.category + ")";
 		_GraphicsSettings.text += "\n ";
		_GraphicsSettings.text += "(" + Screen.width + "/" + Screen.height + ")\n ";
 		_GraphicsSettings.text += "\n ";
		_GraphicsSettings.text += Screen.dpi + " dpi \n ";
 		_GraphicsSettings.text += "\n ";
		_GraphicsSettings.text += "Quality:" + MobileDeviceManager.CurrentPresetType;
 		_GraphicsSettings.text += "\n ";
 		_GraphicsSettings.text += "\n ";

		_goldAmountLabel.text = device + " Timing Fails:" + parryAngleDeltaBonus + " Angle Fails:" +  percentageTimingBonus + " Parrys:" + succesfullParrys;

		if (UIInterface.DisplayParryInfoText)
		{
			_parryInfoLabel.text = "on";
		}
		else
		{
			_parryInfoLabel.text = "off";
		}
	}
}
