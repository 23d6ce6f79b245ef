/*
 * A Unity asset holding on/off flags for three statistics-tracking services.
 */
using UnityEngine;

public class StatisticsTrackingSettings : ScriptableObject
{
	public bool isMixPanelEnabled;
	public bool isFlurryEnabled;
	public bool isSeltalioStatisticsEnabled;
}
