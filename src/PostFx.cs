using UnityEngine;


/// <summary>
/// Base class for changing the standard pipeline.
/// </summary>
public abstract class PostFx : MonoBehaviour
{
	//----------------------------------------------------------------------------
	public Material material;

	/// <summary>
	/// A lower value means higher quality: HIGH is 0 and LOW is 2.
	/// </summary>
	public enum Quality {
		HIGH = 0,
		MEDIUM = 1,
		LOW = 2
	}


	//----------------------------------------------------------------------------
	public virtual void OnRenderPostFx( RenderTexture src, RenderTexture dst )
	{
	}
}
