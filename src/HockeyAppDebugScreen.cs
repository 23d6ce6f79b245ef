/*
 * Debug screen whose Crash action dereferences a null string, raising an uncaught
 * NullReferenceException.
 */
using UnityEngine;

[DebugModule("Hockey App Test")]
public class HockeyAppDebugScreen : UIDebugScreen
{	
	public void Crash()
	{
		string failedString = null;
		failedString = failedString.ToLower();
	}
}
