using UnityEngine;

public class FieldOfViewTracker : MonoBehaviour
{
	[SerializeField] private Camera _gameCamera;
	[SerializeField] private Camera _uiCamera;

	private void Update()
	{
		// Skipped until both cameras are assigned in the inspector.
		if(_gameCamera != null && _uiCamera != null)
		{
			//track fov changes from game cam to ui cam
			_uiCamera.fieldOfView = _gameCamera.fieldOfView;	
		}
	}
}
