/*
 * Trigger that hands the Player-tagged collider over to a spline mover, the ropeMove component on
 * move, when that collider enters. The static curMove records which mover is active, and
 * ropeMove.FixedUpdate acts only on that one, so entering a different spring disables the previous
 * mover's ropeMove and takes its place. A fixedSpring takes over control: it starts the path at
 * the player, parents the player to the mover, restarts time and the spline, plays the spring clip
 * and scales the bed up. A rope starts at the head or at the body, depending on vertical velocity,
 * and puts the player into rope state.
 */
using UnityEngine;
using DG.Tweening;
public class SpringWJG : MonoBehaviour {

	/// <summary>
	/// Shared by all instances; null means no mover has claimed the player yet.
	/// </summary>
	public static GameObject curMove=null;
	public GameObject bed;
	public bool start;
	public float speed;
	public SpringType spring_type;
	float movespeed;
	float jumpspeed;
	public bool willCameraFar;
	public int CameraScale;	
	[Tooltip("0滚着转1竖着转")]
	public int rollLoopI;
	
	public GameObject move;
	public GameObject ColliderEffectObj;
	void OnTriggerEnter(Collider other){
		if(!other.gameObject.CompareTag("Player")){
			return;
		}
		Player.self.isCollideWall = false;
		//发光
		if(ColliderEffectObj!=null){
			Data.self.objectPool.SetSpawn(ColliderEffectObj,transform.position,Quaternion.identity,null,true);
		}
		if(spring_type == SpringType.fixedSpring){
			Player.self.SetRollLoopState(false,rollLoopI);
		}
		if(spring_type == SpringType.fixedSpring){
			bed.transform.DOScale(bed.transform.localScale*2f,.1f);
		}
		if(willCameraFar){
			Camera.main.GetComponent<CameraMgr>().setCameraView(CameraScale);
		}
		movespeed = Player.self.moveSpeed;
		// Case one: another mover was active, so its ropeMove is disabled before this one is set
		// up below.
		if(curMove!=null&&curMove!=move){
			curMove.GetComponent<ropeMove>().enabled = false;
			curMove = move;
			
			
			if(spring_type == SpringType.fixedSpring ){
				Data.self.SetPlayEffectAC(Data.self.springAC);
				other.gameObject.GetComponent<Player>().IsDisControl = true;
				// The first control point is moved to the player before parenting, so spline.Init
				// re-measures the segment lengths from where the player actually is.
				move.GetComponent<ropeMove>().spline1.mTransforms[0].position = other.transform.position;
				move.transform.position = other.transform.position;
				other.transform.parent = move.transform;
				move.GetComponent<ropeMove>().curTime = 0;
				move.GetComponent<ropeMove>().child = other.transform;
				move.GetComponent<ropeMove>().spline.Init();
				move.GetComponent<ropeMove>().pause = false;
			}
			else if(spring_type == SpringType.rope){
				Vector3 oldVelocity = Player.self.thisRigidbody.velocity;
				// A rising player attaches at headV3 and any other at its own position, and the
				// mover is then placed on that start point.
				if(oldVelocity.y>0){
					move.GetComponent<ropeMove>().spline1.mTransforms[0].position = Player.self.headV3;
				}else{
					move.GetComponent<ropeMove>().spline1.mTransforms[0].position = other.transform.position;
				}
				move.transform.position = move.GetComponent<ropeMove>().spline1.mTransforms[0].position;
				other.transform.parent = move.transform;
				move.GetComponent<ropeMove>().child = other.transform;
				other.gameObject.GetComponent<Player>().SetOnRopeState(true);
				move.GetComponent<ropeMove>().pause = false;
			}
		}else if(curMove!=null){
			curMove = move;
		}else{
			curMove = move;
			if(spring_type == SpringType.fixedSpring){
				Data.self.SetPlayEffectAC(Data.self.springAC);
				other.gameObject.GetComponent<Player>().IsDisControl = true;
				move.GetComponent<ropeMove>().spline1.mTransforms[0].position = other.transform.position;
				move.transform.position = other.transform.position;
				other.transform.parent = move.transform;
				move.GetComponent<ropeMove>().curTime = 0;
				move.GetComponent<ropeMove>().child = other.transform;
				move.GetComponent<ropeMove>().spline.Init();
				move.GetComponent<ropeMove>().pause = false;
			}
			else if(spring_type == SpringType.rope){
				if(Player.self.thisRigidbody.velocity.y>0){
					move.GetComponent<ropeMove>().spline1.mTransforms[0].position = Player.self.headV3;
				}
				else{
					move.GetComponent<ropeMove>().spline1.mTransforms[0].position = other.transform.position;
				}
				move.transform.position = move.GetComponent<ropeMove>().spline1.mTransforms[0].position;
				other.transform.parent = move.transform;
				move.GetComponent<ropeMove>().child = other.transform;
				other.gameObject.GetComponent<Player>().SetOnRopeState(true);
				move.GetComponent<ropeMove>().pause = false;
			}
		}
	}
}
