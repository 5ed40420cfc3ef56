/*
 * Keeps the round's score and the lasting totals in PlayerPrefs. DestroyedWord adds points during
 * play. Died, called when the player dies, folds the round into the saved totals and reveals the
 * high score. It then submits the score to Play Games Services and unlocks achievements by
 * threshold.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour {

	int _score = 0;
	int _highScore = 0;

	int _gamesPlayed = 0;
	int _wordsDestroyed = 0;
	int _totalWordsDestroyed = 0;

	public tk2dTextMesh ScoreView;
	public tk2dTextMesh HighScoreView;
	public bool IsTitleScreen = false;

	private static ScoreController _instance;
	public static ScoreController Instance{
	    get {return _instance;}
	}

	public void DestroyedWord(int length)
	{
		// Points are level times word length, so a four-letter word at level 3 adds 12.
		_score = _score + (LevelController.Instance.Level*length);
		_wordsDestroyed++;
	}

	void Awake() {
		_instance = this;
	}

	// Use this for initialization
	void Start () {
		// The high score stays hidden until Died reveals it.
		HighScoreView.gameObject.SetActive(false);
		GetTotals();
	}

	public int GetHighScore()
	{
		return _highScore;
	}

	void GetTotals()
	{
		_gamesPlayed = PlayerPrefs.GetInt("GamesPlayed",0);
		_highScore = PlayerPrefs.GetInt("HighScore",0);
		_totalWordsDestroyed = PlayerPrefs.GetInt("TotalWordsDestroyed",0);
	}

	public void Died()
	{
		_totalWordsDestroyed = _totalWordsDestroyed + _wordsDestroyed;
		_gamesPlayed++;

		PlayerPrefs.SetInt("GamesPlayed",_gamesPlayed);
		PlayerPrefs.SetInt("TotalWordsDestroyed",_totalWordsDestroyed);

		if(_score > _highScore)
		{
			_highScore = _score;
			PlayerPrefs.SetInt("HighScore",_highScore);
		}

		HighScoreView.gameObject.SetActive(true);
		HighScoreView.text = "HighScore: " + _highScore.ToString();

		PlayGameServices.submitScore("YOUR_LEADERBOARD_ID",_score);
		
		// The comparisons are strict, so the game-count achievements unlock on the 11th and 51st
		// finished games.
		if(_gamesPlayed > 10)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_1",true);
		}
		if(_gamesPlayed > 50)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_2",true);
		}
		if(_highScore >= 150)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_3",true);
		}
		if(_highScore >= 250)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_4",true);
		}
		if(_totalWordsDestroyed >= 120000)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_5",true);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// The title screen instance leaves ScoreView untouched.
		if(!IsTitleScreen)
			ScoreView.text = _score.ToString();
	}
}
