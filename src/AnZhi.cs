/*
 * Wraps an Android Java SDK class: Awake stores the instance statically and initializes the SDK
 * with the current activity, and Login then calls into it.
 */
using UnityEngine;

public class AnZhi : MonoBehaviour {
	public static AnZhi self;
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
			Debug.Log ("anzhi Initialize");
			mJavaClass = new AndroidJavaClass ("com.quatanex.anzhisdk.AnZhiSDK");
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					mJavaClass.CallStatic ("init", activity);
				}
			}
		}
	}

	public void Login()
	{
		// Requires Initialize to have run on Android, the only path that assigns mJavaClass.
		mJavaClass.CallStatic ("login");
	}
}
