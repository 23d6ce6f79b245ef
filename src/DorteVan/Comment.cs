/*
 * Component that only stores a text note on a game object.
 */
using UnityEngine;

namespace DorteVan
{
	namespace Utility
	{
		public class Comment : MonoBehaviour
		{
            public string text = string.Empty;
		}
	}
}
