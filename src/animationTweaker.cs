using UnityEngine;
/// <summary>
/// Play animations/pose in the editor. 
/// 
/// This script allows animator changes and pose changes 
/// while in edit mode while displaying the character in the viewport.
/// 
/// Allows frame editing in the editor as well.
/// 
/// In theory, place script on gameobject with animation compoenent, then add animation clip.
/// 
/// Then it will work.
/// 
/// If it doesnt, disable automatic clip adding and drag the clip into the /Animation/clip slot manually and 
/// make sure the clip is in the Animation panel by clicking the little cog wheel next to it, then "add clip".
/// 
/// </summary>
[ExecuteInEditMode]
public class animationTweaker : MonoBehaviour
{
	public Animation _Animation; // animation component
	public AnimationClip _AnimationClip; // animation clip in animation component
	public bool AutomaticallyAddClip = true; // adds an animation clip dragged in to the animation component animation
	[Range(0,1)] // clamp at 0 - 1
	public float AnimFrame = 1; // 0 - 1	
	/// <summary>
	/// ExecuteInEditMode makes this run on every editor update, so the pose follows AnimFrame as
	/// the slider moves without entering play mode.
	/// </summary>
	void Update()
	{
		#region Null Checking Awake behaviours
		if(_Animation==null)
		{
			// fill animation component if empty, this prevents editor errors when an animation is not ready.
			_Animation = GetComponent<Animation>();
		}
		// Clips are looked up by name in the component, and the clip is added only while that
		// lookup is empty, so it is never added twice.
		if(_AnimationClip!=null && _Animation!=null && _Animation[_AnimationClip.name]==null && AutomaticallyAddClip==true)
		{
			// check if animation clip is in animation component.
			// if not, add it, and then continue, the script will then play out
			_Animation.AddClip(_AnimationClip,_AnimationClip.name);
		}
		#endregion
		// if the three objects are valid, perform the work
		if(_Animation!=null && _AnimationClip!=null && _Animation[_AnimationClip.name]!=null)
		{
			#region Move animation to AnimFrame
			// normalizedTime 0 is the first frame and 1 the last; for example 0.5 poses the clip's
			// midpoint.
			_Animation[_AnimationClip.name].normalizedTime = AnimFrame;
			_Animation[_AnimationClip.name].enabled = true;
			_Animation[_AnimationClip.name].weight = 1f;
			// Sample applies the enabled state once without advancing time. Disabling it
			// afterwards keeps the clip from playing on by itself.
			_Animation.Sample();
			_Animation[_AnimationClip.name].enabled = false;
			#endregion
		}
		
	}	
}
