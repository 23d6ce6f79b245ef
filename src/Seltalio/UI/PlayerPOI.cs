/*
 * Map marker for the player, with an arrow on the main object that turns and fades, and a sticky
 * model with its own alpha and rotation. The PlayerPOIHelper and StickyPoiHelper components are
 * looked up on first use and cached in the two fields.
 */
using UnityEngine;

namespace Seltalio.UI
{
    public class PlayerPOI : MapPOI
    {
        private StickyPoiHelper _stickyHelper;
        private PlayerPOIHelper _playerHelper;

        public PlayerPOI(GameObject poiPrefab, Vector2 coord, GameObject poiParent, GameObject poiStickyPrefab, GameObject poiStickyParent) : base(
            poiPrefab, coord, poiParent, poiStickyPrefab, poiStickyParent)
        {
        }

        public override void SetRotation(Vector3 rotation, float animStickyFraction = 0f)
        {
            if(_playerHelper == null){
                _playerHelper = this._gameObject.GetComponent<PlayerPOIHelper>();
            }

            _playerHelper.arrow.transform.localRotation = Quaternion.Euler(rotation);
            // Setting a rotation always makes the arrow fully visible again.
            ShowArrow(true);
        }

        public void ShowArrow(bool show)
        {
            if (_playerHelper == null)
            {
                _playerHelper = this._gameObject.GetComponent<PlayerPOIHelper>();
            }

            // Visibility is all or nothing, with alpha either 1 or 0.
            _playerHelper.arrow.alpha = show ? 1 : 0;
        }

        public override void SetAlphaPOISticky(bool alpha)
        {
            if (_stickyHelper == null)
                _stickyHelper = _modelSticky.GetComponent<StickyPoiHelper>();
            // This differs from SetAlphaPOIStickyImmediate only in passing false as the second
            // argument.
            _stickyHelper.SetAlpha(alpha, false);
        }

        public void SetAlphaPOIStickyImmediate(bool alpha)
        {
            if (_stickyHelper == null)
                _stickyHelper = _modelSticky.GetComponent<StickyPoiHelper>();
            _stickyHelper.SetAlpha(alpha, true);
        }

        public override void SetStickyRotation(Vector3 rotation, float animStickyFraction)
        {
            if (_stickyHelper == null)
                _stickyHelper = _modelSticky.GetComponent<StickyPoiHelper>();
            // Lerping by animStickyFraction moves part of the way each call. At 0.25 each call
            // closes a quarter of the remaining angle, 1 snaps and 0 holds still.
            modelSticky.transform.localRotation = Quaternion.Lerp(modelSticky.transform.localRotation, Quaternion.Euler(rotation), animStickyFraction);
        }
    }
}
