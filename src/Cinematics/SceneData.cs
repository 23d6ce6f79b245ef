using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Cinematics {
    [Serializable]
    public class SceneData {

		[Serializable]
		public class GameObjectSlot {
			public string name = string.Empty;
			public GameObject value;
			/// <summary>
			/// Static and prefab slots are the only ones kept by the copy constructor.
			/// </summary>
			public bool isStatic;   // thrown away on level change (e.g. Terrain, GameController, cutscene specific props)
			public bool isPrefab;	// instantiated on demand (prop names are anchors in current scene)
			
			public GameObjectSlot () {
			}
			/// <summary>
			/// Shallow copy: value still points at the same GameObject or prefab.
			/// </summary>
			public GameObjectSlot (GameObjectSlot src) {
				this.name  = src.name;
				this.value = src.value;
				this.isStatic = src.isStatic;
				this.isPrefab = src.isPrefab;
			}
		}

		public Transform anchor;
		public List<GameObjectSlot> gameObjects = new List<GameObjectSlot>(0);

        public bool StartFlash = false;
        public bool EndFlash = false;

		public SceneData() {
		}

		public SceneData(SceneData src) {
			this.anchor  = src.anchor;
			for (int i = 0; i < src.gameObjects.Count; i++ ) {
				// Other slots are dropped, so those objects are looked up again for the copy.
				if (src.gameObjects[i].isStatic || src.gameObjects[i].isPrefab) {
					gameObjects.Add (new GameObjectSlot (src.gameObjects[i]));
				}
			}
		}
		
		public GameObject GetGameObject (Cutscene cutscene, CutsceneObject cutsceneObj, string name) {
			for (int i = 0; i < gameObjects.Count; i++) {
				if (gameObjects[i].name == name) {
					if (gameObjects[i].value != null) {
						// A prefab is instantiated on first request and the slot then holds the
						// instance, so later calls return the same object.
						if (gameObjects[i].isPrefab) {
							gameObjects[i].isPrefab = false;
							
							// Instating prefab
							gameObjects[i].value = GameObject.Instantiate (gameObjects[i].value);
							gameObjects[i].value.tag="CinematicObject";

							Seltalio.Common.Extensions.GameObjectExtensions.SetLayerRecursively(gameObjects[i].value, LayerMask.NameToLayer("Default"));
						}
						return gameObjects[i].value;
					}
					
					// Find game reference and populate it in cutscene object...
					gameObjects[i].value = GameWrapper.FindGameReference(cutscene, cutsceneObj, i, name, gameObjects[i].isStatic);
					return gameObjects[i].value;
				}
			}
			
			return null;
		}

		public void SetGameObject (string name, GameObject gameObject) {
            int i;

            for (i = 0; i < gameObjects.Count; i++) {
				// Matching here ignores case, while GetGameObject and HasGameObjectName compare
				// exactly.
				if (gameObjects[i].name.Equals (name, StringComparison.OrdinalIgnoreCase)) {
					gameObjects[i].value = gameObject;
					return;
				}
			}

            GameObjectSlot slot = new GameObjectSlot();
			slot.name = name;
			slot.value = gameObject;
			gameObjects.Add (slot);
		}



		public bool HasGameObjectName (string name) {
			for (int i = 0; i< gameObjects.Count; i++) {
				if (gameObjects[i].name == name) {
					return true;
				}
			}
			return false;
		}

		public string[] GetGameObjectNames () {
			string[] res = new string[gameObjects.Count];
			for (int i = 0; i < gameObjects.Count; i++) {
				res[i] = gameObjects[i].name;
			}
			return res;
		}

		public void CheckSceneReferences (Cutscene cutscene) {
			for (int i = 0; i < cutscene.tracks.Count; i++) {
				if (cutscene.tracks[i].targetType == TargetType.SCENE_OBJECT) {
					if (!HasGameObjectName(cutscene.tracks[i].sceneDataRef)) {
						// Found new reference, must make room for it
						this.gameObjects.Add (new GameObjectSlot() { name = cutscene.tracks[i].sceneDataRef, value = null});
					}
				}
			}

			// Check for missing game object references
			for (int i = 0; i < gameObjects.Count; i++) {
				// Slot i is paired with track i, so this assumes slots and tracks are in the same
				// order.
				if (cutscene.tracks.Count > i) {
					if (cutscene.tracks[i] != null && cutscene.tracks[i].targetType == TargetType.SCENE_OBJECT && gameObjects[i] != null && gameObjects[i].value == null) {
						gameObjects[i].value =
							GameWrapper.FindGameReference (cutscene, cutscene.cutsceneObject, i, gameObjects[i].name, gameObjects[i].isStatic,
							
							// Refrence could not be found (go object is absolutely required, so the method has to wait for it to load)
							(index, loadedObject) => {
                                // Invoked later when the object loads; it writes into the slot
                                // index given by the lookup.
                                gameObjects[index].value = loadedObject as GameObject;
                            });
					}
				} else {
					string message = "Not enough tracks available for game objects: ";
					for (int x = 0; x < cutscene.tracks.Count; x++) {
						message += "  Track: " + cutscene.tracks[x].name;
					}
					for (int x = 0; x < gameObjects.Count; x++) {
						message += "  GameObjects: " + gameObjects[x].name;
					}
					Debug.LogError (message);
					break;
				}
			}
            
			// Preload the animations if we can
			for (int i = 0; i < cutscene.tracks.Count; i++) {
				// Playing each named animation once preloads its clips on objects that use
				// LazyAnimationListCinematic.
				if (cutscene.tracks[i].targetType == TargetType.SCENE_OBJECT && cutscene.tracks[i].GetTargetObject() != null && cutscene.tracks[i].GetTargetObject().GetComponent<LazyAnimationListCinematic>() != null) {
					for (int x = 0; x < cutscene.tracks[i].frames.Count; x++) {
						if (cutscene.tracks[i].frames[x].animation.Length > 0) {
							cutscene.tracks[i].GetTargetObject().GetComponent<LazyAnimationListCinematic>().Play(
								cutscene.tracks[i].frames[x].animation);
						}
					}
				}
			}
		}

		/// <summary>
		/// Used to append additional data (such as new object) to
		/// this object. This will replace and merge all scene objects
		/// and frames with another cutscene
		/// </summary>
		/// <param name="sceneData">Scene.</param>
		public void AddSceneData(SceneData sceneData) {
			// Merge all scene object references
			for (int i = 0; i < sceneData.gameObjects.Count; i++) {
				GameObjectSlot slot = sceneData.gameObjects[i];
				// For an existing name, this instance's slot takes the incoming value.
				if (HasGameObjectName(slot.name)) {
					SetGameObject(slot.name, slot.value);
				} else {
					this.gameObjects.Add (slot);
				}
			}

            // The incoming anchor always replaces the current one, even if it is null.
            this.anchor = sceneData.anchor;
		}
	}
}
