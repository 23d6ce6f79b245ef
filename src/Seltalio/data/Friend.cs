/*
 * Immutable record of a friend, holding a name, a player id and a 2D map position. All three are
 * set once through the constructor and exposed only through getter properties.
 */
using Seltalio.UI;
using UnityEngine;

namespace Seltalio.data
{
public class Friend
    {
        private int _playerId;
        private string _name = string.Empty;
        private Vector2 _mapPosition = Vector2.zero;

        public Friend(string name,int playerId, Vector2 mapPosition)
        {
            _name = name;
            _playerId = playerId;
            _mapPosition = mapPosition;
        }

        public string Name {
            get { return _name; }
        }

        public int PlayerId {
            get { return _playerId; }
        }

        public Vector2 MapPosition {
            get { return _mapPosition; }
        }
    }
}
