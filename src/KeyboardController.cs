/*
 * Collects typed words and hands them to LevelController.CheckWord, which calls FireWord to
 * broadcast any word that matches a live ship through OnWordFired. On devices it polls an
 * on-screen keyboard each frame. In the editor it builds the word from key presses until Return.
 */
using UnityEngine;

public class KeyboardController : MonoBehaviour {

	public delegate void WordEvent(string word);
	public static event WordEvent OnWordFired;

	TouchScreenKeyboard keyboard;
	/// <summary>
	/// Set for half a second after each on-screen submission, so a repeated done state within that
	/// time is ignored.
	/// </summary>
	bool keyLock = false;

	bool isMobile = true;

	public string WORD = string.Empty;

	string inputString = string.Empty;

	// Use this for initialization
	void Start () {
		if(Application.isEditor)
			isMobile = false;

		if(isMobile)
		{
			// The on-screen keyboard opens here, and again by Reload after each finished word.
			keyboard = TouchScreenKeyboard.Open(string.Empty,TouchScreenKeyboardType.EmailAddress);
		}

	}
	
	// Update is called once per frame
	void Update () {
		if(isMobile)
		{
			if(keyboard != null && keyboard.done)
			{
				WordFiredKeyboard(keyboard.text);
				Reload();
			}
		}
		else//for testing
		{
			EditorUpdate();
		}

	}

	public void FireWord(string w)
	{
		if (OnWordFired != null)
			OnWordFired(w);
	}

	void WordFiredKeyboard(string w)
	{
		
		if(!keyLock)
		{
			keyLock = true;
			Invoke("UnlockKeyLock",.5f);
			LevelController.Instance.CheckWord(w);
		}
	}

	void UnlockKeyLock()
	{
		keyLock = false;
	}

	void EditorUpdate()
	{
		if(Input.anyKey)
		{
			inputString = Input.inputString;

			// Only the first character of this frame's input is tested, so lowercase letters are
			// kept and capitals, digits and Return are dropped.
			if(inputString.Length > 0 && inputString[0] >= 'a' && inputString[0] <= 'z')
				WORD += inputString;

			Debug.Log(WORD);

			if(Input.GetKeyDown(KeyCode.Return))
			{
				LevelController.Instance.CheckWord(WORD);
				WORD = string.Empty;
			}
		}
	}

	void Reload()
	{
		if(isMobile)
		{
			keyboard = TouchScreenKeyboard.Open(string.Empty,TouchScreenKeyboardType.EmailAddress);
		}
	}
}
