/*
 * Runs trap behaviour chosen by trap_type, mostly driven by how far the player is in z. An upward
 * elevator or a door tweens once by Diretion when the player comes within R in z, and for a
 * positive R only while the player is still behind it. A bomb spawns its effect, plays its clip
 * and destroys itself once the player passes 0.5*R beyond it. A downward elevator moves by
 * Diretion after duration, once, on the player's first collision; istween and on keep each move to
 * a single start.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class grounTrap : MonoBehaviour {
	public trapType trap_type;
	public float duration;
	public float speed;
	public Vector3 Diretion;
	public float R;
	private bool istween;
	public GameObject boomEffect;
	public AudioClip destroyAC;
	void Start () {
		istween = false;
	}
	
	void Update () {
		if(!Player.self){
			return;
		}
		if(trap_type == trapType.elevlatorU|| trap_type == trapType.door){
			if(R>0){
				if(transform.position.z-Player.self.transform.position.z<=R){
					if(transform.position.z>Player.self.transform.position.z&&!istween){
						istween = true;
						transform.DOLocalMove(transform.localPosition+Diretion,speed).SetEase(Ease.InCubic).OnComplete(delegate{
						});
					}
				}
			}else{
				if(transform.position.z-Player.self.transform.position.z<=R){
					if(!istween){
						istween = true;
						transform.DOLocalMove(transform.localPosition+Diretion,speed).SetEase(Ease.InCubic).OnComplete(delegate{
						});
					}
				}
			}
			
		}else if(trap_type == trapType.bomb){
			if(Player.self.myTF.position.z>transform.position.z+0.5f*R){
				Data.self.objectPool.SetSpawn(boomEffect,transform.position,Quaternion.identity,null,true);
				if(destroyAC!=null){
					Data.self.SetPlayEffectAC(destroyAC);
				}
				Destroy (gameObject);
			}
		}
	}
	bool on;
	IEnumerator move(Vector3 direction){
		yield return new WaitForSeconds(duration);
		transform.DOMove(transform.position + direction,speed).SetEase(Ease.Linear);
	}
	void OnCollisionEnter(Collision other){
		if(other.gameObject.CompareTag("Player")&&trap_type == trapType.elevatorD&&!on){
			on = true;
			StartCoroutine(move(Diretion));
		}
	}
}
