/*
 * Connects cinematic playback to the running game. It resolves object names from cutscene data to
 * scene objects, and lazily creates shared hero, nemesis and NPC objects from Resources, tagged
 * "CinematicObject". It also keeps per-loader counts of pending asynchronous loads, which
 * DoneLoading polls. Cutscenes register through StartNewCutscene, and DestroyCinematicsObjects
 * later removes the finishing one; a shared character that another active cutscene still
 * references is moved far below the scene instead of destroyed. SaveStateParams takes a snapshot
 * before playback and RestoreStateParams writes part of it back afterwards. The remaining methods
 * forward sounds, effects, camera shakes, triggers and legacy Animation playback, including editor
 * scrubbing.
 */
namespace Cinematics {
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	using static DorteVan.RZExtensions;

	/// <summary>
	/// LEGACY
	/// This is the glue between the cinematics package and the rest of the game.
	/// If performance improvements are needed this is the place to consider things like:
	/// * Garbage creation, in this class mainly by string creation
	/// * UnityObject Find method
	/// * FindObjectsType
	/// If GetComponent speed is a problem consider better link to at the cinematic editor level.
	/// 
	/// This class allso holds state values that the gameside sets up before cinematics are played.
	/// These values are then restored (in RestoreState) when the cinematic is finished.
	/// If one cinematic is started straight after an other (no exit/death/whatever), RestoreState can be called a bit earlier.
	/// 
	/// This class is the one handling Hero, Npc, Nemesis and Camera instantiation.
	/// Please use them from here.
	/// </summary>
	public static class GameWrapper 
	{
		public const string CINEMATICS_FOLDER = "Prefabs/Cinematics/";
		public const string HERO_PATH = "Hero_NewVersion";
		public const string NEMESIS_PATH = "Nemesis";
		public const string NPC_PATH = "Npc";
		/// <summary>
		/// Shake settings used by ShakeVertical and ShakeHorizontal.
		/// </summary>
		private const float SHAKE_AMPLITUDE = 0.8f;
		private const float SHAKE_DURATION = 0.3f;

		#region Loading
		/// <summary>
		/// loaders and loadingObjectCount are parallel lists: loadingObjectCount[i] holds the
		/// pending loads of loaders[i]. Both lists only grow here, so a loader keeps its slot, and
		/// its count can go back up, across several loads.
		/// </summary>
		static List<CutsceneObject> loaders = new List<CutsceneObject>();
		static List<int> loadingObjectCount = new List<int>();
		/// <summary>
		/// Async prefab loading in FindGameReference happens only when this flag is set,
		/// CutsceneObject.useAsyncLoading is true and the caller passes a callback.
		/// </summary>
		public static bool prepareAsync = false;

		/// <summary>
		/// Cutscenes registered by StartNewCutscene. DestroyCinematicsObjects reads this list to
		/// decide which shared characters are still in use.
		/// </summary>
		private static List<CutsceneObject> activeCutscenes = new List<CutsceneObject>();
		
		public static void StartNewCutscene(CutsceneObject cutscene) {
			if (cutscene == null) {
				return;
			}
			activeCutscenes.Add(cutscene);
		}

		/// <summary>
		/// The first loop stops at the first null slot; a null loader, or a destroyed
		/// CutsceneObject, since UnityEngine.Object compares equal to null once destroyed. If that
		/// slot still has pending loads, every caller gets false. Example: loaders [A, destroyed B]
		/// with counts [0, 1] makes DoneLoading(A) false. Otherwise the result is whether the given
		/// loader's count is zero, and an unregistered loader counts as done.
		/// </summary>
		public static bool DoneLoading(CutsceneObject loader) {
			
			for (int i = 0; i < loaders.Count; i++) {
				if (loaders[i] == null) {
					if (loadingObjectCount[i] != 0) {
						return false;
					}
					break;
				}
			}
			for (int i = 0; i < loaders.Count; i++) {
				if (loaders[i] == loader) {
					return loadingObjectCount[i] == 0;
				}
			}
			return true;
			
		}
		
