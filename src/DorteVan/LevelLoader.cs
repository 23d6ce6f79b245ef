/*
 * Records where the hero should be placed in the next level, then loads the named scene in normal
 * mode.
 */
using UnityEngine;
using Seltalio.data;

namespace DorteVan
{
	[ExecuteInEditMode]
	public class LevelLoader : MonoBehaviour 
	{
		public string levelName = string.Empty;
		public Hero.LevelStartPlacement destinationType;

		public void Execute()
		{
			Hero.levelStartPlacement = destinationType;
			SceneLoader.LoadScene(levelName, SceneLoadMode.NORMAL);
		}
	}
}
