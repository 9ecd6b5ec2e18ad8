/*
 * Supplies the reading mode for jokes: it loads the word list and the jokes from Resources text
 * assets, parses the joke picked by currentLevel, and collects the known vocabulary words that
 * appear in it. InitWordContainers fills words and wordNames, then calls InitReadingContainers,
 * and both must run before InitParams, which also relies on currentLevel. The saved new words are
 * read lazily from PlayerPrefs under the same key that GetKey returns.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class ModeJoke : Mode0Reading
{
	
	List<string> m_NewWords;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Loaded once from a pipe-separated string, with empty entries dropped and the rest sorted:
	/// "cat||apple|" becomes [apple, cat]. The setter replaces the cached list without sorting or
	/// saving it.
	/// </summary>
	public override List<string> newWords {
		get {
			if (m_NewWords == null) {
				m_NewWords = new List<string> ();
				string words = PlayerPrefs.GetString ("NewWordsJoke");
				if (words != string.Empty) {
					string[] arrayWords = words.Split ('|');
					for (int i = 0; i < arrayWords.Length; i++) {
						if (arrayWords [i] == string.Empty) {
							continue;
						}
						m_NewWords.Add (arrayWords [i]);
					}
				}
				m_NewWords.Sort ();
			}
			return m_NewWords;
		}
		set {
			m_NewWords = value;
		}
	}

	public override string GetKey()
	{
		return "NewWordsJoke";
	}

	public override void InitWordContainers ()
	{
		words.Clear ();
		wordNames.Clear ();
	
		// Entries are separated by '#' and fields by '$'; the word name is the field at
		// Common.indexOfWord.
		string content = ((TextAsset)Resources.Load ("ProdWords")).text;
		string[] wordLines = content.Split ('#');
		int indexOfWord = Common.indexOfWord;
		for (int i = 0; i < wordLines.Length; i++) {
			string[] fields = wordLines [i].Split ('$');
			words.Add (fields);
			string wordName = fields [indexOfWord];
			wordNames.Add (wordName);
		}
		InitReadingContainers ();
	}
	public override void InitReadingContainers ()
	{
		readings.Clear ();
		string content = ((TextAsset)Resources.Load ("ProdJoke")).text;
		string[] jokes = content.Split ('|');
		for (int i = 0; i < jokes.Length; i++) {
			readings.Add (jokes [i].Trim ());
		}
	}

	public override void InitReadingWordsCurrentLevel ()
	{
		readingWordsCurrentLevel.Clear ();
		// Tokens containing an apostrophe or a hyphen are skipped. The rest are trimmed to the
		// regex match, mapped through dictOriginWords, and then dropped if already present,
		// shorter than 3 characters, excluded, or absent from wordNames. Kept words are stored in
		// lower case.
		string readingEnglish = currentReadingEnglish.Replace ("\n", " ");
		string[] arrayWords = readingEnglish.Split (' ');
		for (int i = 0; i < arrayWords.Length; i++) {
			string first = arrayWords [i].Trim ();
			if (first.Contains ("'") || first.Contains ("-")) {
				continue;
			}
			first = Common.regexWord.Match(first).Value;
			if (dictOriginWords.ContainsKey (first)) {
				first = dictOriginWords [first];
			}
			if (dictOriginWords.ContainsKey (first.ToLower())) {
				first = dictOriginWords [first.ToLower()];
			}
			if (readingWordsCurrentLevel.Contains (first)) {
				continue;
			}
			if (readingWordsCurrentLevel.Contains (first.ToLower ())) {
				continue;
			}
			if (first.Length < 3) {
				continue;
			}
			if(Common.wordsExcluded.Contains(first.ToLower())) {
				continue;
			}
			if (wordNames.Contains (first.ToLower ()) || wordNames.Contains(first) ) {
				readingWordsCurrentLevel.Add (first.ToLower ());
			}
		}
		readingWordsCurrentLevel.Sort ();
	}

	public override void InitParams()
	{
		// currentLevel is 1-based, so level 1 reads readings[0]. The first line must parse as an
		// integer index, and the remainder is split at '^' into English and translation, with each
		// line break turned into a blank line and a tab.
		currentReading = readings [currentLevel - 1];
		currentReadingIndex = int.Parse(currentReading.Substring (0, currentReading.IndexOf ('\n')).Trim ());
		currentReading = currentReading.Substring (currentReading.IndexOf ('\n')).Trim ();
		
		currentReadingEnglish = "\t" + currentReading.Split ('^') [0].Replace ("\n", "\n\n\t").Trim ();
		currentReadingTranslation = "\t" + currentReading.Split ('^') [1].Replace ("\n", "\n\n\t").Trim ();
		
		InitReadingWordsCurrentLevel ();
		Reading reading = gameManager.readingPanel.GetComponent<Reading> ();
		reading.InitParams ();
	}

	/// <summary>
	/// These three overrides are empty, so the base versions do not run for jokes.
	/// </summary>
	public override void InitAllReadingWordsCurrentLevel()
	{
	}

	public override void InitQuestionsCurrentLevel()
	{
	}

	public override void InitAnswersCurrentLevel()
	{
	}

	
}