		/// <summary>
		/// Registers the loader with count 1, or adds one to its existing count. Each call needs a
		/// matching RemoveAsyncLoading before DoneLoading reports true.
		/// </summary>
		public static void AddAsyncLoading(CutsceneObject loader) {
			int index = -1;
			for (int i = 0; i < loaders.Count; i++) {
				if (loaders[i] == loader) {
					index = i;
					break;
				}
			}
			if (index != -1) {
				loadingObjectCount[index]++;
			} else {
				loaders.Add(loader);
				loadingObjectCount.Add(1);
			}
		}
		
		/// <summary>
		/// An unknown loader is ignored. The count has no lower bound, so an unmatched call takes
		/// it below zero, and DoneLoading then reports false until enough adds bring it back to
		/// zero.
		/// </summary>
		public static void RemoveAsyncLoading(CutsceneObject loader) {
			int index = -1;
			for (int i = 0; i < loaders.Count; i++) {
				if (loaders[i] == loader) {
					index = i;
					break;
				}
			}
			if (index != -1) {
				loadingObjectCount[index]--;
			}
		}

		/// <summary>
		/// Counts the request before starting it, in the same way as AddAsyncLoading. The success
		/// and failure callbacks both subtract one again, so the loader reads as done only after
		/// every request has finished one way or the other. On failure a capsule primitive named
		/// "Error standin" takes the asset's place, so callback always receives a GameObject. Both
		/// paths tag the instance and add it to the owning player's cutscene disposables for
		/// cleanup.
		/// </summary>
		private static void LoadAsync(CutsceneObject loader, string path, System.Action<UnityEngine.Object> callback) {
			int index = -1;
			for (int i = 0; i < loaders.Count; i++) {
				if (loaders[i] == loader) {
					index = i;
					break;
				}
			}
			if (index != -1) {
				loadingObjectCount[index]++;
			} else {
				loaders.Add(loader);
				loadingObjectCount.Add(1);
			}
			// The loader comes back as cutObj, and each callback looks up its slot again by that
			// object before subtracting.
			AsyncAsset.Load(loader, path, delegate(UnityEngine.Object cutObj, UnityEngine.Object loaded) {
				CutsceneObject cutsceneObject = cutObj as CutsceneObject;
				GameObject instance = GameObject.Instantiate(loaded) as GameObject;
				instance.tag = "CinematicObject";
				instance.SetUpdateOffscreen(true);
				instance.SetLayerRecursively(LayerMask.NameToLayer("Default"), new int[]{LayerMask.NameToLayer("Ignore Raycast"), LayerMask.NameToLayer("ShadowKastor")});
				cutsceneObject.GetPlayer().cutscene.disposables.Add(instance);
				
				int innerIndex = -1;
				for (int i = 0; i < loaders.Count; i++) {
					if (loaders[i] == cutsceneObject) {
						innerIndex = i;
						break;
					}
				}
				if (innerIndex != -1) {
					loadingObjectCount[innerIndex]--;
				}
				callback(instance);
			}, delegate(UnityEngine.Object cutObj) {
				CutsceneObject cutsceneObject = cutObj as CutsceneObject;
				Debug.LogError("Failed to load CinematicObject: " + path);
				// Fallback object gets the same tag, offscreen-update and layer setup as a loaded
				// asset, so the cutscene can still drive it.
				GameObject instance = GameObject.CreatePrimitive(PrimitiveType.Capsule);
				instance.tag = "CinematicObject";
				instance.SetUpdateOffscreen(true);
				instance.SetLayerRecursively(LayerMask.NameToLayer("Default"), new int[]{LayerMask.NameToLayer("Ignore Raycast"), LayerMask.NameToLayer("ShadowKastor")});
				cutsceneObject.GetPlayer().cutscene.disposables.Add(instance);
				instance.name = "Error standin";
				
				int innerIndex = -1;
				for (int i = 0; i < loaders.Count; i++) {
					if (loaders[i] == cutsceneObject) {
						innerIndex = i;
						break;
					}
				}
				if (innerIndex != -1) {
					loadingObjectCount[innerIndex]--;
				}
				callback(instance);
			});
		}
		#endregion
		
		#region GameObjects
		static GameObject _gameCamera;
		/// <summary>
		/// Caches the game camera object. Because of Unity's null check, a destroyed camera is
		/// fetched again on the next access.
		/// </summary>
		public static GameObject gameCamera {
			get {
				if (_gameCamera == null) {
					_gameCamera = DorteVan.GameCamera.gameObject;
				}
				return _gameCamera; 
			}
		}
		
