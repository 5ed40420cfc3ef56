/*
 * Shows the end-of-round menu and the first-run instructions. On OnDied it slides the score, play,
 * home and leaderboard objects in with staggered delays. It also flips a stored AD flag and shows
 * an interstitial only when the flag it read was 1, so an ad comes on every second death.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

	public GameObject ScoreText;
	public GameObject PlayButton;
	public GameObject HomeButton;
	public GameObject InstructionsText;
	public GameObject LeaderButton;

	int ad = 0;
	int instructions = 0;

	void PlayPress()
	{
		Application.LoadLevel("Prototype");
	}

	void HomePress()
	{
		Application.LoadLevel("TitleSceen");
	}

	void OnEnable()
	{
		LevelController.OnDied += OnDead;
	}

	void OnDisable()
	{
		LevelController.OnDied -= OnDead;
	}

	void LeaderboardPress()
	{
		PlayGameServices.showLeaderboards();
	}

	void OnDead()
	{
		iTween.MoveTo(ScoreText,iTween.Hash("y",2.9f, "time",1f,"delay",.25f));
		iTween.MoveTo(PlayButton,iTween.Hash("y",1.7f,"time",1f,"delay",1f));
		iTween.MoveTo(HomeButton,iTween.Hash("y",-.9f,"time",1f,"delay",1.5f));
		iTween.MoveTo(LeaderButton,iTween.Hash("y",-4f,"time",1f,"delay",1.75f));
		ad = PlayerPrefs.GetInt("AD",0);
		if(ad.Equals(1))
		{
			ChartboostAndroid.showInterstitial("ItemStore");
		}
		
		if(ad.Equals(0))
		{
			ad = 1;
		}
		else
		{
			ad = 0;
		}
		PlayerPrefs.SetInt("AD",ad);
	}

	// Use this for initialization
	void Start () {
		// The stored count defaults to 1 and grows by one per start up to 5. The instructions show
		// for 2 seconds on the first four starts, then hide at once.
		instructions = PlayerPrefs.GetInt("Instructions",1);
		if(instructions < 5)
		{
			instructions = instructions + 1;
			PlayerPrefs.SetInt("Instructions",instructions);
			Invoke("HideInstructions",2f);
		}
		else
		{
			HideInstructions();
		}
	}

	void HideInstructions()
	{
		InstructionsText.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
