/*
 * Drives one spline mover that carries the player as its child, set up by SpringWJG. Each
 * FixedUpdate acts only when this is SpringWJG.curMove or none is set; it pins the child, then,
 * unless paused, advances curTime along the spline and releases the player once within 0.05 of the
 * last control point.
 */
using UnityEngine;

public class ropeMove : MonoBehaviour {
	public bool willSlow;
	public float playHeigh;
	[HideInInspector]
	public Transform child;
	[Range(0,40)]
	public float speeds;//移动速度
	
	public yunsuSpline spline;
	public float persent;
	private Vector3 prePosition;
	
	public SplineController spline1;
	float t = 0;
	public float curTime = 0;
	public bool pause;
	[HideInInspector]
	public float movespeed;
	
	void Start () {
		curTime = 0;
		pause = true;
		spline.Init ();
		persent = 0;
		prePosition = spline.GetPositionWithSpeedAndTime(0,0);
	}
	
	void FixedUpdate () {
		if(!Player.self){
			return;
		}
		if(Player.self.isOnRope){
			playHeigh = 1.5f;
		}else{
			playHeigh = 0;
		}
		if(SpringWJG.curMove!=null&&gameObject!=SpringWJG.curMove){
			return;
		}
		if(child!=null){
			if(Player.self.IsDisControl){
				child.localPosition = new Vector3(0,0,0);
				child.gameObject.rigidbody.useGravity = false;
			}else{
				// The child may hang down to playHeigh below the mover, which is 1.5 on a rope; at
				// that limit gravity is off and jumps reset to 2, unless the player is rolling.
				child.localPosition = new Vector3(0,Mathf.Max(-playHeigh,child.localPosition.y),0);
				if(child.localPosition.y <=-playHeigh&&Player.self.curStateType!=Player.StateEnum.Roll){
					child.gameObject.rigidbody.useGravity = false;
					child.gameObject.GetComponent<Player>().SetJumpNum(2);
				}else{
					child.gameObject.rigidbody.useGravity = true;
				}
			}
		}
		if(pause)return;
		
		if(Vector3.Distance(transform.position,spline1.mTransforms[spline1.mTransforms.Length-1].position)<=0.05f){
			Time.timeScale = 1;
			pause = true;
			if(child!=null){
				child.gameObject.rigidbody.useGravity = true;
				child.parent = null;
				Player play = child.gameObject.GetComponent<Player>();
				play.isOnRope = false;
				play.IsDisControl = false;
				play.myTF.eulerAngles = Vector3.zero;
				play.thisRigidbody.velocity = Vector3.zero;
				child = null;
				return;
			}
		}
		float nextSpeed=speeds;
		persent +=0.1f;
		curTime+=Time.fixedDeltaTime;
		// Halves the time scale past 55% of the expected travel time sForSpline/speeds; for
		// example, length 20 at speed 10 slows down at 1.1 s. Arrival sets it back to 1.
		if(willSlow&&Time.timeScale==1&&child!=null&&curTime/(spline.sForSpline/speeds)>=0.55f){
			Time.timeScale = 0.5f;
		}
		transform.position = spline.GetPositionWithSpeedAndTime(nextSpeed,curTime);
		prePosition = transform.position;
		
	}
}