		static GameObject _heroGameObject;
		/// <summary>
		/// Instantiates the hero prefab from "Prefabs/Cinematics/Hero_NewVersion" on first access,
		/// and again after DestroyCinematicsObjects destroyed it. Setting AlwaysAnimate on the
		/// Animation components of the root and its children keeps the hero animating while off
		/// screen.
		/// </summary>
		public static GameObject heroGameObject {
			get {
				if (_heroGameObject == null) {
					_heroGameObject = GameObject.Instantiate(Resources.Load( CINEMATICS_FOLDER + HERO_PATH)) as GameObject;
					var anims = _heroGameObject.GetComponents<Animation>();
					if (anims != null) {
						for (int i = 0, endi = anims.Length; i < endi; i++) {
							anims[i].cullingType = AnimationCullingType.AlwaysAnimate;
						}
					}
					anims = _heroGameObject.GetComponentsInChildren<Animation>();
					if (anims != null) {
						for (int i = 0, endi = anims.Length; i < endi; i++) {
							anims[i].cullingType = AnimationCullingType.AlwaysAnimate;
						}
					}
					_heroGameObject.tag = "CinematicObject";
				}
				return _heroGameObject;
			}
		}
		
		static GameObject _nemesisGameObject;
		/// <summary>
		/// Same lazy pattern as heroGameObject, using the nemesis prefab.
		/// </summary>
		public static GameObject nemesisGameObject {
			get {
				if (_nemesisGameObject == null) {
					_nemesisGameObject = GameObject.Instantiate(Resources.Load(CINEMATICS_FOLDER + NEMESIS_PATH)) as GameObject;
					var anims = _nemesisGameObject.GetComponents<Animation>();
					if (anims != null) {
						for (int i = 0, endi = anims.Length; i < endi; i++) {
							anims[i].cullingType = AnimationCullingType.AlwaysAnimate;
						}
					}
					anims = _nemesisGameObject.GetComponentsInChildren<Animation>();
					if (anims != null) {
						for (int i = 0, endi = anims.Length; i < endi; i++) {
							anims[i].cullingType = AnimationCullingType.AlwaysAnimate;
						}
					}
					_nemesisGameObject.tag = "CinematicObject";
				}
				return _nemesisGameObject; 
			}
		}
		
		static GameObject _npcGameObject;
		/// <summary>
		/// Lazily creates the NPC object. Unlike the hero and nemesis, its Animation culling is
		/// left as the prefab sets it.
		/// </summary>
		public static GameObject npcGameObject {
			get {
				if (_npcGameObject == null) {
					_npcGameObject = GameObject.Instantiate(Resources.Load(CINEMATICS_FOLDER + NPC_PATH)) as GameObject;
					_npcGameObject.tag = "CinematicObject";
				}
				return _npcGameObject; 
			}
		}
		#endregion
		
		
		#region CameraFx
		/// <summary>
		/// Reference to the particle container.
		/// 1) It is set on load from a game side script.
		/// 2) When the editor starts
		/// 3) When runtime starts
		/// </summary>
		static CinematicParticleContainer _particleContainer;
		/// <summary>
		/// Plain holder. DestroyCinematicsObjects clears the container once no active cutscene is
		/// left.
		/// </summary>
		public static CinematicParticleContainer ParticleContainer {
			set {
				_particleContainer = value;
			}
			get {
				return _particleContainer;
			}
		}
		
		public static FrameBufferWrite PostFx {
			get {
				return DorteVan.GameCamera.instance.PostFx;
			}
		}
		
	
		#endregion
		
		public static void Log (string log) {
			Debug.Log(log);
		}
		
		public static void LogWarning (string log) {
			Debug.LogWarning(log);
		}
		public static void LogError (string log) {
			Debug.LogError(log);
		}
	
		public static bool IsPaused () {
			return TimeHandler.GetInstance().isPause;
		}
		
		public static void PlaySound (string soundName) {
			// Only in play mode, so editor previews of a cutscene play no sound.
			if (Application.isPlaying) {
				Singleton<SoundManager>.GetInstance.PlaySoundEvent(soundName, true, false, null);
			}
		}
		
