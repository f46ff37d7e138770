using UnityEngine;
using Firebase.Analytics;

/// <summary>
/// Runs the partner-device check once per install through a native Android plugin and records the
/// result in PlayerPrefs.
/// </summary>
public class AndroidDaldadorScript : MonoBehaviour {

	bool result;

	AndroidJavaObject javaObj;

	// Use this for initialization
	void Start () {

		// "checkDaldador" is set after the first run whatever the result, so the check never
		// repeats.
		if (PlayerPrefs.GetInt ("checkDaldador", 0) == 0) {
			SetActivityInNativePlugin ();
			ShowTargetInfo ();
		}
	}

	AndroidJavaObject GetJavaObject() {
		if (javaObj == null) {
			javaObj = new AndroidJavaObject("zenvatragames.mylibrary.MyContext");
		}
		return javaObj;
	}

	private void SetActivityInNativePlugin() {
	
		AndroidJavaClass unityActivity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		// The plugin needs the current Unity activity before showTargetInfo is called.
		AndroidJavaObject activity = unityActivity.GetStatic<AndroidJavaObject> ("currentActivity");
		GetJavaObject().Call ("setActivity", activity);
	}

	private void ShowTargetInfo() {

		GetJavaObject().Call ("showTargetInfo");

		result = GetJavaObject ().GetStatic<bool> ("valueTest");

		if (result) {
			PlayerPrefs.SetInt ("isDaldador", 1);
			Parameter[] para = new Parameter[] {
				new Parameter("from", "version_1")
			};
			FirebaseAnalytics.LogEvent("Daldador_user", para);
		}

		// A false result leaves "isDaldador" at its default of 0.
		PlayerPrefs.SetInt ("checkDaldador", 1);
	}
}
