/*
 * Drives one row of a novel's word list: it shows the row number and word, toggles the word in a
 * shared new-words list, and opens a detail panel or a dictionary web view. A row's word may hold
 * several lines, and only the first line is used as the headword for audio, lookups and the
 * new-words list. The caller must set words, newWords, order and word before calling SetTexts and
 * SetNewWordImage, while Start attaches the click handler. Toggling animates a copy of the word
 * between the row and the new-words book button on the NovelReading panel, and then updates that
 * button's count label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class NovelWordItemButton : MonoBehaviour {
		public GameManager gameManager;
		public GameObject orderText;
		public GameObject wordText;
		public GameObject newWordsAddButton;
		public GameObject dictButton;
		public GameObject animatingWordText;
		public List<string[]> words;
		public List<string> newWords;
		public int order;
		public string word;
		public string selectedDict;

		/// <summary>
		/// Records whether the headword was in newWords at the last check or toggle, and chooses
		/// which branch OnNewWordAddClick runs.
		/// </summary>
		private bool isNewWord = false;

		void Start () {
				// Set button click listener.
				gameObject.GetComponent<Button>().onClick.AddListener(() => OnClick(gameObject));

				SetNewWordsAddButton ();
		}

		void Update () {
		}

		public void SetTexts () {
					orderText.GetComponent<Text>().text = order.ToString();
					Common.SetFontSizeByPixel (orderText, 40);
					wordText.GetComponent<Text>().text = word;
					Common.SetFontSizeByPixel (wordText, 40);
		}

		void SetNewWordsAddButton () {
				// Resize new words add button.
				float h = gameObject.GetComponent<RectTransform>().rect.height;
				// The add button is a square half the row's height as measured at Start, so a
				// 120-pixel row gives a 60×60 button.
				float height = h/2.0f;
				float width = height;
				RectTransform rectTransform = newWordsAddButton.GetComponent<RectTransform>();
				rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
				rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);				
		}

		public void SetImageColor () {
				// PlayerPrefs.GetInt returns 0 for a missing key, so the day palette is the
				// default.
				int isNight = PlayerPrefs.GetInt("NightMode");
				if (isNight == 1) {
						gameObject.GetComponent<Image>().color = Common.colorNight;
						orderText.GetComponent<Text>().color = Common.colorTextWhite;
						wordText.GetComponent<Text>().color = Common.colorTextWhite;
						Common.ResetAlpha(newWordsAddButton, 0.5f);
				} else {
						orderText.GetComponent<Text>().color = Common.colorTextBlack;
						wordText.GetComponent<Text>().color = Common.colorTextBlack;
						Common.ResetAlpha(newWordsAddButton, 1.0f);
						// In day mode, odd rows are white and even rows are light blue, which
						// stripes the list; night mode uses one color for every row.
						if (order % 2 == 1) {
								gameObject.GetComponent<Image>().color = new Color(255/255f, 255/255f, 255/255f);
						} else {
								gameObject.GetComponent<Image>().color = new Color(228/255f, 246/255f, 248/255f);
						}
				}
		}

		public void SetNewWordImage () {
				// Only the first line is matched, so a word of "run\nto move fast" is looked up as
				// "run".
				if (newWords.Contains(word.Split('\n')[0])) {
						newWordsAddButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
						isNewWord = true;
				} else {
						newWordsAddButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
						isNewWord = false;
				}			
		}

		public void ResetDict (string dict) {
				selectedDict = dict;
				// The dictionary icon is loaded from a resource named "dict" followed by the
				// dictionary key.
				dictButton.GetComponent<Image>().sprite = Resources.Load("dict" + dict, typeof(Sprite)) as Sprite;
		}

		void OnClick (GameObject go) {
				gameManager.PlayWordAudio (word.Split('\n')[0], 0f, true);
				
				NovelReading nr = gameManager.novelReadingPanel.GetComponent<NovelReading>();
				// When the search-letters image is showing, a tap only hides it and does not open
				// the detail panel, although the audio call above has already run.
				if (nr.isSearchImageShowing) {
						nr.HideSearchLettersImage ();
				} else {
						WordDetail wordDetail = gameManager.wordDetailPanel.GetComponent<WordDetail>();
						wordDetail.gameManager = gameManager;
						wordDetail.newWords = newWords;
						wordDetail.isFromSearch = false;
						wordDetail.displayFrom = "NovelReading";

						wordDetail.words = words;
						wordDetail.word = word.Split('\n')[0];

						wordDetail.PlayInAnimation ();
				}
		}

		public void OnNewWordAddClick () {
				string w = word.Split('\n')[0];

				// This passes the Sound preference as the third argument, which is 0 when unset,
				// whereas OnClick always passes true.
				bool isSound = PlayerPrefs.GetInt("Sound") == 1 ? true : false;
				gameManager.PlayWordAudio (w, 0.0f, isSound);

				// Play word animation.
				if (isNewWord) {
						isNewWord = false;
						// List.Remove drops only the first matching entry.
						newWords.Remove(w);
						newWordsAddButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
						PlayDeselectedWordAnimation ();
				} else {
						isNewWord = true;
						// The Contains guard keeps the list free of duplicates when the word was
						// already present but isNewWord was false.
						if (!newWords.Contains(w)) newWords.Add(w);
						newWordsAddButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
						PlaySelectedWordAnimation ();
				}

				NovelReading nr = gameManager.novelReadingPanel.GetComponent<NovelReading>();
				if (nr.isSearchImageShowing) {
						nr.HideSearchLettersImage ();
				}
		}

		void PlaySelectedWordAnimation () {
				GameObject animatingWord = Instantiate(animatingWordText) as GameObject;
				animatingWord.GetComponent<Text>().text = word.Split('\n')[0];
				animatingWord.GetComponent<Text>().color = Color.black;
				if (PlayerPrefs.GetInt("NightMode") == 1) animatingWord.GetComponent<Text>().color = Common.colorTextWhite;
				animatingWord.SetActive (true);
				animatingWord.transform.SetParent(gameManager.novelReadingPanel.GetComponent<RectTransform>());
				animatingWord.transform.position = gameObject.transform.position;
				// The flying copy is drawn at three times its normal scale.
				Vector2 localScale = new Vector2(1f, 1f)*3;
				animatingWord.transform.localScale = localScale;
				Common.SetFontSize(animatingWord, 0.5f);

				GameObject newWordsBookButton = gameManager.novelReadingPanel.GetComponent<NovelReading>().newWordsBookButton;
				Vector2 targetPosition = newWordsBookButton.transform.position;
				// The flight time is the vertical gap as a fraction of the screen height; for
				// example, a book button at y 1800, a row at 600 and a 1920-pixel screen give
				// 0.625 seconds.
				float duration = (newWordsBookButton.transform.position.y - gameObject.transform.position.y)/Screen.height;
				animatingWord.GetComponent<RectTransform>().DOMove(
							targetPosition, duration
					).OnComplete(()=>{
							// The count label changes only when the word lands, and the copy then
							// shrinks to zero over one second before it is destroyed.
							newWordsBookButton.GetComponentInChildren<Text>().text = string.Format("生词本({0})", newWords.Count);
							animatingWord.GetComponent<RectTransform>().DOScale(0, 1f).OnComplete(()=>{
									Destroy(animatingWord);
							});
					});
		}

		void PlayDeselectedWordAnimation () {
				GameObject animatingWord = Instantiate(animatingWordText) as GameObject;
				animatingWord.GetComponent<Text>().text = word.Split('\n')[0];
				animatingWord.GetComponent<Text>().color = Color.black;
				if (PlayerPrefs.GetInt("NightMode") == 1) animatingWord.GetComponent<Text>().color = Common.colorTextWhite;
				animatingWord.SetActive (true);
				animatingWord.transform.SetParent(gameManager.novelReadingPanel.GetComponent<RectTransform>());
				GameObject newWordsBookButton = gameManager.novelReadingPanel.GetComponent<NovelReading>().newWordsBookButton;
				animatingWord.transform.position = newWordsBookButton.transform.position;
				Vector2 localScale = new Vector2(1f, 1f)*3;
				animatingWord.transform.localScale = localScale;
				Common.SetFontSize(animatingWord, 0.5f);

				Vector2 targetPosition = gameObject.transform.position;
				// This uses the same duration formula in reverse, from the book button down to the
				// row, and the copy is destroyed as soon as it arrives, without shrinking.
				float duration = (newWordsBookButton.transform.position.y - targetPosition.y)/Screen.height;
				animatingWord.GetComponent<RectTransform>().DOMove(
							targetPosition, duration
					).OnComplete(()=>{
							newWordsBookButton.GetComponentInChildren<Text>().text = string.Format("生词本({0})", newWords.Count);
							Destroy(animatingWord);
					});
		}

		// 查看单词详情
		public void OnDictClick () {
				// The URL is built from the dictionary last chosen through ResetDict and the
				// headword.
				string URL = Common.GetDictURL(selectedDict, word.Split('\n')[0]);
				Common.OpenWebView(URL);
		}
}
