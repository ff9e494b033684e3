/*
 * Checks whether a collider entering this trigger is on the player layer.
 */
using UnityEngine;

public class TriggleDialogue : MonoBehaviour {
	bool isColliderPlayer;
	void OnTriggerEnter (Collider other){	
		if(isColliderPlayer){
			return;
		}
		if(other.gameObject.layer==Data.self.playerLayer){
			
		}
	}
}