		public static void TriggerGlobal (string triggerName, string triggerValue = "") {
			DorteVan.TriggerGlobals.ExecuteTrigger(triggerName);
		}
		
		//--------------------------------------------------------------
		
		/// <summary>
		/// Method is called on cutscene load.
		/// Gamewrapper searches the correct game objects.
		/// 
		/// This function translates a game/editor name to the correct gameobject: Hero, camera, Nemesis and Npc are created here,
		/// any other name is taken from the cinematic prefab list.
		/// </summary>
		/// <param name="name">The name of the object.</param>
		public static GameObject FindGameReference(Cutscene loadingCutscene, CutsceneObject loader, int objIndex, string name, bool isStatic = false, System.Action<int, UnityEngine.Object> asyncCallback = null) {
			// Static references must already exist in the scene: GameObject.Find returns the
			// active object with that name or null, and nothing is created.
			if (isStatic) {
				return GameObject.Find(name);
			} else {
				// Reserved names, and their aliases, map to the shared lazily created characters
				// or to the game camera. Every other non-empty name goes to CinematicPrefabList.
				switch (name) {
				case "Hero":
					return heroGameObject;
				case "CinematicCamera":
				case "GameCamera":
					return DorteVan.GameCamera.gameObject;
				case "Xariel":
				case "Nemesis":
					return nemesisGameObject;
				case "NPC":
				case "Npc":
					return npcGameObject;
				default:
					if (name == string.Empty) {
						return null;
					}
					// Async path: returns null right away and delivers the object later through
					// asyncCallback. objIndex is passed back so the caller can put the result in
					// the right slot. The delegate applies the tag, activation, layers, disposable
					// registration and AlwaysAnimate culling that the synchronous path applies
					// below.
					if (asyncCallback != null && prepareAsync && CutsceneObject.useAsyncLoading) {
						CinematicPrefabList.GetPrefab(loader, name, delegate(UnityEngine.Object innerLoader, UnityEngine.Object value) {
							GameObject asyncLoadedObject = value as GameObject;
							
							asyncLoadedObject.tag = "CinematicObject";
							asyncLoadedObject.SetActive(true);
							if (asyncLoadedObject != null) {
								asyncLoadedObject.SetUpdateOffscreen(true);
							}
							asyncLoadedObject.SetLayerRecursively(LayerMask.NameToLayer("Default"), new int[]{LayerMask.NameToLayer("Ignore Raycast"), LayerMask.NameToLayer("ShadowKastor")});
							
							CutsceneObject cutsceneObject = innerLoader as CutsceneObject;
							cutsceneObject.GetPlayer().cutscene.disposables.Add(asyncLoadedObject);
							Animation[] anims = asyncLoadedObject.GetComponents<Animation>();
							if (anims != null) {
								for (int i = 0, endi = anims.Length; i < endi; i++) {
									anims[i].cullingType = AnimationCullingType.AlwaysAnimate;
								}
							}
							anims = asyncLoadedObject.GetComponentsInChildren<Animation>();
							if (anims != null) {
								for (int i = 0, endi = anims.Length; i < endi; i++) {
									anims[i].cullingType = AnimationCullingType.AlwaysAnimate;
								}
							}
							asyncCallback(objIndex, value);
						});
						return null;
					}
					// Synchronous path: with a null callback, GetPrefab returns the instance
					// directly, or null.
					GameObject instance = CinematicPrefabList.GetPrefab(loader, name, null);
					if (instance != null) {
						if (loader != null) {
							// Registering the instance in the player's disposables ties its
							// lifetime to the cutscene. Without a loader the instance is not
							// tracked, and in play mode an error is logged.
							loader.GetPlayer().cutscene.disposables.Add(instance);
						} else if (Application.isPlaying && name != "Hero") {
							Debug.LogError("player has not been created for current cutscene. " + loadingCutscene.name);
						}
						Animation[] anims = instance.GetComponents<Animation>();
						
						if (anims != null) {
							for (int i = 0, endi = anims.Length; i < endi; i++) {
								anims[i].cullingType = AnimationCullingType.AlwaysAnimate;
							}
						}
						
						anims = instance.GetComponentsInChildren<Animation>();
						
						if (anims != null) {
							for (int i = 0, endi = anims.Length; i < endi; i++) {
								anims[i].cullingType = AnimationCullingType.AlwaysAnimate;
							}
						}
					}
					
					return instance;
				}
			}
		}
		
