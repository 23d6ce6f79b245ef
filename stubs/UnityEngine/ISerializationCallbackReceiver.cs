// Stand-in for the Unity engine's ISerializationCallbackReceiver (UnityEngine): Resources calls
// OnAfterDeserialize on objects it fills from JSON.
namespace UnityEngine
{
	public interface ISerializationCallbackReceiver
	{
		void OnAfterDeserialize();
	}
}
