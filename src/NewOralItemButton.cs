/*
 * Drives one row in a list of oral items, showing its order number and text and letting the user
 * delete or restore the item. The delete button's label holds the row's state: under the delete
 * label, a click removes the item from the shared newOptions list and grays the row; under the
 * restore label, it adds the item back and restores the striped colors. After either change the
 * NewWords panel is asked to refresh its count. SetTexts has to run first so the label holds a
 * known value before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NewOralItemButton : MonoBehaviour {

	public GameManager gameManager;

	public List<string> newOptions;
	public GameObject orderText;
	public GameObject oralText;
	public GameObject deleteButton;

	public int order;
	public string oral;
	public string newWordsSelect;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetTexts(){
		orderText.GetComponent<Text>().text = order.ToString();
		Common.SetFontSizeByPixel(orderText, 40);

		oralText.GetComponent<Text>().text = oral;
		Common.SetFontSizeByPixel(oralText, 40);

		deleteButton.GetComponentInChildren<Text>().text = "删除";
		Common.SetFontSizeByPixel(deleteButton, 40);
	}
	
	public void SetImageColor(){
		// Odd order numbers get white and even ones a light tint, giving alternating stripes: row
		// 3 is white, row 4 tinted.
		if(order % 2 == 1){
			gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f);
		}
		else{
			gameObject.GetComponent<Image>().color = new Color(0.89411765f, 0.9647059f, 0.972549f);
		}
	}

	public void OnDeleteClick(){
		string text = deleteButton.GetComponentInChildren<Text>().text;
		NewWords newWordsScript = gameManager.newWordsPanel.GetComponent<NewWords>();
		// Only the text before the first newline identifies the item in newOptions; any further
		// lines are display text only.
		string oralWord = oral.Split('\n')[0];
		if(text == "删除"){
			newOptions.Remove(oralWord);
			newWordsScript.SetNewWordsCountText();
			deleteButton.GetComponentInChildren<Text>().text = "恢复";
			gameObject.GetComponent<Image>().color = Common.colorGray;
			Text[] items = gameObject.GetComponentsInChildren<Text>();
			for(int i=0;i<items.Length;i++){
				items[i].color = Color.white;
			}
		}
		else{
			// The Contains check keeps the same entry from being added twice to newOptions.
			if(!newOptions.Contains(oralWord)){
				newOptions.Add(oralWord);
			}
			newWordsScript.SetNewWordsCountText();
			deleteButton.GetComponentInChildren<Text>().text = "删除";
			SetImageColor();
			Text[] items = gameObject.GetComponentsInChildren<Text>();
			for(int i=0;i<items.Length;i++){
				items[i].color = Common.colorDefaultText;
			}
		}
	}
}
