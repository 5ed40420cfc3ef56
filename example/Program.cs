// The start: it plays the engine's part and no more. It registers the three scenes that the scripts
// load by name, built from the project's own components, loads "Init", and reads standard input a
// line at a time: a word is typed (on the on-screen keyboard, or with --editor through Input a letter
// a frame and then Return), "press NAME" sends a button message. After each line it runs one second of
// frames and prints the screen.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// Frame looks the scene name up here exactly, so a name that is not registered makes the
	/// dictionary indexer throw KeyNotFoundException at the end of the loading frame.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes["Init"] = Init;
		Engine.Scenes["TitleSceen"] = Title;
		Engine.Scenes["Prototype"] = Prototype;
	}

	static void Init()
	{
		new GameObject("Init").AddComponent<InitSceneController>();
	}

	static void Title()
	{
		new GameObject("Title").AddComponent<TitleScreenController>().CamObject = Make("Camera", 0f, 10f);
		ScoreController score = new GameObject("Score").AddComponent<ScoreController>();
		score.IsTitleScreen = true;
		score.ScoreView = Text("ScoreText", 0f, 2f, string.Empty);
		score.HighScoreView = Text("HighScore", 0f, 1f, string.Empty);
	}

	static void Prototype()
	{
		// A prefab stays out of Engine.Objects and gets no Awake or frames, so only the copies
		// that Instantiate makes run. The orb is a component of this same object, so each copy's
		// ExplosionOrb is remapped to that copy's own sprite.
		GameObject explosion = new GameObject("Explosion", true);
		explosion.AddComponent<Explosion>().ExplosionOrb = explosion.AddComponent<tk2dSprite>();

		// This is also a prefab. WordView is remapped for each copy as ExplosionOrb is, but
		// Exploder names another object, so every copy still points at the explosion prefab.
		GameObject ship = new GameObject("Ship", true);
		AttackWord attackWord = ship.AddComponent<AttackWord>();
		attackWord.WordView = ship.AddComponent<tk2dTextMesh>();
		attackWord.WordView.text = "Attack";
		attackWord.Exploder = explosion;

		WordBank bank = new GameObject("WordBank").AddComponent<WordBank>();
		// The word list is read from beside the executable each time Prototype is built, and a
		// missing file throws FileNotFoundException during the scene change.
		bank.Letters = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Words.txt")));

		AudioManager audio = new GameObject("Audio").AddComponent<AudioManager>();
		// Component.audio looks the AudioSource up on the manager's own object. Each clip's name
		// is what the stub prints after "Sound: ".
		audio.gameObject.AddComponent<AudioSource>();
		audio.Died = new AudioClip("Died");
		audio.Ouch = new AudioClip("Ouch");
		audio.ShipDestroyed = new AudioClip("ShipDestroyed");
		audio.LevelUp = new AudioClip("LevelUp");

		ScoreController score = new GameObject("Score").AddComponent<ScoreController>();
		score.ScoreView = Text("ScoreText", 3.5f, 4.5f, "0");
		score.HighScoreView = Text("HighScore", 0f, 0f, string.Empty);

		LevelController level = new GameObject("Level").AddComponent<LevelController>();
		level.KC = new GameObject("Keyboard").AddComponent<KeyboardController>();
		level.WordBanks = new WordBank[] { bank };
		level.SpaceShips = new GameObject[] { ship };
		level.LevelTextView = Text("LevelText", -3.5f, 4.5f, string.Empty);
		level.BGColors = new Color[] { new Color(.1f, .1f, .3f), new Color(.3f, .1f, .2f), new Color(.1f, .3f, .2f) };
		level.Sky = Make("Sky", 0f, 0f).AddComponent<tk2dSprite>();
		level.LevelUp = Text("LevelUp", 0f, 1f, "LEVEL UP!").gameObject;
		level.Heart1 = Make("Heart1", -4f, -4.8f);
		level.Heart2 = Make("Heart2", -3.5f, -4.8f);
		level.Heart3 = Make("Heart3", -3f, -4.8f);
		level.OuchTextMesh = Text("OuchText", 0f, 2f, string.Empty);
		level.OUCHText = level.OuchTextMesh.gameObject;
		level.REDOut = Make("REDOut", 0f, 0f).AddComponent<tk2dSprite>();

		MenuController menu = new GameObject("Menu").AddComponent<MenuController>();
		menu.ScoreText = score.ScoreView.gameObject;
		// All three buttons start at y 12. The GameOverMenu test expects them to stay there until
		// game over and then settle at 1.7, -0.9 and -4.
		menu.PlayButton = Make("PlayButton", 0f, 12f);
		menu.HomeButton = Make("HomeButton", 0f, 12f);
		menu.LeaderButton = Make("LeaderButton", 0f, 12f);
		menu.InstructionsText = Text("Instructions", 0f, -2f, "Type the word on a ship to shoot it").gameObject;

		Make("PlayerBase", 0f, -4.5f).AddComponent<PlayerBaseDestroyed>().Exp = explosion;
	}

	static GameObject Make(string name, float x, float y)
	{
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, 0f);
		return o;
	}

	static tk2dTextMesh Text(string name, float x, float y, string text)
	{
		tk2dTextMesh mesh = Make(name, x, y).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}
}

public static class Program {

	public static void Main(string[] args)
	{
		Application.isEditor = args.Contains("--editor");
		PlayerPrefs.UseFile("PlayerPrefs.txt");
		Scenes.Register();
		// LoadLevel only records the name. Init is built at the end of the first frame, and that
		// frame runs only after the first input line has been read.
		Application.LoadLevel("Init");
		string line;
		while((line = Console.ReadLine()) != null)
		{
			// The prefix is case-sensitive, so "press PlayPress" sends "PlayPress". An empty line
			// types nothing and only runs frames.
			if(line.StartsWith("press "))
				Press(line.Substring(6));
			else if(line.Length > 0)
				Type(line);
			for(int i = 0; i < 60; i++)
				Engine.Frame();
			Print();
		}
	}

	/// <summary>
	/// Sends a button message to the scene's active objects, as a tk2d button does.
	/// </summary>
	public static void Press(string message)
	{
		// The list is copied first because a handler may create objects, which changes
		// Engine.Objects during the loop. Components without the method are skipped silently by
		// Engine.Send.
		foreach(GameObject o in Engine.Objects.Where(o => o.activeSelf).ToList())
			o.SendMessage(message);
	}

	public static void Type(string word)
	{
		if(Application.isEditor)
		{
			// In the editor each character takes one frame, ending with a newline. For example,
			// "cat" takes four frames, and Return is down only in the fourth. All of these frames
			// run before the sixty frames that Main runs.
			foreach(char c in word + "\n")
			{
				Input.inputString = c.ToString();
				Engine.Frame();
			}
		}
		else if(TouchScreenKeyboard.Current != null)
		{
			// The word goes into the keyboard opened last, and if none has been opened the word is
			// dropped. The scene sees it only on a later frame.
			TouchScreenKeyboard.Current.text = word;
			TouchScreenKeyboard.Current.done = true;
		}
	}

	static void Print()
	{
		Console.WriteLine("== " + Application.loadedLevelName);
		foreach(GameObject o in Engine.Objects.Where(o => o.activeSelf))
		{
			tk2dTextMesh mesh = o.GetComponent<tk2dTextMesh>();
			Console.WriteLine(string.Format("{0} ({1:0.00}, {2:0.00}) {3}", o.name, o.transform.position.x, o.transform.position.y, mesh == null ? string.Empty : mesh.text));
		}
	}
}
