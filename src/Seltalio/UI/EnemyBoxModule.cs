/*
 * Shows the current enemy's health as a slider, a damage underlay and a "current / max" label. A
 * life change from CombatManager only refreshes the label and raises a flag. Update then slides
 * the main bar down to the new life fraction. When the bar reaches it, Update fades the underlay
 * sprite out, snaps the underlay to the same value, makes the sprite visible again and clears the
 * flag. Show triggers the same refresh, and Init must run first so the underlay sprite is cached.
 */
using DG.Tweening;
using Seltalio.Common.Extensions;
using Seltalio.data;

using UnityEngine;

namespace Seltalio.UI
{
    public class EnemyBoxModule : UIModule
    {
        const float SPEED_OF_DAMAGE_FADE_HEALTH = 0.5f;
        private const float SPEED_OF_SLIDER_CHANGE = 0.8f;

        [SerializeField]
        private UISlider healthBar;

        [SerializeField]
        private GameObject pauseButton;

        [SerializeField]
        private UISlider healthBarUnderlay;

        [SerializeField]
        private UILabel _lifeCountLabel;

        /// <summary>
        /// Set by RefreshLifeBar and cleared by Update once the underlay has caught up; while
        /// false, Update does nothing.
        /// </summary>
        bool _makeHealthDamageChangeEffect;

        float _targetHealth;

        UISprite _enemyLifeUnderlaySprite;

        protected override void AttachListeners()
        {
            CombatManager.onEnemyLifeChanged += RefreshLifeBar;
            UIEventListener.Get(pauseButton).onClick += ClickEvent;
        }

        public override void Init(object preparePayload = null)
        {
            base.Init(null);
            _enemyLifeUnderlaySprite =
                healthBarUnderlay.foregroundWidget.GetComponent<UISprite>();
        }

        public override void Show(object preparePayload = null)
        {
            base.Show(preparePayload);
            // RefreshLifeBar ignores its delta, so 0 only fills the parameter.
            RefreshLifeBar(0);
        }

        private void Update()
        {
            if (!_makeHealthDamageChangeEffect || !healthBarUnderlay) {
                return;
            }

            // The target is recomputed every frame from CombatManager. For example, 30 of 120 life
            // gives 0.25.
            _targetHealth =
                (float)CombatManager.currentEnemyLife / CombatManager.currentEnemy.maxLife;

            // At 0.8 per second, the bar falls from 1.0 to 0.25 in about 0.94 s. If life went up,
            // the value is already below the target, so the next check snaps it up in one frame.
            healthBar.value -= SPEED_OF_SLIDER_CHANGE * Time.deltaTime;

            if (healthBar.value <= _targetHealth) {
                healthBar.value = _targetHealth;
            }

            // Overkill can make life negative, so the target is floored at 0 before it is copied
            // to the underlay below.
            if (_targetHealth < 0) {
                _targetHealth = 0;
            }

            if (!(healthBar.value <= _targetHealth)) {
                return;
            }
            // The underlay fades only after the main bar has arrived, taking
            // SPEED_OF_DAMAGE_FADE_HEALTH (0.5 s) to go from alpha 1 to 0.
            _enemyLifeUnderlaySprite.alpha -= Time.deltaTime / SPEED_OF_DAMAGE_FADE_HEALTH;

            if (!(_enemyLifeUnderlaySprite.alpha <= 0)) 
                return;
            // The underlay is moved only while it is invisible, then shown again at full alpha, so
            // the jump is never seen.
            healthBarUnderlay.value = _targetHealth;

            _enemyLifeUnderlaySprite.alpha = 1;

            _makeHealthDamageChangeEffect = false;
        }

        private void RefreshLifeBar(float delta)
        {
            _makeHealthDamageChangeEffect = true;

            UpdateLifeCountLabel();
        }

        private void ClickEvent(GameObject sender)
        {
            UIController.instance.CreatePopup<CombatPopup>();
        }

        private void UpdateLifeCountLabel()
        {
            var currentEnemyLife = (float)CombatManager.currentEnemyLife;
            // The clamp keeps the label from showing a negative value after overkill.
            currentEnemyLife = Mathf.Clamp(currentEnemyLife, 0, float.MaxValue);

            _lifeCountLabel.text = string.Format(
                "{0} / {1}", currentEnemyLife, CombatManager.currentEnemy.maxLife);
        }
    }
}
