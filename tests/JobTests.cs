/*
 * Drives the example's scenes through the stub engine one Engine.Frame at a time, with Run turning
 * seconds into frames of 1/60 s. Engine, Time, PlayerPrefs, Input and TouchScreenKeyboard.Current
 * are static and shared, so the tests run one at a time. The constructor resets console output,
 * prefs, desk mode and the scene table. Load replaces the whole scene, which drops the previous
 * test's objects and their pending waits. Assertions read object names, text meshes, transforms,
 * LevelController.Instance and the lines that the plug-in and audio stubs print.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of ../shared/jobs.md, then the rules that the jobs rest on. Each loads the
/// example's scene, runs frames and types or presses as a player would.
/// </summary>
public class JobTests {

	/// <summary>
	/// xUnit builds a new instance for each test, so this writer holds only the current test's
	/// console lines.
	/// </summary>
	StringWriter output = new StringWriter();

	public JobTests()
	{
		Console.SetOut(output);
		// The tests never call UseFile, so prefs stay in memory and this gives each test an empty
		// set.
		PlayerPrefs.DeleteAll();
		Application.isEditor = false;
		Scenes.Register();
	}

	/// <summary>
	/// The one frame empties the old scene and builds the new one at its end. The new behaviours
	/// get Start only on the next frame.
	/// </summary>
	static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	/// <summary>
	/// This runs seconds times 60 frames: 1.2 gives 72, 0.6 gives 36 and 0 gives none.
	/// </summary>
	static void Run(float seconds)
	{
		for(int i = 0; i < seconds * 60f; i++)
			Engine.Frame();
	}

	static GameObject Find(string name)
	{
		return Engine.Objects.First(o => o.name == name);
	}

	static string Text(string name)
	{
		return Find(name).GetComponent<tk2dTextMesh>().text;
	}

	static List<AttackWord> Ships()
	{
		return Engine.Objects.Select(o => o.GetComponent<AttackWord>()).Where(a => a != null).ToList();
	}

	/// <summary>
	/// Types the word of the first ship and returns how many ships carried it.
	/// </summary>
	static int HitFirstShip()
	{
		string word = Ships()[0].WordView.text;
		// The carriers are counted before typing, because a hit removes every ship that carries
		// the word.
		int carriers = Ships().Count(s => s.WordView.text == word);
		Program.Type(word);
		Run(.6f);
		return carriers;
	}

	/// <summary>
	/// Three misses; returns right after the frame of the last one.
	/// </summary>
	static void Die()
	{
		for(int i = 0; i < 3; i++)
		{
			Program.Type("zzzz");
			// One second runs after each of the first two misses. The third miss gets no Run and
			// is handled by the single frame below.
			Run(i < 2 ? 1f : 0f);
		}
		Engine.Frame();
	}

	[Fact]
	public void Boot()
	{
		// The frame rate is zeroed first, so the check for 60 proves that the Init scene set it.
		Application.targetFrameRate = 0;
		Load("Init");
		Engine.Frame();
		Assert.Equal("TitleSceen", Application.loadedLevelName);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Contains("ChartboostAndroid.init(", output.ToString());
		Assert.Contains("PlayGameServices.authenticate()", output.ToString());
	}

	[Fact]
	public void TitleScreen()
	{
		Load("TitleSceen");
		Transform cam = Find("Camera").transform;
		// The camera holds y 10 through the first second, is moving at 2.25 s and rests exactly at
		// 0 by 3.55 s.
		Run(1f);
		Assert.Equal(10f, cam.position.y);
		Run(1.25f);
		Assert.InRange(cam.position.y, .01f, 9.99f);
		Run(1.3f);
		Assert.Equal(0f, cam.position.y);
		// Press runs no frame, so the leaderboard line must be printed during the call itself. The
		// scene change needs the frame after PlayPress.
		Program.Press("LeaderboardPress");
		Assert.Contains("PlayGameServices.showLeaderboards()", output.ToString());
		Program.Press("PlayPress");
		Engine.Frame();
		Assert.Equal("Prototype", Application.loadedLevelName);
	}

	[Fact]
	public void WordList()
	{
		Load("Prototype");
		WordBank bank = Find("WordBank").GetComponent<WordBank>();
		// The lines run from "a" to "abcdefghijk" and end in carriage return plus line feed. The
		// asserts expect each list for lengths 2 to 10 to hold exactly its one word with no
		// carriage return left, and lengths 1 and 11 to be in none of them.
		bank.Letters = new TextAsset(string.Join("\r\n", Enumerable.Range(1, 11).Select(n => "abcdefghijk".Substring(0, n))));
		Engine.Frame();
		List<string>[] lists = { bank.Words2, bank.Words3, bank.Words4, bank.Words5, bank.Words6, bank.Words7, bank.Words8, bank.Words9, bank.Words10 };
		for(int n = 2; n <= 10; n++)
			Assert.Equal(new[] { "abcdefghijk".Substring(0, n) }, lists[n - 2]);
	}

	[Fact]
	public void AttackShips()
	{
		Load("Prototype");
		WordBank bank = Find("WordBank").GetComponent<WordBank>();
		// No ship appears in the first 0.9 s. Exactly one appears by 1.1 s, near y 8, with a word
		// of two to four letters.
		Run(.9f);
		Assert.Empty(Ships());
		Run(.2f);
		AttackWord ship = Assert.Single(Ships());
		Assert.InRange(ship.transform.position.y, 7.9f, 8.1f);
		Assert.Contains(ship.WordView.text, bank.Words2.Concat(bank.Words3).Concat(bank.Words4));
		float y = ship.transform.position.y;
		// At level 3, one frame must move the ship down by 0.015, checked to four decimal places.
		LevelController.Instance.Level = 3;
		Engine.Frame();
		Assert.Equal(y - .015f, ship.transform.position.y, 4);
		LevelController.Instance.Level = 1;
		for(int i = 0; i < 1200; i++)
		{
			Engine.Frame();
			Assert.InRange(Ships().Count, 1, 3);
		}
		int count = Ships().Count;
		// A copy that still carries the prefab's word must be removed within 0.2 s, and more ships
		// than before must be left afterwards.
		GameObject blank = GameObject.Instantiate(LevelController.Instance.SpaceShips[0], new Vector3(0f, 8.1f, 0f), Quaternion.identity);
		Run(.2f);
		Assert.DoesNotContain(blank, Engine.Objects);
		Assert.True(Ships().Count > count);
		Assert.DoesNotContain(Ships(), s => s.WordView.text == "Attack");
	}

	[Fact]
	public void TypingOnTheOnScreenKeyboard()
	{
		Load("Prototype");
		Run(1.2f);
		TouchScreenKeyboard first = TouchScreenKeyboard.Current;
		HitFirstShip();
		Assert.NotEqual("0", Text("ScoreText"));
		Assert.NotSame(first, TouchScreenKeyboard.Current);
		Assert.False(TouchScreenKeyboard.Current.done);
		Program.Type("zzzz");
		Run(.1f);
		Assert.Equal(2, LevelController.Instance.LIVES);
	}

	[Fact]
	public void TypingOnADeskKeyboard()
	{
		Application.isEditor = true;
		Load("Prototype");
		Run(1.2f);
		string word = Assert.Single(Ships()).WordView.text;
		// A capital letter is not a-z and is left out of the word.
		Program.Type("X" + word);
		Run(.1f);
		Assert.Equal(word.Length.ToString(), Text("ScoreText"));
		Assert.Equal(string.Empty, Find("Keyboard").GetComponent<KeyboardController>().WORD);
	}

	[Fact]
	public void Hit()
	{
		Load("Prototype");
		// The test relies on ten seconds of spawning to leave a second ship. Copying the first
		// word onto it makes one typed word hit both, so two ships with "cat" would score 2 × 3 =
		// "6".
		Run(10f);
		List<AttackWord> ships = Ships();
		string word = ships[0].WordView.text;
		ships[1].SetWord(word);
		List<GameObject> carriers = ships.Where(s => s.WordView.text == word).Select(s => s.gameObject).ToList();
		Program.Type(word);
		Run(.1f);
		Assert.DoesNotContain(Engine.Objects, o => carriers.Contains(o));
		Assert.Equal(carriers.Count, Engine.Objects.Count(o => o.name == "Explosion(Clone)"));
		Assert.Equal((carriers.Count * word.Length).ToString(), Text("ScoreText"));
		Assert.Contains("Sound: ShipDestroyed", output.ToString());
		Assert.True(Ships().Count >= ships.Count);
		Transform orb = Find("Explosion(Clone)").transform;
		Run(2f);
		Assert.InRange(orb.localScale.x, 2f, 11f);
		Assert.InRange(orb.GetComponent<tk2dSprite>().color.a, 0f, .5f);
		Run(2f);
		Assert.DoesNotContain(orb.gameObject, Engine.Objects);
	}

	[Fact]
	public void Miss()
	{
		Load("Prototype");
		Run(.1f);
		Program.Type("zzzz");
		Run(.1f);
		Assert.Equal(2, LevelController.Instance.LIVES);
		Assert.False(Find("Heart3").activeSelf);
		Assert.True(Find("OuchText").activeSelf);
		Assert.Equal("OUCH!zzzz", Text("OuchText"));
		// Six frames after the miss, the red overlay's alpha must be between 0.5 and 0.99. By 1.2
		// s after the miss, the OUCH text is hidden.
		Assert.InRange(Find("REDOut").GetComponent<tk2dSprite>().color.a, .5f, .99f);
		Assert.Contains("Sound: Ouch", output.ToString());
		Run(1.1f);
		Assert.False(Find("OuchText").activeSelf);
	}

	[Fact]
	public void ShipReachesTheBase()
	{
		Load("Prototype");
		Run(1.2f);
		AttackWord ship = Ships()[0];
		// The first ship appears at about 1 s. Lives stay at 3 until 42.2 s and all three are gone
		// by 43.2 s, so reaching the base ends the game at once.
		Run(41f);
		Assert.Equal(3, LevelController.Instance.LIVES);
		Run(1f);
		Assert.Equal(0, LevelController.Instance.LIVES);
		Assert.False(Find("Heart1").activeSelf);
		Assert.True(Find("HighScore").activeSelf);
		Assert.DoesNotContain(ship.gameObject, Engine.Objects);
	}

	[Fact]
	public void LevelUp()
	{
		Load("Prototype");
		LevelController level = LevelController.Instance;
		Run(1.2f);
		int kills = 0;
		// kills counts ships, not words, so a word carried by two ships can jump past a threshold.
		// Level must stay 1 through four kills, be 2 from the fifth and be 3 from the eleventh.
		while(kills <= 4)
		{
			Assert.Equal(1, level.Level);
			kills += HitFirstShip();
		}
		Assert.Equal("Level 2", Text("LevelText"));
		Assert.True(Find("LevelUp").activeSelf);
		Assert.Contains(Find("Sky").GetComponent<tk2dSprite>().color, level.BGColors);
		Assert.Contains("Sound: LevelUp", output.ToString());
		Run(.7f);
		Assert.False(Find("LevelUp").activeSelf);
		while(kills <= 10)
		{
			Assert.Equal(2, level.Level);
			kills += HitFirstShip();
		}
		Assert.Equal(3, level.Level);
	}

	[Fact]
	public void GameOver()
	{
		Load("Prototype");
		Run(1.2f);
		int score = Assert.Single(Ships()).WordView.text.Length;
		HitFirstShip();
		Die();
		Assert.Empty(Ships());
		Assert.Contains(Engine.Objects, o => o.name == "Explosion(Clone)" && o.transform.position.y == -4.5f);
		Run(1.1f);
		Assert.Equal(-20f, Find("PlayerBase").transform.position.y);
		Assert.Equal(1, PlayerPrefs.GetInt("GamesPlayed", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("TotalWordsDestroyed", 0));
		Assert.Equal(score, PlayerPrefs.GetInt("HighScore", 0));
		Assert.Equal("HighScore: " + score, Text("HighScore"));
		Assert.Contains("PlayGameServices.submitScore(YOUR_LEADERBOARD_ID, " + score + ")", output.ToString());
	}

	[Fact]
	public void GameOverMenu()
	{
		Load("Prototype");
		Run(.1f);
		Die();
		// Half a second in, ScoreText has left y 4.5 while the buttons still wait at 12. Three
		// seconds in, all four have landed on fixed values.
		Run(.5f);
		Assert.NotEqual(4.5f, Find("ScoreText").transform.position.y);
		foreach(string button in new[] { "PlayButton", "HomeButton", "LeaderButton" })
			Assert.Equal(12f, Find(button).transform.position.y);
		Run(2.5f);
		Assert.Equal(2.9f, Find("ScoreText").transform.position.y);
		Assert.Equal(1.7f, Find("PlayButton").transform.position.y);
		Assert.Equal(-.9f, Find("HomeButton").transform.position.y);
		Assert.Equal(-4f, Find("LeaderButton").transform.position.y);
		Assert.DoesNotContain("showInterstitial", output.ToString());
		Program.Press("LeaderboardPress");
		Assert.Contains("PlayGameServices.showLeaderboards()", output.ToString());
		Program.Press("PlayPress");
		Engine.Frame();
		Assert.Equal(3, LevelController.Instance.LIVES);
		Run(.1f);
		Die();
		Assert.Contains("ChartboostAndroid.showInterstitial(ItemStore)", output.ToString());
		Program.Press("HomePress");
		Engine.Frame();
		Assert.Equal("TitleSceen", Application.loadedLevelName);
	}

	[Fact]
	public void LivesFallThreeTwoOneAndLocksDropARepeat()
	{
		Load("Prototype");
		LevelController level = LevelController.Instance;
		Run(.1f);
		Program.Type("zzzz");
		Run(.3f);
		// Past the check lock but within the keyboard's half-second lock.
		Program.Type("zzzz");
		Run(.1f);
		Assert.Equal(2, level.LIVES);
		Assert.False(Find("Heart3").activeSelf);
		// Of two CheckWord calls in the same frame, only one costs a life. The call 0.3 s later
		// takes the last life, and the text then starts with DEAD!.
		level.CheckWord("zzzz");
		level.CheckWord("zzzz");
		Assert.Equal(1, level.LIVES);
		Assert.False(Find("Heart2").activeSelf);
		Assert.True(Find("Heart1").activeSelf);
		Run(.3f);
		level.CheckWord("zzzz");
		Assert.Equal(0, level.LIVES);
		Assert.False(Find("Heart1").activeSelf);
		Assert.StartsWith("DEAD!", Text("OuchText"));
	}

	[Fact]
	public void DrawsReachTheLastBankWordLengthAndColour()
	{
		Load("Prototype");
		LevelController level = LevelController.Instance;
		// Only the extra bank has words starting with c. Any "cd", "cde" or "cdef" therefore
		// proves that the draws reached the last bank at that length.
		WordBank extra = new GameObject("Extra").AddComponent<WordBank>();
		extra.Letters = new TextAsset("ab\ncd\nabc\ncde\nabcd\ncdef");
		level.WordBanks[0].Letters = new TextAsset("ab\nabc\nabcd");
		level.WordBanks = new WordBank[] { level.WordBanks[0], extra };
		Engine.Frame();
		// Ships left without a word are replaced by ships drawn from the banks.
		for(int i = 0; i < 300; i++)
			GameObject.Instantiate(level.SpaceShips[0], new Vector3(0f, 8.1f, 0f), Quaternion.identity);
		Run(.2f);
		List<string> words = Ships().Select(s => s.WordView.text).ToList();
		Assert.Contains("cd", words);
		Assert.Contains("cde", words);
		Assert.Contains("cdef", words);
		HashSet<Color> skies = new HashSet<Color>();
		for(int i = 0; i < 60; i++)
		{
			// Kept at level 1, every kill past the fourth levels up and draws a sky colour.
			level.Level = 1;
			level.ShipDestroyed("cd");
			skies.Add(Find("Sky").GetComponent<tk2dSprite>().color);
		}
		Assert.Contains(level.BGColors.Last(), skies);
	}

	[Fact]
	public void AchievementThresholdsAndHighScoreKeptUnlessBeaten()
	{
		// With ten games played and a best of 150, a scoreless game must unlock exactly IDs 1 and
		// 3 and keep 150. With nine games and 149, nothing is unlocked.
		PlayerPrefs.SetInt("GamesPlayed", 10);
		PlayerPrefs.SetInt("HighScore", 150);
		Load("Prototype");
		Run(.1f);
		Die();
		string said = output.ToString();
		Assert.Contains("unlockAchievement(YOUR_ACHIEVEMENT_ID_1, True)", said);
		Assert.Contains("unlockAchievement(YOUR_ACHIEVEMENT_ID_3, True)", said);
		Assert.Equal(2, said.Split("unlockAchievement").Length - 1);
		Assert.Equal("HighScore: 150", Text("HighScore"));
		Assert.Equal(150, PlayerPrefs.GetInt("HighScore", 0));
		PlayerPrefs.SetInt("GamesPlayed", 9);
		PlayerPrefs.SetInt("HighScore", 149);
		Load("Prototype");
		Run(.1f);
		Die();
		Assert.Equal(said, output.ToString().Substring(0, said.Length));
		Assert.DoesNotContain("unlockAchievement", output.ToString().Substring(said.Length));
	}

	[Fact]
	public void InstructionsShowInTheFirstFourGamesOnly()
	{
		// With the count at 4, the instructions hide between 1.9 and 2.1 s. On the next game they
		// are already hidden after its first two frames.
		PlayerPrefs.SetInt("Instructions", 4);
		Load("Prototype");
		Run(1.9f);
		Assert.True(Find("Instructions").activeSelf);
		Run(.2f);
		Assert.False(Find("Instructions").activeSelf);
		Load("Prototype");
		Engine.Frame();
		Assert.False(Find("Instructions").activeSelf);
	}
}
