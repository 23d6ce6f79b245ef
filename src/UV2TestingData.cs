using System.Collections.Generic;
using UnityEngine;
using Seltalio.Common.Extensions;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class UV2TestingData : MonoBehaviour
{
	public List<UV2Data> uv2DatasPC = new List<UV2Data>() ;
	public List<UV2Data> uv2DatasMac = new List<UV2Data>() ;
	public List<UV2Data> uv2DatasErrors = new List<UV2Data>() ;
}
