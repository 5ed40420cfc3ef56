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
}
