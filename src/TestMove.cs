/*
 * Moves this object along a yunsuSpline at a fixed speed and drops a gold or silver coin from the
 * object pool every frame*0.01 seconds; it does nothing while more than 50 units ahead of the
 * player in z.
 */
using UnityEngine;

public class TestMove : MonoBehaviour {
	private Transform thisTF;
	[Range(30,50)]
	public float speeds;
	public yunsuSpline spline;
	public SplineController spline1;
	public float frame;
	float coinSpawnCD;
	public float curTime;
	public  bool isGold;
	public GameObject goldCoin;
	public GameObject silverCoin;
	void Awake(){
		thisTF = transform;
	}
	void Start () {
		spline.Init ();
	}
	
	void Update () {
		if(Player.self == null ||  thisTF.position.z > Player.self.myTF.position.z + 50){
			return;
		}
		if(coinSpawnCD <= 0){
			if(isGold){
				Data.self.objectPool.SetSpawn(goldCoin,thisTF.position,Quaternion.identity,null,true);
			}else{
				Data.self.objectPool.SetSpawn(silverCoin,thisTF.position,Quaternion.identity,null,true);
			}
			
			// For example, frame 10 gives 0.1 s between coins; the countdown halts within 0.01 of
			// the last control point, so no coins spawn at the end.
			coinSpawnCD = frame * 0.01f;
		}
		else if(Vector3.Distance(thisTF.position,spline1.mTransforms[spline1.mTransforms.Length-1].position) >= 0.01f){
			coinSpawnCD-= Time.deltaTime;
		}
		
		curTime+=Time.deltaTime;
		thisTF.position = spline.GetPositionWithSpeedAndTime(speeds,curTime);
	}
}
