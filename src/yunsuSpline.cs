/*
 * Gives positions along a SplineController, either by raw time or by distance travelled. Init
 * samples splinePointCount+1 points and stores each segment's chord length and their total,
 * sForSpline. The distance lookups walk forward through the segments, with index and curSForSpline
 * as a cursor, so between Init calls they expect distance only to grow. Init must run before any
 * lookup.
 */
using System;
using UnityEngine;

public class yunsuSpline : MonoBehaviour
{
	public enum KeepKind{
		None,
		Spline,
		Speed,
	}
	public KeepKind keepKind = KeepKind.Spline;
	public int splinePointCount = 0;
	private float[] segmentLengths;
	public SplineController spline;
	[NonSerialized]
	public float sForSpline = 0;
	private float curSForSpline = 0;
	private int index;
	Vector3 curPosition;
	public void Init(){
		spline.Setup();
		sForSpline = 0;
		curSForSpline = 0;
		// Entry i holds the distance from sample i-1 to sample i; entry 0 is zero and sForSpline
		// sums them. Count 4 samples parameters 0, 0.25, 0.5, 0.75 and 1.
		segmentLengths = new float[splinePointCount+1];
		index = 0;
		for(int i=0;i<=splinePointCount;i++){
			if(i!=0){
				segmentLengths[i]= Vector3.Distance(spline.getPoint(1.0f/splinePointCount*i),spline.getPoint(1.0f/splinePointCount*(i-1)));
				sForSpline+=segmentLengths[i];
			}else{
				segmentLengths[i] = 0;
			}
		}
	}
	/// <summary>
	/// 获取 基于样条线的点
	/// </summary>
	public Vector3 GetPositionKeepSpline(float curS){
		// Moves the cursor past whole segments to the one containing curS, then maps the leftover
		// fraction back to a spline parameter; for example, with count 4, halfway through segment
		// 2 gives 0.25*(1+0.5)=0.375. Past the end, it returns the point at spline.Duration.
		while(index<=splinePointCount){
			//判断长度是否大于当前计算长度
			if(curSForSpline+segmentLengths[index]>curS){
				float nextV = (curS - curSForSpline)/segmentLengths[index];
				curPosition = spline.getPoint(1f/splinePointCount *(index-1 + nextV));
				break;
			}else{
				while(true){
					if(index>splinePointCount){
						curPosition = spline.getPoint(spline.Duration);
						return curPosition;
					}
					if(curSForSpline+segmentLengths[index]>curS){
						break;
					}
					curSForSpline+=segmentLengths[index];
					index++;
				}
			}
		}
		return curPosition;
	}
	/// <summary>
	/// 获取 基于速率的点
	/// </summary>
	Vector3 GetPositionKeepSpeed(float curS){
		while(index<=splinePointCount){
			//判断长度是否大于当前计算长度
			if(curSForSpline+segmentLengths[index]>curS){
				//求余数
				curPosition = ((spline.getPoint(1f/splinePointCount * index) - spline.getPoint(1f/splinePointCount *(index-1))).normalized 
				               * (curS-curSForSpline) + spline.getPoint(1f/splinePointCount *(index-1)));
				break;
			}else{
				while(true){
					if(index>splinePointCount){
						curPosition = spline.getPoint(spline.Duration);
						return curPosition;
					}
					if(curSForSpline+segmentLengths[index]>curS){
						break;
					}
					curSForSpline+=segmentLengths[index];
					index++;
				}
			}
		}
		return curPosition;
	}
	/// <summary>
	/// 获取确定时间和速率的点，依赖于keepKind的值
	/// </summary>
	public Vector3 GetPositionWithSpeedAndTime(float speed, float time){
		switch(keepKind){
		case KeepKind.None:
			// None ignores speed: setting the duration to the total length lets time go straight
			// to getPointAtTime.
			spline.Duration = sForSpline;
			return spline.getPointAtTime(time);
		case KeepKind.Speed:
			return GetPositionKeepSpeed(speed*time);
		case KeepKind.Spline:
		default:
			return GetPositionKeepSpline(speed * time);
		}
	}
	/// <summary>
	/// 根据运动路程获取点，依赖于keepKind的值
	/// </summary>
	public Vector3 GetPositionWithDistance(float distance){
		switch(keepKind){
			case KeepKind.Speed:
			return GetPositionKeepSpeed(distance);
		case KeepKind.Spline:
			return GetPositionKeepSpline(distance);
		default:
			// None has no distance mode and returns the start point.
			return spline.getPointAtTime(0);
		}
	}
	
}
