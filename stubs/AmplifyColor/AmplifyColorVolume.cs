// Stand-in for Amplify Color's AmplifyColorVolume: a box in the volume object's local space (size,
// centred on its transform) inside which a colour grade applies, blended in over EnterBlendTime
// seconds. It holds its values and grades nothing.
using UnityEngine;

public class AmplifyColorVolume : MonoBehaviour
{
	public Vector3 size = new Vector3(1f, 1f, 1f);

	public float EnterBlendTime = 1f;

	/// <summary>Whether the position of other lies inside the box.</summary>
	public bool TestInside(Transform other)
	{
		if (other == null)
		{
			return false;
		}
		Vector3 local = transform.InverseTransformPoint(other.position);
		return System.Math.Abs(local.x) <= size.x * 0.5f
			&& System.Math.Abs(local.y) <= size.y * 0.5f
			&& System.Math.Abs(local.z) <= size.z * 0.5f;
	}
}
