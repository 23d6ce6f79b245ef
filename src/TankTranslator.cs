/*
 * On an A or D key press, shifts the object sideways by TranslateDistance in world space and, if
 * enabled, shifts its child trails by the same vector.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class TankTranslator : MonoBehaviour {

	public float TranslateDistance;
	public bool TrailTranslationEnabled;

		
	void Update () 
	{
		
		Vector3 _translation = Vector3.zero;
		if(UnityEngine.Input.GetKeyDown(KeyCode.A))
		{
			_translation = transform.right*TranslateDistance;
		}
		else if(UnityEngine.Input.GetKeyDown(KeyCode.D))
		{
			// A takes precedence if both keys go down in one frame.
			_translation = -transform.right*TranslateDistance;
		}
		
		if(_translation != Vector3.zero)
		{
			transform.Translate( _translation, Space.World ) ;
			
			if(TrailTranslationEnabled)
			{
				foreach(TrailRenderer_Base trail in this.GetComponentsInChildren<TrailRenderer_Base>())
				{
					trail.Translate(_translation );
				}
			}
			
		}	
	}
}