		public static void ShakeVertical () {
			// Judging by the x, y, z, time order that Shake passes to ShakeCamera, this shakes
			// only on the second axis.
			DorteVan.GameCamera.ShakeCamera(0, SHAKE_AMPLITUDE, 0, SHAKE_DURATION);
		}
		
		public static void ShakeHorizontal () {
			// Shakes on the first and third axes with the same amplitude.
			DorteVan.GameCamera.ShakeCamera(SHAKE_AMPLITUDE, 0, SHAKE_AMPLITUDE, SHAKE_DURATION);
		}
		
		public static void Shake (string args) {
			// Expects exactly four comma-separated values "x,y,z,time", for example
			// "0.5,0,0.5,0.2". Any other count does nothing. A field that fails to parse becomes
			// 0, because TryParse sets its out value to 0 on failure.
			string[] split = args.Split(',');
			if (split.Length == 4) {
				float amplitudeX;
				float.TryParse(split[0], out amplitudeX);
				
				float amplitudeY;
				float.TryParse(split[1], out amplitudeY);
				
				float amplitudeZ;
				float.TryParse(split[2], out amplitudeZ);
				
				float shakeTime;
				float.TryParse(split[3], out shakeTime);
				DorteVan.GameCamera.ShakeCamera(amplitudeX, amplitudeY, amplitudeZ, shakeTime);
			}
		}
		
		[Serializable()]
		public class StateParams {
			public float fov;
			public Color ambientColor;
			public float fogStart;
			public float fogEnd;
			
			public float dofDistance;
			public float dofPower;
			
			public Vector4 bloomLevels;
			public Color bloomColor;
			
			public void SaveState () {
				fov = (DorteVan.GameCamera.camera.fieldOfView);
			
				fogStart = RenderSettingsGameProxy.fogStartDistance;
				fogEnd = RenderSettingsGameProxy.fogEndDistance;
				
				
				if (DorteVan.GameCamera.instance.PostFx != null) {
					dofDistance = DorteVan.GameCamera.instance.PostFx.dofDistance;
					dofPower = DorteVan.GameCamera.instance.PostFx.dofPower;
					
					bloomLevels = DorteVan.GameCamera.instance.PostFx.bloomLevels;
					bloomColor = DorteVan.GameCamera.instance.PostFx.bloomColor;
				}
				
			}

			public void RestoreState (bool resetCamera) {
				if (resetCamera) {
					DorteVan.GameCamera.camera.fieldOfView = 60;
				}
				
				RenderSettingsGameProxy.fogStartDistance = fogStart;
				RenderSettingsGameProxy.fogEndDistance = fogEnd;
			}
		}
		/// <summary>
		/// One shared snapshot, so a second SaveStateParams overwrites the first instead of
		/// stacking.
		/// </summary>
		private static StateParams _state = new StateParams();
		
		public static void SaveStateParams () {
			_state.SaveState();
		}

		public static void RestoreStateParams (bool resetCamera = true) {
			_state.RestoreState(resetCamera);
		}
		
		//-------------------------------------------------------------------
		// Object management
		
		public static GameObject PlayEffect(string fxName, Vector3 position, Quaternion rotation) {
			// Returns null outside play mode. The rotation is applied after spawning because
			// EffectManager.PlayEffect is given only a position.
			if (Application.isPlaying) {
				GameObject effect = Singleton<EffectManager>.GetInstance.PlayEffect(fxName, position, true);
				if (effect != null) {
					effect.transform.rotation = rotation;
				}
				return effect;
			}
			return null;
		}

