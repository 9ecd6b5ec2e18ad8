/*
 * Shows a medal result panel as a chain of DOTween animations. The panel slides in from off-screen
 * left, then the medal picked by medalType pops in while medalMessage types out, and only after
 * the text finishes do the confirm, ranking and share buttons pop in. Each stage starts from the
 * previous tween's OnComplete, so the order is fixed. PlayInAnimation marks "Medal" as the
 * GameManager's display, and confirming slides the panel out and restores displayFrom, which the
 * caller sets beforehand.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Medal : MonoBehaviour {

	public GameManager gameManager;

	public GameObject titleText;
	public GameObject confirmButton;
	public GameObject rankingButton;
	public GameObject shareButton;

	public GameObject medalGoldImage;
	public GameObject medalSilverImage;
	public GameObject medalCopperImage;
	public GameObject medalMessageText;

	/// <summary>
	/// Compared case-sensitively against "Gold", "Silver" and "Copper" in GetMedalImage.
	/// </summary>
	public string medalType;
	public string displayFrom;
	public string medalMessage;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}

	void SetTexts(){
		titleText.GetComponent<Text> ().text = "英语消消乐";
		Common.SetFontSize (titleText, 0.7f);

		confirmButton.GetComponentInChildren<Text> ().text = "我知道了";
		Common.SetFontSize (confirmButton, 0.5f);

		rankingButton.GetComponentInChildren<Text> ().text = "排行榜";
		Common.SetFontSize (rankingButton, 0.6f);

		shareButton.GetComponentInChildren<Text> ().text = "分  享";
		Common.SetFontSize (shareButton, 0.6f);
	}

	public void PlayInAnimation(){

		gameManager.display = "Medal";

		gameObject.SetActive (true);
		// Everything but the title is hidden first, so a reopened panel replays from a blank state
		// instead of keeping buttons shown by the previous run.
		medalGoldImage.SetActive (false);
		medalSilverImage.SetActive (false);
		medalCopperImage.SetActive (false);
		medalMessageText.SetActive (false);
		confirmButton.SetActive (false);
		rankingButton.SetActive (false);
		shareButton.SetActive (false);

		SetTexts ();

		// Integer division: on a 1080x1920 screen the panel starts at (-540, 960), a full screen
		// width left of the x of 540 it then tweens to.
		Vector2 newPosition = new Vector2 (-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = newPosition;

		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f)    
			.OnComplete(() => {				
				PlayMedalAnimation();	
				PlayMedalTextAnimation();
			});  
	}

	void PlayMedalAnimation(){
		
		GameObject medalImage = this.GetMedalImage (medalType);
		medalImage.SetActive (true);
		// Starting from scale zero lets DOScale grow it to 1 over one second, with OutBack
		// overshooting past 1 before settling.
		medalImage.transform.localScale = new Vector2(0,0);
		medalImage.GetComponent<RectTransform> ().DOScale(1, 1f)
			.SetEase (Ease.OutBack);
	} 

	void PlayMedalTextAnimation(){
		medalMessageText.SetActive (true);
		// Cleared so DOText types medalMessage from empty over two seconds; its OnComplete is what
		// reveals the buttons.
		medalMessageText.GetComponent<Text>().text = string.Empty;
		Common.SetFontSize(medalMessageText, 0.21f);
		medalMessageText.GetComponent<Text>().DOText(medalMessage, 2f)
			.OnComplete(() => {				
				PlayConfirmButtonAnimation();
				PlayOtherButtonsAnimation();
			});
	}

	void PlayConfirmButtonAnimation(){
		confirmButton.SetActive (true);
		confirmButton.transform.localScale = new Vector2(0,0);
		confirmButton.GetComponent<RectTransform> ().DOScale(1, 1f)
			.SetEase (Ease.OutBack);
	} 

	void PlayOtherButtonsAnimation(){
		rankingButton.SetActive (true);
		shareButton.SetActive (true);

		rankingButton.transform.localScale = new Vector2(0,0);
		rankingButton.GetComponent<RectTransform> ().DOScale(1, 1f)
			.SetEase (Ease.OutBack);

		shareButton.transform.localScale = new Vector2(0,0);
		shareButton.GetComponent<RectTransform> ().DOScale(1, 1f)
			.SetEase (Ease.OutBack);
	}

	GameObject GetMedalImage(string medalType){
		switch(medalType){
		case "Gold":
			return medalGoldImage;
		case "Silver":
			return medalSilverImage;
		case "Copper":
			return medalCopperImage;
		}
		// Any other value, including null, matches no case and lands here.
		return null;
	}

	public void OnConfirmnClick(){
		
		Common.PlaySoundAudio ("button_click");

		// Returns to the same off-screen x it started from; display is switched back only once the
		// 0.3 second tween finishes.
		gameObject.GetComponent<RectTransform>().DOMoveX(- Screen.width / 2, 0.3f)    
			.OnComplete(() => {				
				gameManager.display = displayFrom;
			});  
	}

	public void OnRankingClick(){
		Common.PlaySoundAudio ("button_click");
		string userId = PlayerPrefs.GetString("UserId");

		Ranking ranking = gameManager.rankingPanel.GetComponent<Ranking>();
		ranking.gameManager = gameManager;
		// The medal panel is not hidden here, and "Medal" is recorded as where the ranking panel
		// came from.
		ranking.displayFrom = "Medal";
		ranking.PlayInAnimation ();
	}

	public void OnShareClick(){
		Common.PlaySoundAudio ("button_click");

		gameManager.ShareScreenshot(false);
	}
}
