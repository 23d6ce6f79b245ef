/*
 * Each late frame, copies the hero sword model's position and rotation onto this object. It skips
 * the quality test scene and any frame where the sword or its model is missing.
 */
using JetBrains.Annotations;
using Seltalio.data;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwordShadowFollow : MonoBehaviour
{
   private Scene _qualityScene;


   [UsedImplicitly]
   private void LateUpdate()
   {
      // The scene lookup is repeated until it returns a valid scene handle.
      if (!_qualityScene.IsValid())
      {
         _qualityScene = SceneManager.GetSceneByName("QualityTestScene");
      }

      if (SceneManager.GetActiveScene() == _qualityScene)
      {
         return;
      }

      if (Hero.sword == null)
      {
         return;
      }

      if (Hero.sword.ingameModel == null)
      {
         return;
      }

      var swordTransform = Hero.sword.ingameModel.transform;

      transform.position = swordTransform.position;
      transform.rotation = swordTransform.rotation;
   }
}
