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

	StringWriter output = new StringWriter();

	public JobTests()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Application.isEditor = false;
		Scenes.Register();
	}

	static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Frame();
	}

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
			Run(i < 2 ? 1f : 0f);
		}
		Engine.Frame();
	}

	[Fact]
	public void Boot()
	{
		Application.targetFrameRate = 0;
		Load("Init");
		Engine.Frame();
		Assert.Equal("TitleSceen", Application.loadedLevelName);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Contains("ChartboostAndroid.init(", output.ToString());
		Assert.Contains("PlayGameServices.authenticate()", output.ToString());
	}

	[Fact]
	public void WordList()
	{
		Load("Prototype");
		WordBank bank = Find("WordBank").GetComponent<WordBank>();
		bank.Letters = new TextAsset(string.Join("\r\n", Enumerable.Range(1, 11).Select(n => "abcdefghijk".Substring(0, n))));
		Engine.Frame();
		List<string>[] lists = { bank.Words2, bank.Words3, bank.Words4, bank.Words5, bank.Words6, bank.Words7, bank.Words8, bank.Words9, bank.Words10 };
		for(int n = 2; n <= 10; n++)
			Assert.Equal(new[] { "abcdefghijk".Substring(0, n) }, lists[n - 2]);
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
	public void DrawsReachTheLastBankWordLengthAndColour()
	{
		Load("Prototype");
		LevelController level = LevelController.Instance;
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
}
