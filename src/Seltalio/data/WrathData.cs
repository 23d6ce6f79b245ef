/*
 * Holds tunable wrath settings as serialized fields on a Unity asset. A static accessor loads the
 * single shared instance from Resources the first time it is used.
 */
using Seltalio.UI;

namespace Seltalio.data
{
	public class WrathData : UnityEngine.ScriptableObject, ISavable {
		
		[UnityEngine.SerializeField]
		public int maxWrathPoints = 100;
	
		[UnityEngine.SerializeField]
		public int[] wrathForConsecutiveSwipe = new int[] {1,5,5,10};
	
		[UnityEngine.SerializeField]
		public int wrathForPartialParry = 1;
		
		[UnityEngine.SerializeField]
		public int wrathForPerfectParry = 5;
		
		[UnityEngine.SerializeField]
		public float wrathDuration = 1.7f;
		
		[UnityEngine.SerializeField]
		public int wrathForFirstHit = 5;
		
		[UnityEngine.SerializeField]
		public float timeOutForConsecutiveSwipes = 3f;
		
		[UnityEngine.SerializeField]
		public bool prechargeWrath = false;
		
		[UnityEngine.SerializeField]
		public float wrathTransition = 2f;
		
		[UnityEngine.SerializeField]
		public int wrathForPlayerSmallHit = 1;
		
		[UnityEngine.SerializeField]
		public int wrathForPlayerBigHit = 5;
		
		[UnityEngine.SerializeField]
		public float wrathCooldown = 2f;
		
		private static WrathData _dataSource;
		
		/// <summary>
		/// Loads through Resource.GetResourcePath on first access and caches the result. If the
		/// load returns null, or the cached asset has been destroyed (Unity's == null treats that
		/// as null), the next access loads again.
		/// </summary>
		public static WrathData dataSource {
		
			get {
				
				if (_dataSource == null) {
					
					_dataSource = UnityEngine.Resources.Load<WrathData>(Resource.GetResourcePath("WrathData", Resource.Type.Data));
					
				}
				
				return _dataSource;
				
			}
			
		}
		
		public void Save()
		{

		}
	}
}
