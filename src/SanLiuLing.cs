/*
 * Wraps an Android Java SDK class: Awake stores the instance statically and initializes the SDK
 * with the current Unity activity, and SetLandScape later passes true to its isLandScapeLogin
 * method.
 */
using UnityEngine;

public class SanLiuLing : MonoBehaviour {

	public static SanLiuLing self;
	private AndroidJavaClass mJavaClass = null;

	// Use this for initialization
	void Start () {
	
	}
	
	void Awake()
	{
		self = this;
		Initialize ();
	}

	public void Initialize()
	{
		if (Application.platform == RuntimePlatform.Android) { 
			Debug.Log ("360 Initialize");
			mJavaClass = new AndroidJavaClass ("com.dorteza.sdk360.api.SDK360API");
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					mJavaClass.CallStatic ("init", activity);
				}
			}
		}
	}

	public void SetLandScape()
	{
		// Needs a prior Initialize on Android, because mJavaClass is assigned nowhere else.
		mJavaClass.CallStatic ("isLandScapeLogin", true);
	}
}
