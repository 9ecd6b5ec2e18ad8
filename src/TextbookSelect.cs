/*
 * Builds and shows the textbook list for one school level. Show and PlayInAnimation run the same
 * setup chain: map textbook codes to their preset buttons once, hide them all, then activate and
 * stack only the buttons whose code appears in Common.GetTextbooks(degree), configure each one's
 * TextbookOptionButton and label it. buttonsPanel is resized to fit the stack so the scroll view
 * can scroll. The up and down arrow images react to scrolling only for Primary. The return button
 * first closes any open grade panel before this screen is left.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class TextbookSelect : MonoBehaviour {
	
	public GameManager gameManager;
	
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject upImage;
	public GameObject downImage;
	public GameObject scrollView;
	public GameObject buttonsPanel;
	public GameObject rjButton;
	public GameObject raButton;
	public GameObject rjxqdButton;
	public GameObject ylButton;
	public GameObject wysButton;
	public GameObject bsdButton;
	public GameObject bjButton;
	public GameObject hjButton;
	public GameObject jkButton;
	public GameObject gzButton;
	public GameObject jjButton;
	public GameObject xsButton;
	public GameObject mjButton;
	public GameObject ljButton;
	public GameObject njButton;
	
	/// <summary>
	/// Maps each textbook code to its button. InitDictButtons fills it once, and GetButtons uses it
	/// to turn textbook entries into buttons.
	/// </summary>
	private Dictionary<string, GameObject> dictButtons = new Dictionary<string, GameObject>();

	public string displayFrom;
	
	public string degree;
	
	// Use this for initialization
	void Start () {
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void InitDictButtons() {
		// Dictionary.Add throws on a repeated key, and both Show and PlayInAnimation call this
		// method, so the map is filled only while it is empty.
		if (dictButtons.Count != 0) return;
		dictButtons.Add("rj", rjButton);
		dictButtons.Add("ra", raButton);
		dictButtons.Add("rjxqd", rjxqdButton);
		dictButtons.Add("yl", ylButton);
		dictButtons.Add("wys", wysButton);
		dictButtons.Add("bsd", bsdButton);
		dictButtons.Add("bj", bjButton);
		dictButtons.Add("hj", hjButton);
		dictButtons.Add("jk", jkButton);
		dictButtons.Add("gz", gzButton);
		dictButtons.Add("jj", jjButton);
		dictButtons.Add("xs", xsButton);
		dictButtons.Add("mj", mjButton);
		dictButtons.Add("lj", ljButton);
		dictButtons.Add("nj", njButton);
	}
	
	/// <summary>
	/// Every mapped button is hidden first, so buttons left active from a previous degree do not
	/// stay visible.
	/// </summary>
	private void SetButtonsInvisable() {
		foreach(KeyValuePair<string, GameObject> kvp in dictButtons) {
			kvp.Value.SetActive(false);
		}
	}
	
	private List<GameObject> GetButtons(string degree) {
		List<GameObject> buttons = new List<GameObject>();
		// The list comes from the degree field; the method argument is not read.
		List<string> textbooks = Common.GetTextbooks(this.degree);
		int i;
		for (i=0; i<textbooks.Count; i++) {
			// Only the text before the first dash is used as the map key. An entry whose prefix is
			// not in the map throws KeyNotFoundException.
			string version = textbooks[i].Split('-')[0];
			buttons.Add(dictButtons[version]);
		}
		return buttons;
	}
	
	private void SetTexts() {
		headerText.GetComponent<Text>().text = Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty) + "教材选择";
		Common.SetFontSize(headerText, 0.7f);
	}
	
    private void InitButtonsPosition() {
	    // All sizes follow the panel width. At width 620, buttons are 496 wide and 80 high, inset
	    // 62 from the left, with a 40 gap (about 61.5 for High), so button n sits 120n from the
	    // top.
	    float width = gameObject.GetComponent<RectTransform>().rect.width;
		float buttonWidth = width * 0.8f;
	    float buttonHeight = buttonWidth / 6.2f;
	    float buttonX = (width - buttonWidth) / 2;
	    float buttonSpace = buttonHeight / 2;
		if (degree == "High") {
			buttonSpace = buttonHeight / 1.3f;
		}
	    List<GameObject> buttons = GetButtons(degree);
	    for (int index = 0; index < buttons.Count; index++) {
			GameObject go = buttons[index];
	        go.SetActive(true);
			go.GetComponent<TextbookOptionButton>().gameManager = gameManager;
			go.GetComponent<TextbookOptionButton>().degree = degree;
			// The textbook code is the GameObject name with Button removed, so ljButton gives lj;
			// object names must keep that pattern.
			go.GetComponent<TextbookOptionButton>().textbook = go.name.Replace("Button", string.Empty);
	        
	        RectTransform rtf = go.GetComponent<RectTransform>();
	        rtf.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth); 
	        rtf.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);     
	        rtf.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, buttonX, buttonWidth);
	        rtf.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, index * (buttonHeight + buttonSpace), buttonHeight);
	    }
		
		// The gap after the last button is dropped: three buttons 80 high with 40 gaps give 3 *
		// 120 - 40 = 320.
		float buttonsPanelHeight = buttons.Count * (buttonHeight + buttonSpace) - buttonSpace;
		RectTransform buttonsPanelRtf = buttonsPanel.GetComponent<RectTransform>();
		buttonsPanelRtf.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonsPanelHeight);
	}
	
	private void SetButtonTexts() {
		List<GameObject> buttons = GetButtons(degree);
		for (int i=0; i<buttons.Count; i++) {
			GameObject go = buttons[i];
			string textbook = go.GetComponent<TextbookOptionButton>().textbook;
			string name = Common.GetTextBookName(textbook);
			if (degree == "Primary") {
				// For a start grade other than 3, 1 or 7, GetGradeNameStartFrom returns null,
				// which concatenates as empty text.
				name = name + "(" + GetGradeNameStartFrom(textbook) + "年级起)";
			} else {
				if (textbook == "hj" || textbook == "yl") {
					name += "牛津";
				}
				// The length test runs after any hj or yl suffix has been appended, so only names
				// that are three characters long at that point are spaced.
				if (name.Length == 3) {
					name = Common.GetInsertBlacksString(name);
				}
			}
			go.GetComponentInChildren<Text>().text = name;
			Common.SetFontSize(go);
		}
	}
	
	private string GetGradeNameStartFrom(string textbook) {
		List<string>  textbooks = Common.GetTextbooks(degree);
		int grade = Common.GetGradeStartFrom(textbooks, textbook);
		// Maps start grades 3, 1 and 7 to their numeral characters.
		if (grade == 3) return "三";
		if (grade == 1) return "一";
		if (grade == 7) return "七";
		return null;
	}
	
	public void PlayInAnimation() {
		InitDictButtons();
		SetButtonsInvisable();
		InitButtonsPosition();
		SetTexts();
		SetButtonTexts();
		// Records this screen in gameManager.display, the string that other panels compare
		// against.
		gameManager.display = "TextbookSelect";
		gameManager.HideBannerAd();
		gameObject.SetActive(true);
		// Only Primary starts with the down arrow showing; OnScrollViewValueChanged also ignores
		// every other degree.
		if (degree == "Primary") {
			upImage.SetActive(false);
			downImage.SetActive(true);
		} else {
			upImage.SetActive(false);
			downImage.SetActive(false);
		}
		
		// Places the panel half a screen left of the origin, off the left edge, then slides it to
		// the centre in 0.3 seconds. The scroll position is reset only when the tween ends.
		Vector2 v = new Vector2(-Screen.width/2, Screen.height/2);
		gameObject.transform.position = v;
		
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width/2, 0.3f).OnComplete(()=>{
			Common.ResetScrollPosition(scrollView);
		});
	}
	
	public void Show() {
		InitDictButtons();
		SetButtonsInvisable();
		InitButtonsPosition();
		SetTexts();
		SetButtonTexts();
		gameManager.display = "TextbookSelect";
		gameManager.HideBannerAd();
		gameObject.SetActive(true);
		upImage.SetActive(false);
		if (degree == "Primary") {
			downImage.SetActive(true);
		} else {
			downImage.SetActive(false);
		}
	}
	
	public void OnScrollViewValueChanged() {
		if (degree != "Primary") return;
		// The vertical scrollbar value is 1 at the top and 0 at the bottom. Near the bottom only
		// the up arrow shows, near the top only the down arrow, and in between both show.
		float value = scrollView.GetComponent<ScrollRect>().verticalScrollbar.value;
		if (value < 0.1f) {
			upImage.SetActive(true);
			downImage.SetActive(false);
		} else if (value > 0.9f) {
			upImage.SetActive(false);
			downImage.SetActive(true);
		} else {
			upImage.SetActive(true);
			downImage.SetActive(true);
		}
	}
	
	public void OnReturnClick() {
		// Grade panels are checked in the order 3, 4, 6, High, and only the first one found
		// showing is closed. A press that closes a panel returns without leaving this screen.
		GameObject go;
		go = gameManager.grades3SelectPanel;
		if (go.GetComponent<Grades3Select>().isShowing) {
			go.GetComponent<Grades3Select>().OnCloseClick();
			return;
		}
		go = gameManager.grades4SelectPanel;
		if (go.GetComponent<Grades4Select>().isShowing) {
			go.GetComponent<Grades4Select>().OnCloseClick();
			return;
		}
		go = gameManager.grades6SelectPanel;
		if (go.GetComponent<Grades6Select>().isShowing) {
			go.GetComponent<Grades6Select>().OnCloseClick();
			return;
		}
		go = gameManager.gradesHighSelectPanel;
		if (go.GetComponent<GradesHighSelect>().isShowing) {
			go.GetComponent<GradesHighSelect>().OnCloseClick();
			return;
		}
		// Symbol scenes in Words mode go back to the symbol detail panel; every other case goes
		// back to degree selection.
		if (gameManager.scene == "Symbol" && gameManager.symbolType == "Words") {
			gameManager.symbolDetailSelectPanel.GetComponent<SymbolDetailSelect>().Show();
		} else {
			gameManager.degreeSelectPanel.GetComponent<DegreeSelect>().Show();
		}
		// The previous panel is shown at once, while this one slides off to the left and is
		// deactivated when the 0.3 second tween completes.
		gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width/2, 0.3f).OnComplete(()=>{
			gameObject.SetActive(false);
		});
	}
}
