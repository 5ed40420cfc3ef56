using UnityEngine;

/// <summary>
/// Title scene: drops the camera in after a second and offers play or leaderboards.
/// </summary>
public class TitleScreenController : MonoBehaviour {

	public GameObject CamObject;

	// Use this for initialization
	void Start () {
		Invoke("CameraStarter",1f);
	}

	void CameraStarter()
	{
		// Camera eases to y 0 over 2.5 s with a bounce.
		iTween.MoveTo(CamObject, iTween.Hash("y", 0f, "time",2.5f,"easetype" ,iTween.EaseType.easeOutBounce));
	}

	void PlayPress()
	{
		Application.LoadLevel("Prototype");
	}

	void LeaderboardPress()
	{
		PlayGameServices.showLeaderboards();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
