/*
 * When the Player-tagged collider enters, it changes the main camera's view to cameraView over
 * duration.
 */
using UnityEngine;

public class cameraTrg : MonoBehaviour {
	public int cameraView;
	public float duration;
	void Start () {
	}
	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player")){
			Camera.main.GetComponent<CameraMgr>().setCmaeraViewSlerp(cameraView,duration);
		}
	}
}
