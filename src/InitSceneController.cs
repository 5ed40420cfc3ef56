using UnityEngine;

/// <summary>
/// Boot scene: starts ads and sign-in, then hands off to the title scene.
/// </summary>
public class InitSceneController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ChartboostAndroid.init("YOUR_CHARTBOOST_APP_ID","YOUR_CHARTBOOST_APP_SIGNATURE",true);
		PlayGameServices.authenticate();
		// Caps the frame rate at 60, which also paces the per-frame explosion fade.
		Application.targetFrameRate = 60;
		Application.LoadLevel("TitleSceen");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
