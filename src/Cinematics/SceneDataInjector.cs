/*
 * MonoBehaviour exposing an Inject method that takes a SceneData instance.
 */
using UnityEngine;


namespace Cinematics
{
	public class SceneDataInjector:MonoBehaviour
	{
		public void Inject(SceneData sceneData)
		{
		}
	}
}
