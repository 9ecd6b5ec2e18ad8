/*
 * Runs the end-of-level panel. PlayInAnimation fills the title, tip and button labels from
 * gameManager.mode and builds one PassedWord button per word of the current level. It also records
 * the dictionary buttons' resting positions, then slides the panel down from above the game panel
 * and starts the medal animation when the slide ends. The dictionary buttons fan out from the
 * toggle button and collapse back into it, and dictsOut stops a show or hide from repeating.
 * Choosing a dictionary stores its key under the "Dict" preference and passes it to each word
 * button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pass : MonoBehaviour
{
  public GameManager gameManager;
  public GameObject scrollView;
  public GameObject passWordsTitleText;
  public GameObject tipText;
  public GameObject passedWordButton;
  public GameObject passedWordPanel;

  public GameObject dictButton;
  public GameObject dictYoudaoButton;
  public GameObject dictJinshanButton;
  public GameObject dictHaiciButton;
  public GameObject dictBingButton;
  public GameObject dictCambridge;
  public GameObject dictOxfordButton;
  
  public GameObject nextButton;
  public GameObject rankingButton;
  public GameObject shareButton;
  
  /// <summary>
  /// Kept in step with the object's active state by SetVisibility, PlayInAnimation and the
  /// completion of the fade-out in OnNextClick.
  /// </summary>
  public bool isShowing = false;
  /// <summary>
  /// True while the dictionary buttons are fanned out; ShowDictControls and HideDictControls return
  /// early when this already matches the requested state.
  /// </summary>
  private bool dictsOut = false;
  /// <summary>
  /// Blocks repeated Next taps until the fade-out callback clears it.
  /// </summary>
  private bool nextClicked = false;
  
  /// <summary>
  /// Resting world positions of dictControls, in the same index order, captured once.
  /// </summary>
  private List<Vector2> positions = new List<Vector2>();
  private List<GameObject> passedWordButtons = new List<GameObject>();

  // Start is called before the first frame update
  void Start() 
  {
  }

  // Update is called once per frame
  void Update()
  {
  }

  /// <summary>
  /// Builds a new array on each get, with the toggle button at index 0 and dictCambridge last;
  /// positions and the show/hide loops depend on this order.
  /// </summary>
  public GameObject[] dictControls
  {
    get
    {
      return new GameObject[] 
      {
        this.dictButton, 
        this.dictYoudaoButton, 
        this.dictJinshanButton,
        this.dictHaiciButton,
        this.dictBingButton, 
        this.dictCambridge, 
      };
    }
  }

  public void InitDictPositions()
  {
    // Filled only on the first call, so the resting positions survive the animations that later
    // move these buttons onto positions[0].
    if (this.positions.Count != 0) {
      return; 
    }
    for (int i = 0; i < dictControls.Length; i++)
    {
      this.positions.Add(this.dictControls[i].transform.position);
    }
  }

  private void InitDictsVisibility()
  {
    for (int i = 0; i < dictControls.Length; i++) 
    {
      this.dictControls[i].SetActive(false);  
    }
    // Only the toggle stays visible; the others appear when ShowDictControls runs.
    this.dictControls[0].SetActive(true);
  }

  public void SetVisibility(bool visible)
  {
    this.gameObject.SetActive(visible);
    this.isShowing = visible;
  }

  public void PlayInAnimation()
  {
    SetText();
    SetButtonText();
    SetWordButtons();
    // Must run before any show or hide, because those methods index positions.
    InitDictPositions();
    InitDictsVisibility();
    Common.PlaySoundAudio("word_over");

    this.isShowing = true;
    this.gameObject.SetActive(true);
    this.scrollView.SetActive(true);

    float width = Common.GetWidth(this.gameManager.gamePanel.GetComponent<RectTransform>());
    float height = Common.GetHight(this.gameManager.gamePanel.GetComponent<RectTransform>());
    float gameObjectHeight = this.gameManager.wordPassPanel.GetComponent<RectTransform>().rect.height;
    // The panel starts centred horizontally, with its centre half its height above the top edge.
    // For example, with width 1080, height 1920 and panel height 1000, it moves from (540, 2420)
    // to (540, 960).
    Vector3 initPosition = new Vector3(width / 2, height + gameObjectHeight / 2, 0);
    Vector3 endPosition = new Vector3(width / 2, height / 2, 0);
    this.gameObject.transform.position = initPosition;

    this.gameObject.transform.DOMove(
                                endPosition,
                                0.8f
    ).OnComplete(
        delegate()
        {
          // The medal animation starts only after the 0.8 s slide has finished.
          this.gameManager.mode.PlayMedalAnimation();
        }
    );
  }

  private void SetText()
  {
    List<string> wordNames = this.gameManager.mode.wordNamesCurrentLevel;
    int peopleCount = this.gameManager.mode.idleWordCount;
    string modeName = Common.GetModeName(this.gameManager.modeIndex).Replace(" ", string.Empty);
    // The format takes the level's word count and the mode name with its spaces removed.
    string text = string.Format("本关记忆{0}个{1}单词", wordNames.Count, modeName);
    this.passWordsTitleText.GetComponent<Text>().text = text;
    Common.SetFontSize(this.passWordsTitleText.gameObject, 0.55f);
    
    // The integer Random.Range excludes its upper bound, so the index always falls inside the tip
    // array.
    int tipIndex = Random.Range(0, Common.GetTipString().Length);
    text = "小贴士：" + Common.GetTipString()[tipIndex];
    this.tipText.GetComponent<Text>().text = text;
    Common.SetFontSize(tipText, 0.22f);
  }

  public void SetWordButtons()
  {
    List<string> wordNames = this.gameManager.mode.wordNamesCurrentLevel;
    var rowWidth = this.passedWordPanel.GetComponent<RectTransform>().rect.width;
    var width = rowWidth;
    // Each row is a third of the panel width tall. Row i sits at a top inset of 1.1 × distance ×
    // i. For a 600-wide panel, the rows start at 0, 220 and 440, are 200 tall, and have 20 between
    // them.
    var distance = rowWidth / 3;
    // This drops the references only; the old GameObjects are removed by DestroyPassedWordButtons
    // in OnNextClick.
    this.passedWordButtons.Clear();
    for (int i = 0; i < wordNames.Count; i++)
    {
      string wordName = wordNames[i];
      GameObject button = Instantiate(this.passedWordButton);
      this.passedWordButtons.Add(button);
      button.transform.SetParent(this.passedWordPanel.transform);
      button.SetActive(true);
      PassedWord passedWord = button.GetComponent<PassedWord>();
      passedWord.gameManager = this.gameManager;
      passedWord.SetFrequentImageVisibility();
      // The key saved by ResetDict is read here, so new buttons pick up the last chosen
      // dictionary; PlayerPrefs returns an empty string when it was never set.
      passedWord.ResetDict(PlayerPrefs.GetString("Dict"));
      passedWord.word = wordName;

      RectTransform rectTransform = button.GetComponent<RectTransform>();
      rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
      rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, width / 2);
      rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
      rectTransform.SetInsetAndSizeFromParentEdge(
          RectTransform.Edge.Top,
          (distance + distance / 10) * i, 
          distance
      );      
    }
    SetPassedWordButtonsText(true);
  }
  
  private void SetPassedWordButtonsText(bool mark)
  {
    for (int i = 0; i < this.passedWordButtons.Count; i ++)
    {
      var button = this.passedWordButtons[i];
      button.GetComponent<PassedWord>().SetButtonText(mark);
    }
  }

  private void SetButtonText()
  {
    // OnNextClick uses the same last-level comparison to choose between finishing and advancing.
    var nextButtonText = this.gameManager.mode.currentLevel == this.gameManager.mode.countLevel ? "完成" : "下一关";
    this.nextButton.GetComponentInChildren<Text>().text = nextButtonText;
    Common.SetFontSize(this.nextButton, 0.6f);
    
    this.rankingButton.GetComponentInChildren<Text>().text = "排行榜";
    Common.SetFontSize(this.rankingButton, 0.55f);
    
    this.shareButton.GetComponentInChildren<Text>().text = "分  享";
    Common.SetFontSize(this.shareButton, 0.55f);
  }

  public void OnNextClick()
  {
    if (this.nextClicked) {
      return;
    }
    this.nextClicked = true;
    Common.PlaySoundAudio("button_click");
    this.scrollView.SetActive(false);
    Common.PlayPanelFadeOutAnimation(this.gameObject).OnComplete(
      delegate() 
      {
        // Cleared inside the callback so that Next works again the next time the panel is shown.
        this.nextClicked = false;
        this.gameObject.SetActive(false);
        this.isShowing = false;
        
        Common.ResetPanelAlpha(this.gameObject, 1f);
        DestroyPassedWordButtons();
        // Achievements are submitted before either branch, on both the last level and earlier
        // ones.
        this.gameManager.GetComponent<Network>().SubmitAchievementToServer();

        if (this.gameManager.mode.currentLevel == this.gameManager.mode.countLevel)
        {
          this.gameManager.mode.ShowLevelsCompleteMessage();
        }
        else
        {
          this.gameManager.mode.EnterNextLevel();
        }
      }
    );
  }
  
  public void OnRankingClick()
  {
    Common.PlaySoundAudio("button_click");
    var userId = PlayerPrefs.GetString("UserId");
    // PlayerPrefs.GetString returns an empty string for a missing key, so a player without a
    // stored id gets the registration tip instead of the ranking.
    if (userId == string.Empty) 
    {
      var tipRegister = this.gameManager.tipPanelRegister.GetComponent<TipRegister>();
      tipRegister.gameManager = this.gameManager;
      tipRegister.displayFrom = "Game";
      tipRegister.Show();
    }
    else 
    {
      var ranking = this.gameManager.rankingPanel.GetComponent<Ranking>();
      ranking.gameManager = this.gameManager;
      ranking.displayFrom = "Game";
      ranking.PlayInAnimation();
    }
  }

  public void OnShareClick()
  {
    Common.PlaySoundAudio("button_click");
    this.gameManager.ShareScreenshot(true);
  }
  
  private void FadeOutPassedWordButtons()
  {
    for (int i = 0; i < this.passedWordButtons.Count; i ++)
    {
      var button = this.passedWordButtons[i];
      button.GetComponentInChildren<Image>().DOFade(0.0f, 0.3f);
    }
  }

  private void DestroyPassedWordButtons()
  {
    for (int i = 0; i < this.passedWordButtons.Count; i ++)
    {
      var button = this.passedWordButtons[i];
      Destroy(button);
    }
  }

  /// <summary>
  /// Saves the key for buttons built later and updates the buttons that already exist.
  /// </summary>
  private void ResetDict(string dict)
  {
    PlayerPrefs.SetString("Dict", dict);
    foreach (var button in this.passedWordButtons)
    {
      button.GetComponent<PassedWord>().ResetDict(dict);
    }
  }

  /// <summary>
  /// Each dictionary handler saves its key and then collapses the fan-out.
  /// </summary>
  public void OnDictYoudaoClick()
  {
    ResetDict("youdao");
    
    HideDictControls();
  }

  public void OnDictJinshanClick()
  {
    ResetDict("jinshan");

    HideDictControls();
  }

  public void OnDictHaiciClick()
  {
    ResetDict("haici");

    HideDictControls();
  }

  public void OnDictBingClick()
  {
    ResetDict("bing");

    HideDictControls();
  }

  public void OnDictOxfordClick()
  {
    ResetDict("oxford");
    
    HideDictControls();
  }

  public void OnDictCambridgeClick()
  {
    ResetDict("cambridge");

    HideDictControls();
  }

  /// <summary>
  /// Uses Unity's Android Java interop to call OpenWebview on the current activity, which only
  /// resolves on Android.
  /// </summary>
  private void ProcessDictClick(string url)
  {
    AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    obj_Activity.Call("OpenWebview", url);
  }

  public void OnDictClick()
  {
    Common.PlaySoundAudio("button_click");
    if (!this.dictsOut) 
    {
      ShowDictControls();
    }
    else 
    {
      HideDictControls();
    }
  }

  public void ShowDictControls()
  {
    if (this.dictsOut) 
    {
      return; 
    }
    this.dictsOut = true;
    var endPosition = this.positions[0];
    var duration = 0.1f; 
    // The last control's alpha is restored because HideDictControlsInTime fades it to zero.
    Common.ResetAlpha(this.dictControls[this.dictControls.Length - 1], 1.0f);
    for (int i = 1; i < dictControls.Length; i ++)
    {
      var dict = dictControls[i];
      dict.SetActive(true);
      // Each button starts at the toggle's position and travels out to its own resting position.
      dict.transform.position = endPosition;
      var position = this.positions[i];
      float d;
      if (i == 1)
      {
        d = duration;
      }
      else 
      {
        // The duration scales with the x distance, so the buttons move at the same speed. For
        // example, with positions[0].x = 100, positions[1].x = 200 and this x = 500, d = 0.1 × 400
        // / 100 = 0.4 s.
        d = duration * (position.x - endPosition.x) / (this.positions[1].x - endPosition.x);
      }
      dict.GetComponent<RectTransform>().DOMove(
        position, d
      ).OnComplete(
        delegate() 
        {
          Common.ResetAlpha(this.dictControls[this.dictControls.Length - 1], 1.0f);
        }
      );
    }
  }

  public void HideDictControls()
  {
    if (!this.dictsOut) 
    {
      return;
    }
    this.dictsOut = false;
    // A coroutine is used so the buttons can be collapsed one at a time with a delay between them.
    StartCoroutine(HideDictControlsInTime());
  }

  IEnumerator HideDictControlsInTime()
  {
    var durationUnit = 0.07f;
    var maxDuration = 0.7f;

    var endPosition = this.positions[0];
    // Walks from the last control down to index 1 with 0.07 s between steps. The last control
    // slides back over 0.7 s and then fades, while the others are hidden at once.
    for (int i = dictControls.Length - 1; i >= 1; i --)
    {
      var dict = dictControls[i];
      var startPosition = this.positions[i];
      if (i == dictControls.Length - 1) 
      {
        dict.GetComponent<RectTransform>().DOMove(
          this.positions[0], maxDuration
        ).OnComplete(
          delegate() 
          {
            dictControls[dictControls.Length - 1].GetComponent<Image>().DOFade(0.0f, 0.4f);
          }
        );
      }
      else 
      {
        dict.SetActive(false);
      }
      yield return new WaitForSeconds(durationUnit);
    }
  }
}