		public static void DestroyCinematicsObjects(CutsceneObject ownerOfObjects) {
			// Example: cutscenes A and B both use the hero. When A ends, B's sceneData still
			// references _heroGameObject, so the hero is moved to y = -10000 and kept. When B
			// later ends, nothing references it, so it is destroyed, and the next heroGameObject
			// access creates a new one.
			activeCutscenes.Remove(ownerOfObjects);
			bool protectHero = false;
			bool protectNemesis = false;
			bool protectNpc = false;
			
			// Drops null or destroyed entries while scanning; --i revisits the index that the
			// removal shifted down.
			for (int i = 0; i < activeCutscenes.Count; i++) {
				if (activeCutscenes[i] == null) {
					activeCutscenes.RemoveAt(i);
					--i;
					continue;
				}
				for (int j = 0; j < activeCutscenes[i].GetPlayer().cutscene.sceneData.gameObjects.Count; j++) {
					// The null test stops empty sceneData values from protecting a character that
					// was never created.
					protectHero |= activeCutscenes[i].GetPlayer().cutscene.sceneData.gameObjects[j].value == _heroGameObject && _heroGameObject != null;
					protectNemesis |= activeCutscenes[i].GetPlayer().cutscene.sceneData.gameObjects[j].value == _nemesisGameObject && _nemesisGameObject != null;
					protectNpc |= activeCutscenes[i].GetPlayer().cutscene.sceneData.gameObjects[j].value == _npcGameObject && _npcGameObject != null;
				}
			}
			// Particles are cleared only once the last active cutscene is gone, since others may
			// still be using them.
			if (activeCutscenes.Count == 0 && _particleContainer != null) {
				_particleContainer.Clear();
			}
			if (protectHero) {
				_heroGameObject.transform.position = new Vector3(0, -10000, 0);
			} else {
				if (_heroGameObject != null) {
					GameObjectDestroy(_heroGameObject);
				}
			}
			
			if (protectNemesis) {
				_nemesisGameObject.transform.position = new Vector3(0, -10000, 0);
			} else {
				if (_nemesisGameObject != null) {
					GameObjectDestroy(_nemesisGameObject);
				}
			}
			
			if (protectNpc) {
				_npcGameObject.transform.position = new Vector3(0, -10000, 0);
			} else {
				if (_npcGameObject != null) {
					GameObjectDestroy(_npcGameObject);
				}
			}

			// Runs after the destroys above so the released assets can be unloaded.
			DorteVan.RZExtensions.UnloadUnusedAssetsOnLowEnd();
		}
		
		/// <summary>
		/// Hands poses from the end of a cinematic back to the in-game objects. The hero is placed
		/// by its feet and the movement forward target is updated. The NPC is matched whenever its
		/// cinematic object exists, and the nemesis only when placeXariel is set and an in-game
		/// nemesis exists. For the camera, placeCameraBehindHero resets MouseOrbit; otherwise the
		/// cached camera transform is copied across, or, for CutsceneType.Cut with no cached
		/// camera, MouseOrbit is overridden with its own current pose and the override is then
		/// removed.
		/// </summary>
		public static void DoIngameGameObjectTransforming (bool placeCameraBehindHero, bool placeHeroWhenDone, bool placeXariel, CutsceneType type) {
			if (placeHeroWhenDone && _heroGameObject != null) {
				MatchTransformFromFeet(_heroGameObject, Seltalio.data.Hero.ingameModel);
				LiMov2.GetInstance().SetForwardTarget(Seltalio.data.Hero.ingameModel.transform.forward);
			} 
			if (_npcGameObject != null) {
				MatchTransform (_npcGameObject, Seltalio.data.NPCData.GetNpc());
			}
			if (placeXariel && _nemesisGameObject != null && Seltalio.data.NemesisData.NemesisExists()) {
				MatchTransform(_nemesisGameObject, Seltalio.data.NemesisData.GetNemesis(true));
			}
			
			if (placeCameraBehindHero) {
				MouseOrbit mouseOrbit = DorteVan.GameCamera.gameObject.GetComponent<MouseOrbit>();
				if (mouseOrbit != null) {
					mouseOrbit.InstantCameraReset ();
					mouseOrbit.InstantCameraPositionReset ();
				}
			} else {
				if (_gameCamera != null) {
					MatchTransform (_gameCamera, DorteVan.GameCamera.gameObject);
				} else if (type == CutsceneType.Cut) {
					MouseOrbit.GetInstance().OverrideCameraPosAndRot(MouseOrbit.GetInstance().transform.position, MouseOrbit.GetInstance().transform.rotation.eulerAngles, true);
					MouseOrbit.GetInstance().RemoveCameraOverride();
				}
			}
		}
		
