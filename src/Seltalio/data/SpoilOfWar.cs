/*
 * Immutable record pairing a name with a 2D map position, both set by the constructor and read
 * through getter-only properties.
 */
using Seltalio.Controllers;

namespace Seltalio.data
{
    public class SpoilOfWar
    {
        private UnityEngine.Vector2 _mapPosition = UnityEngine.Vector2.zero;
        private string _name = string.Empty;
        
        /// <summary>
        /// The map position comes first here, the reverse of Friend's constructor order.
        /// </summary>
        public SpoilOfWar(UnityEngine.Vector2 mapPosition, string name)
        {
            _mapPosition = mapPosition;
            _name = name;
        }

        public UnityEngine.Vector2 MapPosition {
            get { return _mapPosition; }
        }

        public string Name {
            get { return _name; }
        }
    }
}
