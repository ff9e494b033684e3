/*
 * When a collider on the player layer enters this trigger, it shakes the camera through CameraMgr
 * and plays the optional clip through Data's effect-audio call.
 */
using UnityEngine;

public class ShakeScreen : MonoBehaviour {
	bool isColliderPlayer;
	public AudioClip shakeAudio;
	void OnTriggerEnter (Collider other){	
		if(isColliderPlayer){
			return;
		}
		if(other.gameObject.layer==Data.self.playerLayer){
			CameraMgr.self.shakeScene ();
			if(shakeAudio!=null){
				Data.self.SetPlayEffectAC(shakeAudio);
			}
		}
	}
}
