/*
 * Freezes the assigned particle system by setting its playback speed to 0 while the game is
 * paused, and sets it back to 1 on resume.
 */
using UnityEngine;

public class ParticlesPause : MonoBehaviour {

	public ParticleSystem particlesSystem;
	
	int _pauseState = -1;
			
	void Update () {
	
		int state = -1;
	
		if (TimeHandler.GetInstance().isPause) {
			state = 0; //	paused
		} else {
			state = 1; //	not paused
		}
		
		if (state != _pauseState) {
			_pauseState = state;
			SetPlaying (_pauseState != 0);
		}
	}

	void SetPlaying (bool playing) {
		if(particlesSystem != null) {
			particlesSystem.playbackSpeed = (playing? 1f : 0f);	
		}
	}
}