		private static void MatchTransform (GameObject src, GameObject dst) {
			// Copies world position and rotation from src to dst; scale is left alone.
			dst.transform.position = src.transform.position;
			dst.transform.rotation = src.transform.rotation;
		}
		private static void MatchTransformFromFeet (GameObject src, GameObject dst) {
			// Moves dst so that its feet reference point lands on src's ankle reference point.
			// Both points use the same formula, right + (right - left) / 2. Example: src ankles at
			// right (1,0,0), left (-1,0,0) give newPos (2,0,0). dst at (5,0,0) with feet at
			// (5.5,0,0) and (4.5,0,0) gives a point at (6,0,0) and offset (1,0,0), so dst ends at
			// (1,0,0). If the ankles are missing, newPos stays at dst's position; if the feet are
			// missing, the offset is zero.
			GameObject rightAnkle = src.GetChildGameObjectWithName("Angel_rt_ankleWeight_jnt", true);
			GameObject leftAnkle = src.GetChildGameObjectWithName("Angel_lf_ankleWeight_jnt", true);
			GameObject rightFoot = Seltalio.data.Hero.boneList.GetBone(dst, "RightFoot");
			GameObject leftFoot = Seltalio.data.Hero.boneList.GetBone(dst, "LeftFoot");
			
			Vector3 newPos = dst.transform.position;
			Vector3 posOffset = Vector3.zero;
			
			if (rightAnkle != null && leftAnkle != null) {
				newPos = rightAnkle.transform.position + (rightAnkle.transform.position - leftAnkle.transform.position) / 2f;
			} 
			if (rightFoot != null && leftFoot != null) {
				posOffset = rightFoot.transform.position + (rightFoot.transform.position - leftFoot.transform.position) / 2f;
				posOffset -= dst.transform.position;
			}
			dst.transform.position = newPos - posOffset;
			dst.transform.rotation = src.transform.rotation;
		}
		
		private static void GameObjectDestroy (GameObject go) {
			// An object named "GameCamera" is never destroyed through this helper.
			if(go.name == "GameCamera") {
				return;
			}
			// Destroy is deferred and works only in play mode, so edit mode needs
			// DestroyImmediate.
			if (Application.isPlaying) {
				GameObject.Destroy(go);
			} else {
				GameObject.DestroyImmediate(go);
			}
		}
		
		public static void SetHeroSwordInHand(bool inHand) {
			// Goes through FindGameReference, so calling this creates the hero if it does not
			// exist yet.
			GameObject hero = FindGameReference(null, null, 0, "Hero");
			if (hero != null) {
				HeroGearCinematicController gearController = hero.GetComponent<HeroGearCinematicController>();
				if (gearController != null) {
					gearController.SetSwordPositionHand(inHand);
				}
			}
		}
		
		public static void PlayAnimation (GameObject gameObject, string animationName, float animationTime, bool setAsLooping = false) {
			if (gameObject == null) { return; }
			// Uses the Animation component on the object itself, or else the first one found among
			// its children.
			Animation anim = gameObject.GetComponent<Animation>();
			
			if (anim == null) {
				anim = gameObject.GetComponentInChildren<Animation>();
			}
			if (anim != null) {
				// Negative times are clamped to 0. Stop rewinds the state before Play, so the time
				// is applied again after Play. A missing clip logs a warning with the object as
				// context.
				AnimationState state = anim[animationName];
				if (state != null) {
					state.time = Mathf.Max(animationTime, 0);
					state.speed = 1;
					anim.Stop(animationName);
					anim.Play(animationName);
					
					state.time = Mathf.Max(animationTime, 0);
					if (setAsLooping) {
						anim[animationName].wrapMode = WrapMode.Loop;
					}
				} else {
					Debug.LogWarning("Warning, animation missing in gameobject: " + gameObject.name + ", anim name:" + animationName, gameObject);
				}
			}
		}
		
