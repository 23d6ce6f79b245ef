/*
 * Single shared helper for enemy encounters, created on the first GetInstance call. It resets
 * player, effect and input state when combat ends, and removes a dissolve component from a
 * monster's Demon child. It also maps 0–1 progress through easing curves.
 */
using UnityEngine;

namespace DorteVan
{
    namespace Utility
    {
        public class CommonEnemyFunctions
        {
            public enum EaseType
            {
                None,
                In,
                Out,
                InOut
            }

            // singleton pattern http://wiki.unity3d.com/index.php/Singleton
            private static CommonEnemyFunctions instance;

            /// <summary>
            /// The private constructor forces all access through GetInstance.
            /// </summary>
            private CommonEnemyFunctions() { }

            public static CommonEnemyFunctions GetInstance()
            {
                // Checking and creating under a lock on the type means concurrent first calls
                // still produce one instance.
                lock (typeof(CommonEnemyFunctions))
                {
                    if (instance == null) {
                        instance = new CommonEnemyFunctions();
                    }

                    return instance;
                }
            }

            public void AddDisolveToMonster(GameObject aEnemy)
            {
            }

            public void CombatEndedShowLootScreen()
            {
                Singleton<EffectManager>.GetInstance.AngelRage(false);

                if (!PlayerStatus.GetInstance().IsInFinishingMode)
                {
                    Singleton<EffectManager>.GetInstance.AngelRage(false);
                }

                PlayerStatus.GetInstance().CurrentSpeed = 0f;

                PlayerStatus.GetInstance().SetStatus(StatusEnum.Idle);
                this.PlacePlayerOnGround();

                Singleton<EffectManager>.GetInstance.noSwipeParticles = false;
                // The finishing-mode flag is cleared only after the check above has read it.
                PlayerStatus.GetInstance().IsInFinishingMode = false;
                Seltalio.data.Hero.SetExplorationHero();
                // Restores the swipe threshold from the input manager's stored original value.
                Singleton<InputManager>.GetInstance.ProcentToCountAsSwipe = Singleton<InputManager>.GetInstance.OriginalProcentToCountAsSwipeOriginal;
            }



            public void PlacePlayerOnGround()
            {
            }

            public void RestoreMonster(GameObject aEnemy)
            {
                // Destroy is deferred to the end of the frame; a missing Demon child makes the
                // gameObject access throw.
                Object.Destroy(aEnemy.transform.FindChild("Demon").gameObject.GetComponent<DisolvingScript>());
            }

            /// <summary>
            /// Maps t in 0–1 to an eased value. None returns t unchanged, even outside 0–1. In is 1
            /// − cos(t·π/2), so 0.5 gives about 0.293; Out is sin(t·π/2), so 0.5 gives about 0.707.
            /// InOut and any other value use SmoothStep, giving 0.5 at 0.5. Lerp(0, 1, x) clamps x
            /// to 0–1 and returns it.
            /// </summary>
            public float Ease(float t, EaseType easeType)
            {
                if (easeType == EaseType.None)
                {
                    return t;
                }
                else if (easeType == EaseType.In)
                {
                    return Mathf.Lerp(0, 1, 1- Mathf.Cos(t*Mathf.PI*.5f));
                }
                else if (easeType == EaseType.Out)
                {
                    return Mathf.Lerp(0, 1, Mathf.Sin(t*Mathf.PI*.5f));
                }
                else
                {
                    return Mathf.SmoothStep(0, 1, t);
                }
            }
        }
    }
}
