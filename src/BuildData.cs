/*
 * Loads the BuildData asset from Resources on the first read of datasource and keeps it in a
 * static field. A failed load leaves null, so the load is tried again on the next read.
 */
using UnityEngine;
using Seltalio.UI;

public class BuildData : ScriptableObject 
{
	const string defaultTimestamp = "Unknown date";
	const string defaultRevision = "Unknown";
	
	static BuildData _datasource;
	
	public string timestampUTC = defaultTimestamp;
	public string svnRevision = defaultRevision;
	
	public static BuildData datasource
	{
		get
		{
			if (_datasource == null)
			{
				_datasource = Resources.Load<BuildData>(Seltalio.UI.Resource.GetResourcePath("BuildData", Seltalio.UI.Resource.Type.Data));
			}
			return _datasource;
		}
	}
}
