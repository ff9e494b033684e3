/*
 * Wraps an Android Java SDK class: Awake stores the instance statically and initializes the SDK
 * with the current Unity activity, and Pause then forwards a pause call to it.
 */
using UnityEngine;

public class BaiduInit : MonoBehaviour {
	public static BaiduInit self;
	private AndroidJavaClass mJavaClass = null;
	// Use this for initialization
	void Start () {
	
	}
	
	void Awake()
	{
		self = this;
		Initialize ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Initialize()
	{
		if (Application.platform == RuntimePlatform.Android) {
			Debug.Log ("Baiduint Initialize");
			mJavaClass = new AndroidJavaClass ("com.quatanex.baidusdk.api.BaiDuSDKAPI");
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					mJavaClass.CallStatic ("init", activity ,true);
				}
			}
		}
	}

	public void Pause()
	{
		// Works only after Initialize ran on Android, since mJavaClass is assigned nowhere else.
		mJavaClass.CallStatic ("gamePause");
	}
}
