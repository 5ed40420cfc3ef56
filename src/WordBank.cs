/*
 * Sorts a text word list into lists by length for LevelController.CreateShip to draw from. Start
 * splits the asset into lines and adds each line of 2 to 10 characters to the list of that length.
 * Other lines are dropped, including the empty strings a CRLF split leaves between its two
 * characters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WordBank : MonoBehaviour {
	
	public TextAsset Letters;
	string[] Words;
	public List<string> Words2;
	public List<string> Words3;
	public List<string> Words4;
	public List<string> Words5;
	public List<string> Words6;
	public List<string> Words7;
	public List<string> Words8;
	public List<string> Words9;
	public List<string> Words10;


	// Use this for initialization
	void Start () {
		// Splitting on the carriage return too reads lists saved with either line ending.
		Words = Letters.text.Split('\n','\r');
		int i = 0;
		for(i = 0;i < Words.Length; i++)
		{
			// Length counts every character, so a line with a trailing space lands in the next
			// longer list.
			if(Words[i].Length.Equals(2))
			{
				Words2.Add(Words[i]);
			}

			if(Words[i].Length.Equals(3))
			{
				Words3.Add(Words[i]);
			}
			
			if(Words[i].Length.Equals(4))
			{
				Words4.Add(Words[i]);
			}
			
			if(Words[i].Length.Equals(5))
			{
				Words5.Add(Words[i]);
			}
			
			if(Words[i].Length.Equals(6))
			{
				Words6.Add(Words[i]);
			}
			
			if(Words[i].Length.Equals(7))
			{
				Words7.Add(Words[i]);
			}
			
			if(Words[i].Length.Equals(8))
			{
				Words8.Add(Words[i]);
			}
			
			if(Words[i].Length.Equals(9))
			{
				Words9.Add(Words[i]);
			}
			
			if(Words[i].Length.Equals(10))
			{
				Words10.Add(Words[i]);
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