		public static void CrossFadeAnimation (GameObject gameObject, string animationName, string previusAnimation, float animationTime, float crossFadeTime, bool setAsLooping = false) {
			if (gameObject == null) { return; }
			// A negative crossFadeTime falls back to PlayAnimation, jumping straight to
			// animationTime. A missing state is ignored without a warning.
			Animation anim = gameObject.GetComponent<Animation>();
			if (anim == null) {
				anim = gameObject.GetComponentInChildren<Animation>();
			}
			if (anim != null) {
				anim.Stop(animationName);
				AnimationState state = anim[animationName];
				if (state != null) {
					state.time = Mathf.Max(animationTime, 0);
					state.speed = 1;					
					if (crossFadeTime < 0) {
						PlayAnimation (gameObject, animationName, animationTime);
					} else {
						anim.CrossFade(animationName, crossFadeTime);
					}
				}
			}
		}
		
		/// <summary>
		/// Executed from the cinematic editor directly, also used for scrubbing in positions.
		/// </summary>
		public static void PlayAnimationEditMode (GameObject gameObject, string animationName, float animationTime, string animationName2 = "", float animationTime2 = -1, float blendMu = 0, bool loopAnimation = false, bool loopAnimation2 = false) {
			// Poses the object directly with SampleAnimation, so scrubbing shows the right frame
			// even when the Animation component is not being updated.
			if (gameObject == null) { return; }
			Animation anim = gameObject.GetComponent<Animation>();
			
			if (anim == null) {
				anim = gameObject.GetComponentInChildren<Animation>();
			}

			if (anim != null && anim.GetClip(animationName) != null) {
				// animationTime2 below zero, -1 by default, selects single-clip mode.
				if(animationTime2 < 0) {
					anim.Play( animationName );
					AnimationState state = anim[animationName];
					if(state.wrapMode == WrapMode.Loop || loopAnimation) {
						// Looping clips wrap the time into one cycle: with length 2, a time of 5.5
						// becomes 1.5.
						while(animationTime > state.length) { animationTime -= state.length; }
					}
					state.time = animationTime;
					state.speed = 1;
					state.clip.SampleAnimation(anim.gameObject, animationTime); //< we cannot do state.clip.wrapMode = WrapMode.Loop, because it's not actually loading the animation object stuff in the game...
				} else {
					// Two-clip mode: the second clip gets weight 1 - blendMu and the first clip
					// blendMu. With blendMu 0.25, the first clip contributes 0.25 and the second
					// 0.75; 0 shows only the second.
					anim.Play( animationName2 );
					AnimationState state2 = anim[animationName2];
					if(state2.wrapMode == WrapMode.Loop || loopAnimation2) {
						while(animationTime2 > state2.length) { animationTime2 -= state2.length; }
					}
					state2.time = animationTime2;
					state2.speed = 1;
					
					state2.blendMode = AnimationBlendMode.Blend;
					state2.weight = 1-blendMu;
					state2.clip.SampleAnimation(gameObject, animationTime2);
					
					anim.CrossFade(animationName);					
					
					
					
					state2 = anim[animationName];
					if(state2.wrapMode == WrapMode.Loop || loopAnimation) {
						while(animationTime > state2.length) { animationTime -= state2.length; }
					}
					state2.time = animationTime;
					state2.blendMode = AnimationBlendMode.Blend;
					state2.weight = blendMu;
					state2.clip.SampleAnimation(gameObject, animationTime);
					
					// Evaluates the enabled states at their set times and weights, so the blended
					// pose is written to the object.
					anim.Sample();
				}
			}
		}
		
		/// <summary>
		/// Used for scrubbing...
		/// </summary>
		/// <param name="gameObject"></param>
		public static void StopAllAnimations (GameObject gameObject) {
			// Setting every state's speed to 0 freezes the pose without stopping the states, so
			// scrubbing code can keep setting times directly.
			if (gameObject == null) { return; }
			Animation anim = gameObject.GetComponent<Animation>();
			
			if (anim == null) {
				anim = gameObject.GetComponentInChildren<Animation>();
			}
			
			if (anim != null) {
				foreach ( AnimationState state in anim ) {
					state.speed = 0;
				}
			}
		}
		
		public static void StopAllAnimations(Animation anims) {
			// Same freeze for a caller that already holds the Animation component.
			if (anims == null) { return; }
			
			if (anims != null) {
				foreach ( AnimationState state in anims ) {
					state.speed = 0;
				}
			}
		}
	}
}
