/*
 * Map marker for an enemy tribe: once the base constructor has created the marker object, its
 * TribePOIController is looked up and given the tribe, so the resource must carry that component.
 */
using UnityEngine;

namespace Seltalio.UI
{
    public class TribePOI : MapPOI
    {
        #region Public Constructors

        public TribePOI(string resource, Vector2 coord, GameObject poiParent, data.EnemyData.Tribe enemyTribe)
            : base(resource, coord, poiParent)
        {
            if (_controller == null) {
                _controller = gameObject.GetComponent<TribePOIController>();
            }

            _controller.Setup(enemyTribe);
        }
 
        #endregion Public Constructors   
     
        #region Private Fields

        private TribePOIController _controller;

        #endregion Private Fields
    }
}
