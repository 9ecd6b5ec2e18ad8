/*
 * Drives one row of a phrase list. It shows the row's number and phrase, tints alternate rows, and
 * lets the user mark or unmark the phrase's first line in the newPhrases list. SetNewWordImage
 * reads the list to set the button sprite and the isNewWord flag. OnNewWordAddClick then flips
 * both the flag and the list entry, so SetNewWordImage should run before the first click for the
 * flag to match the list. Each toggle spawns a copy of animatingWordText that flies between the
 * row and the new-word button on myOralsPanel, and that button's count label is refreshed when the
 * copy lands.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class PhraseItem : MonoBehaviour
{
	public	GameManager	gameManager;
	public GameObject orderText;
	public GameObject phraseText;
	public GameObject newWordsAddButton;
	public GameObject animatingWordText;
	public	int			order;
	/// <summary>
	/// Mirrors whether the phrase's first line is in newPhrases; SetNewWordImage sets it and
	/// OnNewWordAddClick flips it.
	/// </summary>
	bool				isNewWord;
	public	string		phrase;
	public List<string>	newPhrases;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public	void	SetTexts ()
	{
		orderText.GetComponent<Text> ().text = order.ToString ();
		Common.SetFontSizeByPixel (orderText, 40);
		phraseText.GetComponent<Text> ().text = phrase;
		Common.SetFontSizeByPixel (phraseText, 40);
	}
	
	public	void	SetImageColor ()
	{
		// Odd orders get white and even orders a light tint, so neighbouring rows alternate; for
		// example, order 3 is white and order 4 is tinted.
		if ((order % 2) == 1)
		{
			gameObject.GetComponent<Image>().color = new Color (1, 1, 1);
		}
		else
		{
			gameObject.GetComponent<Image> ().color = new Color (228.0f / 255, 246.0f / 255, 248.0f / 255);
		}
	}

	public void	SetNewWordImage ()
	{
		// Only the text before the first newline is used as the key in newPhrases; a phrase
		// without a newline is used whole.
		string	p = phrase.Split(new char[]{'\n'})[0];
		if (newPhrases.Contains(p))
		{
			newWordsAddButton.GetComponent <Image> ().sprite = Resources.Load ("newword", typeof(Sprite)) as Sprite;
			isNewWord = true;
		}
		else
		{
			newWordsAddButton.GetComponent <Image> ().sprite = Resources.Load ("newword1", typeof(Sprite)) as Sprite;
			isNewWord = false;
		}
	}
	
	public void	OnNewWordAddClick ()
	{
		string	p = phrase.Split(new char[]{'\n'})[0];
		
		if (isNewWord == true)
		{
			isNewWord = false;
			newPhrases.Remove (p);
			newWordsAddButton.GetComponent <Image> ().sprite = Resources.Load ("newword1", typeof(Sprite)) as Sprite;
			
			PlayDeselectedWordAnimation ();
		}
		else
		{
			isNewWord = true;
			// The Contains check keeps a phrase from being stored twice.
			if (newPhrases.Contains (p) == false)
			{
				newPhrases.Add (p);
			}
			newWordsAddButton.GetComponent <Image> ().sprite = Resources.Load ("newword", typeof(Sprite)) as Sprite;
			
			PlaySelectedWordAnimation ();
		}
	}
	
	void PlaySelectedWordAnimation ()
	{
		var animatingWord = Instantiate (animatingWordText);
		string p = phrase.Split (new char[]{'\n'})[0];
		animatingWord.GetComponent <Text> ().text = p;
		animatingWord.GetComponent <Text> ().color = Color.black;
		
		animatingWord.SetActive (true);
		animatingWord.transform.SetParent (gameManager.myOralsPanel.GetComponent <RectTransform> ());
		animatingWord.transform.position = gameObject.transform.position;
		Vector2 vecScale = new Vector2 (1, 1) * 3;
		animatingWord.transform.localScale = vecScale;
		
		Common.SetFontSize (animatingWord, 0.5f);
		
		GameObject	newWordAddButton = gameManager.myOralsPanel.GetComponent <MyOrals> ().newWordsAddButton;
		Vector2		vec = newWordAddButton.transform.position;
		// The duration is the vertical distance from the row to the button as a fraction of screen
		// height: a row at y 900, a button at y 100 and a 1600-pixel-high screen give 0.5 seconds.
		var inTime = (gameObject.transform.position.y - vec.y) / Screen.height;
		animatingWord.GetComponent<RectTransform> ().DOMove (vec, inTime).OnComplete (()
		                                                   => {
			// The count is read on landing, after the click has already changed the list. The copy
			// then shrinks to nothing over one second before it is destroyed.
			newWordAddButton.GetComponentInChildren<Text> ().text = string.Format ("生词本({0})", newPhrases.Count);
			// 结束
			animatingWord.GetComponent<RectTransform> ().DOScale (0, 1).OnComplete (()
             => {
				Destroy (animatingWord);
			});
		});


	}

	void PlayDeselectedWordAnimation ()
	{
		var animatingWord = Instantiate (animatingWordText);
		string p = phrase.Split (new char[]{'\n'})[0];
		animatingWord.GetComponent <Text> ().text = p;
		animatingWord.GetComponent <Text> ().color = Color.black;
		
		animatingWord.SetActive (true);
		animatingWord.transform.SetParent (gameManager.myOralsPanel.GetComponent <RectTransform> ());
		GameObject	newWordAddButton = gameManager.myOralsPanel.GetComponent <MyOrals> ().newWordsAddButton;
		animatingWord.transform.position = newWordAddButton.transform.position;
		Vector2 vecScale = new Vector2 (1, 1) * 3;
		animatingWord.transform.localScale = vecScale;
		
		Common.SetFontSize (animatingWord, 0.5f);
		
		Vector2 vec = gameObject.transform.position;
		
		// Uses the same distance-to-height ratio as the selected animation, but measured the other
		// way, because this copy starts at the button and ends at the row.
		var inTime = (vec.y - newWordAddButton.transform.position.y) / Screen.height;
		animatingWord.GetComponent<RectTransform> ().DOMove (vec, inTime).OnComplete (()
		                                                                              => {
			newWordAddButton.GetComponentInChildren<Text> ().text = string.Format ("生词本({0})", newPhrases.Count);
			// 结束
			Destroy (animatingWord);
		});
		
		
	}
}
