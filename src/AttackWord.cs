/*
 * Drives one falling enemy ship that carries a word set by SetWord. While enabled it listens for
 * fired words and for the player's death. A matching word scores the ship, tells LevelController
 * to replace it and blows it up; death just blows it up.
 */
using UnityEngine;

public class AttackWord : MonoBehaviour {

	public tk2dTextMesh WordView;
	public GameObject Exploder;

	string _word = string.Empty;

	float speed = .01f;

	public void SetWord(string word)
	{
		_word = word;
		WordView.text = _word;
	}

	void OnEnable()
	{
		KeyboardController.OnWordFired += CheckAttack;
		LevelController.OnDied += PlayerDied;
	}

	void OnDisable()
	{
		KeyboardController.OnWordFired -= CheckAttack;
		LevelController.OnDied -= PlayerDied;
	}

	void PlayerDied()
	{
		CreateExplosion();
		Destroy(gameObject);
	}

	void CheckAttack(string word)
	{
		if(word.Equals(_word))
		{
			AudioManager.Instance.PlayShipDestroyed();
			ScoreController.Instance.DestroyedWord(word.Length);
			LevelController.Instance.ShipDestroyed(_word);
			CreateExplosion();
			Destroy(gameObject);
		}
	}

	void CreateExplosion()
	{
		Instantiate(Exploder,transform.position,Quaternion.identity);
	}

	// Use this for initialization
	void Start () {
		Invoke("DoubleCheck",.1f);
	}

	void DoubleCheck()
	{
		if(WordView.text.Equals("Attack"))
		{
			LevelController.Instance.BrokenShip(_word);
			Destroy(gameObject);
		}
	}

	void FixedUpdate()
	{
		// Each physics step drops the ship by speed times half the level, so it falls 0.01 units
		// at level 2 and 0.015 at level 3.
		transform.position = new Vector3(transform.position.x,transform.position.y - speed*(LevelController.Instance.Level*.5f),0f);

		// Fires every step while below the line; Destroyed ends the game only the first time.
		if(transform.position.y < -4.5f)
		{
			LevelController.Instance.Destroyed();
		}
	}
}
