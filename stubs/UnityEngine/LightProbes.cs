// Stand-in for the Unity engine's LightProbes (UnityEngine): a baked light-probe asset; holds no probe data.
namespace UnityEngine
{
	public class LightProbes : Object
	{
	}
}
