
#if !NETFX_CORE
using Seltalio.data.strings;
#endif

using UnityEngine;

namespace Seltalio.UI
{
    public static class CameraPositionChanger
    {
		static bool _isRunningRepositionSticky = false;
		static bool _isFocusingOnObject = false;
		static GameObject _gameObjectStickedTo;
		static float _cameraMinX;
		static float _cameraMaxX;
		static float _cameraMinZ;
		static float _cameraMaxZ;

		public static Vector3 CheckStickyPositionOrFocus(Camera cameraBeingUsed, float cameraMinX, float cameraMaxX, float cameraMinZ, float cameraMaxZ, bool focusCenter, float offsetX, float offsetZ, Transform objWhichNeedToBeOnScreen, Transform leftSideObstacle, Transform rightSideObstacle)
        {
			Bounds visibleBounds = NGUIMath.CalculateAbsoluteWidgetBounds(objWhichNeedToBeOnScreen);
			Bounds leftBounds = NGUIMath.CalculateAbsoluteWidgetBounds(leftSideObstacle);
			Bounds rightBounds = NGUIMath.CalculateAbsoluteWidgetBounds(rightSideObstacle);
			Bounds hitBounds = new Bounds();
			Vector3 pos = cameraBeingUsed.transform.localPosition;
			_cameraMinX = cameraMinX;
			_cameraMaxX = cameraMaxX;
			_cameraMinZ = cameraMinZ;
			_cameraMaxZ = cameraMaxZ;
			if(focusCenter){
				_isFocusingOnObject = true;
			}
            
			if(visibleBounds.Intersects(leftBounds) || (visibleBounds.Intersects(rightBounds) && !focusCenter))
			{
				if(visibleBounds.Intersects(leftBounds))
				{
					hitBounds = leftBounds;
				}
				else if(visibleBounds.Intersects(rightBounds))
				{
					hitBounds = rightBounds;
				}
				_isRunningRepositionSticky = true;
				
				return NudgePosition(cameraBeingUsed, pos, hitBounds, focusCenter, offsetX, offsetZ, objWhichNeedToBeOnScreen, leftSideObstacle);
			}
			else if(_isFocusingOnObject){
				_isRunningRepositionSticky = false;
				return NudgePosition(cameraBeingUsed, pos, hitBounds, true, offsetX, offsetZ, objWhichNeedToBeOnScreen, leftSideObstacle);
			}
			_isRunningRepositionSticky = false;
			return pos;
        }

		static Vector3 GetObjectCameraFocusCenter(Camera cameraBeingUsed, GameObject objToFocus, float offsetX, float offsetZ)
		{
			//Slutter af med at være "solved", synes at gå udfra "firkant", dvs breder man kameraets synsfelt i siderne så der er mere map i venstre side før end højre.
			//Skal espcecielt være opmærksom på dette hvis den skal placeres længere mod venstre, og skal derfor kigge på offset. Måtte være hvis man skulle bruge den til noget andet.
			float xCorrectedPos = 0f;
			float zCorrectedPos = 0f;
			Vector3 cameraFocusPos = Vector3.zero;
			
			float mapPlaneZ = 0;
			Ray rayToCenterScreen = cameraBeingUsed.GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
			RaycastHit hitMapPlane;
			
			if(Physics.Raycast(rayToCenterScreen, out hitMapPlane, Mathf.Infinity, (1 << 30)))
			{
				mapPlaneZ = hitMapPlane.point.z;
			}
			
			Vector3 objPos = objToFocus.transform.position;

			float distanceToMapPlane = mapPlaneZ - cameraBeingUsed.transform.position.z;
			zCorrectedPos = objPos.z - distanceToMapPlane + offsetZ;
			
			xCorrectedPos = objToFocus.transform.position.x + offsetX;
			
			cameraFocusPos = new Vector3(Mathf.Clamp(xCorrectedPos, _cameraMinX, _cameraMaxX), 0f, Mathf.Clamp(zCorrectedPos, _cameraMinZ, _cameraMaxZ));
			

			return cameraFocusPos;
		}

		static Vector3 NudgePosition(Camera cameraBeingUsed, Vector3 pos, Bounds hitBounds, bool focus, float offsetX, float offsetZ, Transform objWhichNeedToBeOnScreen, Transform leftSideObstacle)
		{
			Bounds objWhichNeedToBeOnScreenBounds = NGUIMath.CalculateAbsoluteWidgetBounds(objWhichNeedToBeOnScreen);
			float visibleBoundsOffset = 0f;

			if(!focus){
				visibleBoundsOffset = hitBounds.extents.x + objWhichNeedToBeOnScreenBounds.extents.x;
			}

			float distanceToPos = 0f;

			if(!focus){
				if(hitBounds == NGUIMath.CalculateAbsoluteWidgetBounds(leftSideObstacle)){
					distanceToPos = Vector3.Distance(hitBounds.center, objWhichNeedToBeOnScreenBounds.center) - hitBounds.size.x - visibleBoundsOffset;
				}else{
					distanceToPos = Vector3.Distance(hitBounds.center, objWhichNeedToBeOnScreenBounds.center) + hitBounds.size.x + visibleBoundsOffset;
				}
				
				return pos + new Vector3(distanceToPos, 0f, 0f);
			}else{
				Vector3 newPos = GetObjectCameraFocusCenter(cameraBeingUsed, _gameObjectStickedTo, offsetX, offsetZ);
				return new Vector3(newPos.x, pos.y, GetObjectCameraFocusCenter(cameraBeingUsed, _gameObjectStickedTo, offsetX, offsetZ).z);
			}
		}

		public static bool IsRepositioningCamera(){
			return _isRunningRepositionSticky;
		}

		public static bool IsFocusingOnObject(){
			return _isFocusingOnObject;
		}

		public static void DisableFocus(){
			_isFocusingOnObject = false;
		}

		public static void SetAttachedGameObject(GameObject target){
			_gameObjectStickedTo = target;
		}
    }
}
