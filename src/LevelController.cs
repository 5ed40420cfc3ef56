/*
 * Runs a round: it spawns word-carrying ships, keeps their live words, judges each submitted word
 * and tracks level and lives. A hit goes back to KeyboardController.FireWord so matching ships
 * destroy themselves and report through ShipDestroyed; a miss costs a life. Death, from lost lives
 * or a ship reaching the bottom, saves the score and then raises OnDied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelController : MonoBehaviour {

	private static LevelController _instance;
	 
		public static LevelController Instance{
			get{return _instance;}
		}

	public delegate void LevelEvent();
	public static event LevelEvent OnDied;

	public int Level = 1;
	public KeyboardController KC;
	
	public WordBank[] WordBanks;
	public GameObject[] SpaceShips;
	
	public tk2dTextMesh LevelTextView;
	
	/// <summary>
	/// Words of the ships on screen; CheckWord searches this list, and List.Remove drops only one
	/// copy when two ships share a word.
	/// </summary>
	public List<string> currentWords = new List<string>();
	
	/// <summary>
	/// Ships spawned and not yet removed; the spawner adds a ship only while one more stays within
	/// _maxShips.
	/// </summary>
	int _totalShips = 0;
	int _maxShips = 3;
	int shipsDestroyed = 0;

	public Color[] BGColors;
	public tk2dSprite Sky;

	public GameObject LevelUp;

	public GameObject Heart1;
	public GameObject Heart2;
	public GameObject Heart3;

	public GameObject OUCHText;

	public tk2dTextMesh OuchTextMesh;

	public tk2dSprite REDOut;
	Color redCo = Color.clear;


	public int LIVES = 3;

	/// <summary>
	/// Set for 0.2 seconds after a judged word, so a second submission in that window is dropped.
	/// </summary>
	bool checkLock = false;

	/// <summary>
	/// Range of word lengths for new ships; maxLength grows by one per level up and stops at 10,
	/// the longest WordBank list.
	/// </summary>
	int maxLength = 4;
	int minLength = 2;

	void Awake() {
		_instance = this;
	}

	public void ShipDestroyed(string word)
	{
		currentWords.Remove(word);
		shipsDestroyed++;
		
		// shipsDestroyed is never reset, so level 1 advances on the 5th ship ((3+1)*1 = 4), level
		// 2 on the 11th in total ((3+2)*2 = 10) and level 3 on the 19th.
		if(shipsDestroyed > (3+Level)*Level)
		{
			//LEVEL UP!
			Level++;
			AudioManager.Instance.PlayLevelUp();
			// Random.Range with int bounds excludes the upper bound, so Length lets the last colour come.
			Sky.color = BGColors[Random.Range(0,BGColors.Length)];
			LevelUp.SetActive(true);
			Invoke("LevelOff",1.25f);
			if(maxLength + 1 <= 10)
				maxLength++;
		}
		_totalShips--;
		// Each destroyed ship is replaced at once, apart from the spawner's cap.
		CreateShip();
	}

	public void BrokenShip(string word)
	{
		// Called by a ship whose text still reads "Attack" after 0.1 seconds; it frees the slot
		// and spawns a replacement without scoring.
		currentWords.Remove(word);
		_totalShips--;
		CreateShip();
	}

	void LevelOff()
	{
		LevelUp.SetActive(false);
	}

	IEnumerator RedUp()
	{
		redCo = Color.white;
		REDOut.color = redCo;
		OUCHText.SetActive(true);
		// Alpha falls by 0.1 every 0.1 seconds, so the flash fades out in about one second before
		// the OUCH text hides.
		while(redCo.a > 0f)
		{
			redCo.a -= .1f;
			REDOut.color = redCo;
			yield return new WaitForSeconds(.1f);
		}
		OUCHText.SetActive(false);
	}

	/// <summary>
	/// Unlike RedUp, it leaves the overlay fully opaque and the OUCH text on.
	/// </summary>
	void RedDead()
	{
		AudioManager.Instance.PlayDied();
		redCo = Color.white;
		REDOut.color = redCo;
		OUCHText.SetActive(true);
	}


	void UnlockCheckLock()
	{
		checkLock = false;
	}

	public void CheckWord(string word)
	{
		// Once dead, a typed word changes nothing.
		if(word.Equals(string.Empty) || LIVES == 0)
			return;

		OuchTextMesh.text = "OUCH!";

		if(!checkLock && !word.Equals(string.Empty))
		{
			checkLock = true;
			Invoke("UnlockCheckLock",.20f);
			OuchTextMesh.text = OuchTextMesh.text + word;
			int w = 0;
			int matches = 0;
			
			// Counts the live words equal to the input; any count above zero is a hit.
			for(w = 0;w < currentWords.Count;w++)
			{
				
				if(currentWords[w].Equals(word))
				{
					matches++;
				}
				
			}
			
			if(matches < 1)
			{
				// Going from 3 lives to 2 hides Heart3, and from 2 to 1 hides Heart2. A miss at 1
				// life goes to the death branch, which hides Heart1.
				if(LIVES-1 > 0)
				{
					LIVES--;
					StartCoroutine(RedUp());
					switch(LIVES)
					{
						case 2:
							Heart3.SetActive(false);
							break;
						case 1:
							Heart2.SetActive(false);
							break;
					}
					AudioManager.Instance.PlayOuch();
					Debug.Log("OUCH! Lives Left: " + LIVES);
				}
				else
				{
					LIVES = 0;
					Debug.Log("YOU ARE DEAD!");
					Heart1.SetActive(false);
					OuchTextMesh.text = "DEAD!DEAD!DEAD!DEAD!DEAD!DEAD!DEAD!DEAD!DEAD!DEAD!DEAD!";
					// Scores are saved before the OnDied listeners run.
					ScoreController.Instance.Died();
					if (OnDied != null)
						OnDied();
					RedDead();
				}
			}
			else
			{
				// FireWord raises OnWordFired, so every ship whose word matches destroys itself
				// and calls ShipDestroyed.
				KC.FireWord(word);
			}
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// Called by a ship that falls below the bottom line; it ends the game at once, however many
	/// lives remain.
	/// </summary>
	public void Destroyed()
	{
			// Once dead, a later hit on the base changes nothing.
			if(LIVES == 0)
				return;

			LIVES = 0;
			Debug.Log("YOU ARE DEAD!");
			Heart1.SetActive(false);
			Heart2.SetActive(false);
			Heart3.SetActive(false);
			OuchTextMesh.text = "DEAD!DEAD!DEAD!DEAD!DEAD!DEAD!DEAD!DEAD!DEAD!DEAD!DEAD!";
			ScoreController.Instance.Died();
			if (OnDied != null)
				OnDied();
			RedDead();

			switch(LIVES)
			{
				case 2:
					Heart3.SetActive(false);
					break;
				case 1:
					Heart2.SetActive(false);
					break;
			}
	}

	// Use this for initialization
	void Start () {
		LevelUp.SetActive(false);
		OUCHText.SetActive(false);
		REDOut.color = redCo;
		// By the time this runs, WordBank objects enabled at load have run Start and filled the
		// lists that CreateShip reads.
		Invoke("DelayAttackShipCreator",1f);
	}

	void DelayAttackShipCreator()
	{
		StartCoroutine(AttackShipCreator());
	}

	IEnumerator AttackShipCreator()
	{
		if(LIVES > 0)
		{
			
			if(_totalShips == 0)
			{
				yield return new WaitForEndOfFrame();
				CreateShip();
			}
			else
			{	
				
				// The int overload excludes the maximum, so the wait is 1 to 8 seconds at level 1
				// and 3 to 6 seconds at level 3.
				yield return new WaitForSeconds(Random.Range(Level,10-Level));
				if(1 + _totalShips <= _maxShips)
				{
					CreateShip();
				}
			}
			
			// Restarts itself after each pass, so spawning stops only once LIVES reaches 0.
			StartCoroutine(AttackShipCreator());
		}
	}

	void CreateShip()
	{
		_totalShips++;
		// Ships appear above the view at y 8.1 and a random x between -4.15 and 4.15.
		GameObject ship = Instantiate(SpaceShips[Random.Range(0,SpaceShips.Length)],new Vector3(Random.Range(-4.15f,4.15f),8.1f,0f),Quaternion.identity);
		AttackWord attackWord = ship.GetComponent<AttackWord>();
		// Bank and length are drawn separately. If that bank has no words of that length, the case
		// calls CreateShip again for a fresh draw.
		int bank = Random.Range(0,WordBanks.Length);
		// The int upper bound is excluded, so maxLength+1 lets the length reach maxLength.
		int length = Random.Range(minLength,maxLength+1);
		string word = string.Empty;

		switch(length)
		{
			case 2:
				
				Debug.Log(WordBanks[bank].Words2.Count-1);
				if(WordBanks[bank].Words2.Count > 0)
				{
					word = WordBanks[bank].Words2[Random.Range(0,WordBanks[bank].Words2.Count)];
					attackWord.SetWord(word);
					// An empty word gets no ship; a real word joins currentWords so that CheckWord
					// can match it.
					if(word.Equals(string.Empty))
					{
						Destroy(ship);
					}
					else
					{
						currentWords.Add(word);
					}
				}
				else
				{
					CreateShip();
				}
				break;
			case 3:
				
				if(WordBanks[bank].Words3.Count > 0)
				{
					word = WordBanks[bank].Words3[Random.Range(0,WordBanks[bank].Words3.Count)];
					attackWord.SetWord(word);
					if(word.Equals(string.Empty))
					{
						Destroy(ship);
					}
					else
					{
						currentWords.Add(word);
					}
				}
				else
				{
					CreateShip();
				}
				
				break;
		case 4:

				if(WordBanks[bank].Words4.Count > 0)
				{
					word = WordBanks[bank].Words4[Random.Range(0,WordBanks[bank].Words4.Count)];
					attackWord.SetWord(word);
					if(word.Equals(string.Empty))
					{
						Destroy(ship);
					}
					else
					{
						currentWords.Add(word);
					}
				}
				else
				{
					CreateShip();
				}
				
				break;
		case 5:

				if(WordBanks[bank].Words5.Count > 0)
				{
					word = WordBanks[bank].Words5[Random.Range(0,WordBanks[bank].Words5.Count)];
					attackWord.SetWord(word);
					if(word.Equals(string.Empty))
					{
						Destroy(ship);
					}
					else
					{
						currentWords.Add(word);
					}
				}
				else
				{
					CreateShip();
				}
				
				break;
		case 6:

				if(WordBanks[bank].Words6.Count > 0)
				{
					word = WordBanks[bank].Words6[Random.Range(0,WordBanks[bank].Words6.Count)];
					attackWord.SetWord(word);
					if(word.Equals(string.Empty))
					{
						Destroy(ship);
					}
					else
					{
						currentWords.Add(word);
					}
				}
				else
				{
					CreateShip();
				}
				
				break;
		case 7:

				if(WordBanks[bank].Words7.Count > 0)
				{
					word = WordBanks[bank].Words7[Random.Range(0,WordBanks[bank].Words7.Count)];
					attackWord.SetWord(word);
					if(word.Equals(string.Empty))
					{
						Destroy(ship);
					}
					else
					{
						currentWords.Add(word);
					}
				}
				else
				{
					CreateShip();
				}
				
				break;
		case 8:

				if(WordBanks[bank].Words8.Count > 0)
				{
					word = WordBanks[bank].Words8[Random.Range(0,WordBanks[bank].Words8.Count)];
					attackWord.SetWord(word);
					if(word.Equals(string.Empty))
					{
						Destroy(ship);
					}
					else
					{
						currentWords.Add(word);
					}
				}
				else
				{
					CreateShip();
				}		
				
				break;
		case 9:

					if(WordBanks[bank].Words9.Count > 0)	
					{
					word = WordBanks[bank].Words9[Random.Range(0,WordBanks[bank].Words9.Count)];
					attackWord.SetWord(word);
					if(word.Equals(string.Empty))
					{
						Destroy(ship);
					}
					else
					{
						currentWords.Add(word);
					}
					}
					else
					{
						CreateShip();
					}
					
						
					break;
		case 10:
					if(WordBanks[bank].Words10.Count > 0)	
					{
					word = WordBanks[bank].Words10[Random.Range(0,WordBanks[bank].Words10.Count)];
					attackWord.SetWord(word);
					if(word.Equals(string.Empty))
					{
						Destroy(ship);
					}
					else
					{
						currentWords.Add(word);
					}
					}
					else
					{
						CreateShip();
					}
						
					break;
		 }
	}

	// Update is called once per frame
	void Update () {
		LevelTextView.text = "Level " + Level.ToString();
	}
}
