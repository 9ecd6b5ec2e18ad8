/*
 * Shows one grammar section of a lesson part, with a detail view of the section text and a note
 * view where the user keeps one note per part. PlayInAnimation is the entry point: it resets
 * state, colors the controls and slides the panel in, and when the slide ends it splits the part's
 * text resource into dictSections and shows the section named by sectionIndex. The next and last
 * buttons move sectionIndex within the part, and a VIP check limits how far forward a user can go.
 * The option field switches between the two views. Notes are stored in PlayerPrefs under one key
 * per part and can be sent to a server, either from a button or when the panel is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Linq;

public class GrammarDetail : MonoBehaviour {
    public GameManager gameManager;
    public GameObject headerPanel;
    public GameObject headerText;
    public GameObject returnButton;

    public GameObject optionPanel;
    public GameObject detailButton;
    public GameObject noteButton;

    public GameObject detailScrollView;
    public GameObject detailText;

    public GameObject noteScrollView;
    public GameObject noteText;

    public GameObject noteInputPanel;
    public GameObject noteInputField;

    public GameObject allNoteButton;
    public GameObject noteSyncButton;
    public GameObject noteEditButton;

    public GameObject bottomPanel;
    public GameObject nextButton;
    public GameObject lastButton;

    public GameObject settingsButton;
    
    /// <summary>
    /// Lesson part number. It picks the text resource to load and the PlayerPrefs key for the note,
    /// and it becomes the prefix of every sectionIndex built by the next and last buttons.
    /// </summary>
    public int part = 0;
    /// <summary>
    /// Key of the form "part.section", for example "3.4". The number after the dot is parsed for
    /// navigation, and the whole key indexes both dict and dictSections.
    /// </summary>
    public string sectionIndex;
    /// <summary>
    /// Value written back to gameManager.display when the panel closes.
    /// </summary>
    public string displayFrom;
    /// <summary>
    /// Either "Detail" or "Note". The visibility and button-color methods do nothing for any other
    /// value.
    /// </summary>
    public string option;
    public string currentSection;
    /// <summary>
    /// Maps sectionIndex to the section title shown in the header. SetTexts indexes it directly, so
    /// it must contain the current key.
    /// </summary>
    public Dictionary<string, string> dict = null;
    /// <summary>
    /// Section body text keyed by "part.section", filled by SetDictSections from the part's
    /// resource file.
    /// </summary>
    Dictionary<string, string> dictSections = new Dictionary<string, string>();

    /// <summary>
    /// When true, the next end-edit replaces the note with the input instead of appending to it.
    /// </summary>
    bool isNoteInEdit = false;
    /// <summary>
    /// Set once a sync request has been sent, and cleared by every edit, so the automatic sync on
    /// return skips notes that have not changed.
    /// </summary>
    bool isNoteSynced = false;
    bool isNoteEdited = false;
    /// <summary>
    /// Counts entries into note view since InitParams. The stored note is loaded only on the first
    /// entry, so text shown later in the same visit is kept.
    /// </summary>
    int countInNote = 0;

    void Start () {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    void Update() {
	}

    /// <summary>
    /// Builds a new array on every access, so the loop in HideUIControls creates one array per
    /// iteration.
    /// </summary>
    public GameObject[] uIControls
    {
        get
        {
            return new GameObject[] { returnButton, headerText, lastButton, nextButton, settingsButton };
        }
    }

    void HideUIControls() {
        for (int i = 0; i < uIControls.Length; i++)
        {
            GameObject control = uIControls[i];
            control.SetActive(false);
        }
    }

    void SetTexts() {
        headerText.GetComponent<Text>().text = sectionIndex + " " + dict[sectionIndex];
        Common.SetFontSize(headerText, 0.48f);

        // option
        detailButton.GetComponentInChildren<Text>().text = "语法讲解";
        Common.SetFontSizeByPixel(detailButton, 58);

        noteButton.GetComponentInChildren<Text>().text = "语法笔记";
        Common.SetFontSizeByPixel(noteButton, 58);

        // bottom
        lastButton.GetComponentInChildren<Text>().text = "上一节";
        Common.SetFontSize(lastButton, 0.5f);
        nextButton.GetComponentInChildren<Text>().text = "下一节";
        Common.SetFontSize(nextButton, 0.5f);

        // note
        allNoteButton.GetComponentInChildren<Text>().text = "全部笔记";
        Common.SetFontSizeByPixel(allNoteButton, 53);
        noteSyncButton.GetComponentInChildren<Text>().text = "同步笔记";
        Common.SetFontSizeByPixel(noteSyncButton, 53);
        noteEditButton.GetComponentInChildren<Text>().text = "编辑笔记";
        Common.SetFontSizeByPixel(noteEditButton, 53);
        noteText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSizeByPixel(noteText, 53);
        noteInputField.GetComponent<InputField>().text = string.Empty;
        Common.SetInputFieldFontSize(noteInputField, 0.2f);
    }

    /// <summary>
    /// Splits the option panel evenly between the two buttons, side by side from the left. For
    /// example, a 1000-wide panel gives two 500-wide buttons with left insets 0 and 500.
    /// </summary>
    public void InitOptionButtonPositions() {
        GameObject[] buttons = new GameObject[] { detailButton, noteButton};

        float width = optionPanel.GetComponent<RectTransform>().rect.width;
        float height = optionPanel.GetComponent<RectTransform>().rect.height;

        float widthButton = width / buttons.Length;
        float heightButton = height;

        for (int i = 0; i < buttons.Length; i++) {
            GameObject button = buttons[i];
            button.SetActive(true);
            RectTransform buttonTransform = button.GetComponent<RectTransform>();
            buttonTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
            buttonTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
            buttonTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, i * widthButton, widthButton);
            buttonTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, heightButton);
        }
    }

    /// <summary>
    /// SetTexts runs first so the header shows the current title before it animates.
    /// </summary>
    public void PlayHeadersInAnimation() {
        SetTexts();
        
        GameObject[] controls = new GameObject[]{
            returnButton,
            headerText
        };

        for (int i = 0; i < controls.Length; i++) {
            controls[i].SetActive(true);
            Vector2 positionTemp = controls[i].transform.position;
            // Mirrors the control above the top edge at the same distance it sat below it. For
            // example, y 1800 on a 1920 screen becomes 2040, and the tween then brings it back to
            // 1800.
            controls[i].transform.position = new Vector2(positionTemp.x, Screen.height * 2 - positionTemp.y);
            controls[i].GetComponent<RectTransform>().DOMoveY(positionTemp.y, Common.durationGameControlsInAnimation);
        }
    }

    public void PlayBottomsInAnimation() {
        GameObject[] controls = new GameObject[]{
            lastButton,
            nextButton,
        };

        for (int i = 0; i < controls.Length; i++) {
            controls[i].SetActive(true);
            Vector2 positionTemp = controls[i].transform.position;
            // Mirrors the control below the bottom edge (y 120 becomes -120) before tweening back
            // to the saved y.
            controls[i].transform.position = new Vector2(positionTemp.x, -positionTemp.y);
            controls[i].GetComponent<RectTransform>().DOMoveY(positionTemp.y, Common.durationGameControlsInAnimation);
        }
    }

    public void PlaySettingsButtonInAnimation() {
        settingsButton.SetActive(true);
        settingsButton.transform.localScale = new Vector2(0, 0);
        // Grows from zero scale with OutBack easing, which overshoots slightly before settling at
        // 1.
        settingsButton.GetComponent<RectTransform>().DOScale(1, 0.8f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Returns the panel to detail view with no edit pending. isNoteSynced is left as it is.
    /// </summary>
    public void InitParams() {
        countInNote = 0;

        option = "Detail";

        isNoteEdited = false;
        isNoteInEdit = false;
    }

    public void SetControlsColor() {
        // Only the value 1 selects night mode. Any other value, including an unset key, uses the
        // day colors.
        int nightModeValue = PlayerPrefs.GetInt("NightMode");

        if (nightModeValue == 1) {
            // background
            headerPanel.GetComponent<Image>().color = Common.colorNight;
            gameObject.GetComponent<Image>().color = Common.colorNight;

            detailScrollView.GetComponent<Image>().color = Common.colorNight;
            noteScrollView.GetComponent<Image>().color = Common.colorNight;
            noteInputField.GetComponent<Image>().color = Common.colorNight;

            bottomPanel.GetComponent<Image>().color = Common.colorNight;

            // text
            allNoteButton.GetComponent<Image>().color = Common.colorNight;
            noteSyncButton.GetComponent<Image>().color = Common.colorNight;
            noteEditButton.GetComponent<Image>().color = Common.colorNight;

            noteText.GetComponent<Text>().color = Common.colorTextWhite;

            noteInputField.GetComponent<InputField>().placeholder.GetComponentInChildren<Text>().color = Common.colorTextWhite;
            noteInputField.GetComponent<InputField>().textComponent.GetComponent<Text>().color = Common.colorTextWhite;

            // other
            Common.ResetAlpha(returnButton, 0.5f);

            Common.ResetTextAlpha(detailButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(noteButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(allNoteButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(noteSyncButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(noteEditButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(lastButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(nextButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(headerText.GetComponent<Text>(), 0.5f);
            
            settingsButton.GetComponent<Image>().sprite = Resources.Load("menu1", typeof(Sprite)) as Sprite;
        }
        else {
            // background
            headerPanel.GetComponent<Image>().color = Common.colorWordImage;
            gameObject.GetComponent<Image>().color = Common.colorReadingBG;

            detailScrollView.GetComponent<Image>().color = Common.colorReadingBG;
            noteScrollView.GetComponent<Image>().color = Common.colorReadingBG;
            noteInputField.GetComponent<Image>().color = Color.white;

            bottomPanel.GetComponent<Image>().color = Common.colorWordImage;

            // text
            allNoteButton.GetComponent<Image>().color = Common.colorWordImage;
            noteSyncButton.GetComponent<Image>().color = Common.colorWordImage;
            noteEditButton.GetComponent<Image>().color = Common.colorWordImage;

            noteText.GetComponent<Text>().color = Common.colorTextBlack;

            noteInputField.GetComponent<InputField>().placeholder.GetComponentInChildren<Text>().color = Common.colorTextBlack;
            noteInputField.GetComponent<InputField>().textComponent.GetComponent<Text>().color = Common.colorTextBlack;

            // other
            Common.ResetAlpha(returnButton, 1f);

            Common.ResetTextAlpha(detailButton.GetComponentInChildren<Text>(), 1f);
            Common.ResetTextAlpha(noteButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetTextAlpha(allNoteButton.GetComponentInChildren<Text>(), 1f);
            Common.ResetTextAlpha(noteSyncButton.GetComponentInChildren<Text>(), 1f);
            Common.ResetTextAlpha(noteEditButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetTextAlpha(lastButton.GetComponentInChildren<Text>(), 1f);
            Common.ResetTextAlpha(nextButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetTextAlpha(headerText.GetComponent<Text>(), 1f);
            
            settingsButton.GetComponent<Image>().sprite = Resources.Load("menu", typeof(Sprite)) as Sprite;
        }

        // Called last so the option buttons get colors that match the mode just applied.
        SetOptionButtons();
    }

    /// <summary>
    /// The order matters here. InitParams sets option to "Detail" before SetControlsColor and
    /// SetScrollViewsVisibility read it, and the section text is built only after the slide
    /// finishes.
    /// </summary>
    public void PlayInAnimation() {
        SetTexts();

        HideUIControls();
        InitOptionButtonPositions();
        
        gameManager.display = "GrammarDetail";
        gameManager.HideBannerAd();

        gameObject.SetActive(true);

        InitParams();
        gameManager.AdjustRecordControlsPosition();
        SetControlsColor();
        SetScrollViewsVisibility();

        // Centers the panel one screen width to the left, off screen, so the 0.3-second tween to x
        // = width/2 slides it into view.
        Vector2 positionTemp = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = positionTemp;

        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
            gameManager.grammarItemDetailSelectPanel.SetActive(false);

            PlayHeadersInAnimation();
            PlayBottomsInAnimation();
            PlaySettingsButtonInAnimation();

            // dictSections must be filled before SetDetailText looks up sectionIndex. Otherwise
            // the lookup throws.
            SetDictSections();
            SetDetailText();

            Common.ResetScrollPosition(detailScrollView);
        });
    }

    /// <summary>
    /// Reapplies the theme colors, then renders the section body in the English text color, using
    /// the font and size saved in the reading settings.
    /// </summary>
    public void SetDetailText() {
        SetControlsColor();

        string colorEnglish = Common.GetEnglishColor();
        
        string font = PlayerPrefs.GetString("ReadingFont");
        // When no font or size has been saved yet, the first font and the second size in Common's
        // lists are used.
        if (font == string.Empty)
        {
            font = Common.fonts[0];
        }

        string fontSize = PlayerPrefs.GetString("FontSize");
        if (fontSize == string.Empty)
        {
            fontSize = Common.fontSizes[1];
        }

        int englishFontSize = Common.GetEnglishFontSize(font, fontSize);

        // Throws if the section key is absent, so SetDictSections must have run for the current
        // part.
        currentSection = dictSections[sectionIndex];

        detailText.GetComponent<Text>().text = "\n" + "<color=#" + colorEnglish + ">" + currentSection + "\n" + "</color>";
        Common.SetFontSizeByPixel(detailText, englishFontSize);
        detailText.GetComponent<Text>().font = Common.GetFontText(font).GetComponent<Text>().font;
    }

    /// <summary>
    /// Splits the part's text file into sections. Any line that starts with one or two digits, a
    /// dot and one or two digits begins a new section. The heading line is dropped and the rest of
    /// the section is stored under its number.
    /// </summary>
    void SetDictSections() {
        dictSections.Clear();

        string sectionsContent = (Resources.Load("Grammar/GrammarDetail" + part.ToString()) as TextAsset).text.Trim();
        Regex reg = new Regex("\\n\\d{1,2}\\.\\d{1,2}");

        // A newline is prefixed so a number on the very first line also matches. Each match index
        // in the prefixed string then equals the index in sectionsContent where that number
        // starts.
        MatchCollection mc = reg.Matches("\n" + sectionsContent);
        
        string sectionContent = string.Empty;
        for (int i = 0; i < mc.Count; i++) {
            if (i < mc.Count - 1) {
                // Example: for "1.1 Title\nbody\n1.2 Next\ntext", the matches are at 0 and 15.
                // Substring(0, 15) trims to "1.1 Title\nbody", and cutting at the first newline
                // gives "body" under the key "1.1".
                sectionContent = sectionsContent.Substring(mc[i].Index, mc[i+1].Index - mc[i].Index).Trim();
            }
            else {
                sectionContent = sectionsContent.Substring(mc[i].Index);
            }
            // Each section needs a newline after its heading. Without one, IndexOf returns -1 and
            // Substring throws.
            sectionContent = sectionContent.Substring(sectionContent.IndexOf("\n")).Trim();

            // Add throws on a repeated section number, so numbers must be unique within a file.
            dictSections.Add (mc[i].Value.Trim(), sectionContent);
        }
    }

    public void OnNextClick()
    {
        Common.PlaySoundAudio("button_click");

        // Takes the number after the dot, for example 4 from "3.4".
        int sectionNumber = int.Parse(sectionIndex.Split('.')[1]);

        int grammarItemLockedFrom = PlayerPrefs.GetInt("GrammarItemLockedFrom");
        // An unset value reads as 0 and is treated as 3.
        if (grammarItemLockedFrom == 0)
        {
            grammarItemLockedFrom = 3;
        }

        // The check runs before moving. With the default of 3, a non-VIP user can step from 2 to
        // 3, but pressing next on section 3 or later opens the VIP prompt.
        if (!Common.IsVIP() && sectionNumber >= grammarItemLockedFrom)
        {
            string userType = PlayerPrefs.GetString("UserType");

            string description = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有语法课程。";
            ShowVIPRegister(description);
            return;
        }

        // Treats dictSections.Count as the last section number, which assumes sections are
        // numbered 1 to Count without gaps.
        if (sectionNumber == dictSections.Count)
        {
            string wordSum = "已到本讲最后一节";
            Common.ShowMessage(gameManager.messageText, wordSum, Color.blue, 50, 3f);
            return;
        }

        sectionNumber++;
        sectionIndex = part.ToString() + "." + sectionNumber.ToString();

        // The header, note and body are refreshed together so all three follow the new
        // sectionIndex.
        SetTexts();
        SetNoteText();
        SetDetailText();
        Common.ResetScrollPosition(detailScrollView);
    }

    public void OnLastClick() {
        Common.PlaySoundAudio("button_click");

        int sectionNumber = int.Parse (sectionIndex.Split ('.') [1]);
        // Section 1 is the lower bound. No lock check is needed going backward.
        if (sectionNumber == 1) {
            string wordSum = "已到本讲第一节";
            Common.ShowMessage(gameManager.messageText, wordSum, Color.blue, 50, 3f);
            return;
        }

        sectionNumber--;
        sectionIndex = part.ToString() + "." + sectionNumber.ToString();

        SetTexts ();
        SetNoteText ();
        SetDetailText ();
        Common.ResetScrollPosition (detailScrollView);
    }

    void ShowVIPRegister(string description)
    {
        // Sets the VIP panel's GameManager and both source fields to this panel before showing it.
        VIPTipRegister vipTipRegister = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        vipTipRegister.gameManager = gameManager;
        vipTipRegister.from = "GrammarDetail";
        vipTipRegister.displayFrom = "GrammarDetail";
        vipTipRegister.SetTexts(description, 0.19f);
        vipTipRegister.PlayInAnimation();
    }

    void SetOptionButtons() {
        int nightModeValue = PlayerPrefs.GetInt("NightMode");

        // In night mode both buttons get the same color, so only day mode shows which option is
        // selected.
        Color colorSelect = Color.white;
        Color colorNotSelect = Color.white;
        if (nightModeValue == 1) {
            colorSelect = Common.colorNight;
            colorNotSelect = Common.colorNight;
        }
        else {
            colorSelect = Common.colorWordImage;
            colorNotSelect = Common.colorGray;
        }

        if (option == "Detail")
        {
            detailButton.GetComponent<Image>().color = colorSelect;
            noteButton.GetComponent<Image>().color = colorNotSelect;
        }
        if (option == "Note")
        {
            detailButton.GetComponent<Image>().color = colorNotSelect;
            noteButton.GetComponent<Image>().color = colorSelect;
        }
    }

    void SetScrollViewsVisibility() {
        if (option == "Detail")
        {
            detailScrollView.SetActive(true);
            noteScrollView.SetActive(false);

            bottomPanel.SetActive(true);
            noteInputPanel.SetActive(false);
        }
        if (option == "Note") {
            detailScrollView.SetActive(false);
            noteScrollView.SetActive(true);

            bottomPanel.SetActive(false);
            noteInputPanel.SetActive(true);
        }
    }

    // detail
    public void OnDetailClick() {
        Common.PlaySoundAudio("button_click");

        if (option == "Detail") {
            return;
        }

        option = "Detail";
        SetOptionButtons();
        SetScrollViewsVisibility();

        SetDictSections();
        SetDetailText();

        PlaySettingsButtonInAnimation();
        gameManager.AdjustRecordControlsPosition();
    }

    // note
    public void OnNoteClick() {
        Common.PlaySoundAudio("button_click");

        if (option == "Note")
        {
            return;
        }

        option = "Note";
        // The note is loaded only when this becomes 1, which is the first switch to note view
        // after InitParams.
        countInNote++;

        SetOptionButtons();
        SetScrollViewsVisibility();

        settingsButton.SetActive(false);
        // The settings button and recorder are hidden while notes are shown. OnDetailClick brings
        // the settings button back.
        gameManager.FadeOutRecorder();
        if (countInNote == 1) {
            SetNoteText();
        }
    }

    /// <summary>
    /// The stored value "norecord" is shown as an empty note. A missing key also gives an empty
    /// string, because GetString returns its empty default.
    /// </summary>
    public void SetNoteText()
    {
        string formattedNote = PlayerPrefs.GetString("GrammarNote" + part.ToString());
        if (formattedNote != "norecord") {
            noteText.GetComponent<Text>().text = formattedNote;
        }
        else {
            noteText.GetComponent<Text>().text = string.Empty;
        }

        Common.ResetScrollPosition(noteScrollView);
    }

    /// <summary>
    /// Any end of editing marks the note as edited and not yet synced, so the next automatic sync
    /// sends it.
    /// </summary>
    public void OnNoteInputFieldEndEdit() {
        isNoteSynced = false;
        isNoteEdited = true;

        // In edit mode the input replaces the whole note. Otherwise the input is appended as a new
        // line, or becomes the note if it was empty. Either way the result is saved under this
        // part's key.
        if (isNoteInEdit) {
            isNoteInEdit = false;

            string noteInput = noteInputField.GetComponent<InputField>().text;
            noteText.GetComponent<Text>().text = noteInput;
            noteInputField.GetComponent<InputField>().text = string.Empty;
            PlayerPrefs.SetString("GrammarNote" + part.ToString(), noteInput);
        }
        else {
            string noteInput = noteInputField.GetComponent<InputField>().text;
            noteInputField.GetComponent<InputField>().text = string.Empty;

            string noteText_New = noteText.GetComponent<Text>().text;
            if (noteText_New == string.Empty)
            {
                noteText_New = noteInput;
            }
            else
            {
                noteText_New = noteText_New + "\n" + noteInput;
            }
            noteText.GetComponent<Text>().text = noteText_New;
            PlayerPrefs.SetString("GrammarNote" + part.ToString(), noteText_New);
        }
    }

    public void OnNoteEditClick()
    {
        // Loads the full note into the input field, so the next end-edit overwrites the note
        // instead of appending to it.
        isNoteInEdit = true;
        string noteTextCurrent = noteText.GetComponent<Text>().text;
        noteInputField.GetComponent<InputField>().text = noteTextCurrent;
    }

    public void OnAllNoteClick()
    {

    }
    
    /// <summary>
    /// Manual sync. It checks VIP status, login, whether a note exists and network reachability, in
    /// that order, before sending the note.
    /// </summary>
    public void OnSyncClick() {
        if (!Common.IsVIP())
        {
            string userType = PlayerPrefs.GetString("UserType");
            string description = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可同步语法笔记至云服务器。";
            
            ShowVIPRegister(description);
            return;
        }

        // not loged in
        string userId = PlayerPrefs.GetString("UserId");
        // Without a user id the method returns without showing any message.
        if (userId == string.Empty)
        {
            return;
        }

        // get content
        string content = PlayerPrefs.GetString("GrammarNote" + part.ToString());

        // new note
        if (content == "norecord")
        {
            string partName = "尚未输入笔记。";
            Common.ShowMessage(gameManager.messageText, partName, Color.red, 50, 3f);
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable) {
            string messageText = "无法连接到网络，同步笔记失败，" + "\n" +
                "请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, messageText, Color.red, 50, 3f);
            return;
        }

        // Set before the request is sent, so the automatic sync on return skips this note unless
        // it is edited again.
        isNoteSynced = true;

        // formatted content
        content = Common.GetFormattedParamInUrl(content);

        string urlGrammarNote = Common.GetGrammarNoteSyncUrl(userId, part, content);
        // The color tag "Red" is what the two-argument SyncNote compares against when it reports
        // success.
        gameManager.GetComponent<Network>().GetFromWWW(urlGrammarNote, "Red", SyncNote);
    }

    /// <summary>
    /// Automatic sync run when the panel closes. It sends the note only if the user is logged in, a
    /// note exists, it was edited in this visit and it has not been synced since the last edit.
    /// Unlike OnSyncClick, it does not check VIP status.
    /// </summary>
    void SyncNote() {
        // not loged in
        string userId = PlayerPrefs.GetString("UserId");
        if (userId == string.Empty)
        {
            return;
        }

        // get content
        string content = PlayerPrefs.GetString("GrammarNote" + part.ToString());

        // not exist record
        if (content == "norecord")
        {
            return;
        }

        // no edit record
        if (!isNoteEdited)
        {
            return;
        }

        // don't syc repeatedly
        if (isNoteSynced)
        {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string messageText = "无法连接到网络，同步笔记失败，" + "\n" +
                "请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, messageText, Color.red, 50, 3f);
            return;
        }

        isNoteSynced = true;

        // formatted content
        content = Common.GetFormattedParamInUrl(content);

        string urlGrammarNote = Common.GetGrammarNoteSyncUrl(userId, part, content);
        gameManager.GetComponent<Network>().GetFromWWW(urlGrammarNote, "Red", SyncNote);
    }

    /// <summary>
    /// Reports only a trimmed "success" reply, in red or white depending on the tag. Any other
    /// reply, or any other tag, produces no message.
    /// </summary>
    void SyncNote(WWW www, string color) {
        string msg = www.text.Trim();
        if (msg == "success") {
            string messageText = "同步语法笔记成功！";

            if (color == "Red") {
                Common.ShowMessage(gameManager.messageText, messageText, Color.red, 50, 3f);
            }
            if (color == "White") {
                Common.ShowMessage(gameManager.messageText, messageText, Color.white, 50, 3f);
            }
        }
    }
    
    public void OnSettingsClick()
    {
        // Settings and return are ignored while the VIP prompt is showing.
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");
        ReadingSettings readingSettings = gameManager.readingSettingsPanel.GetComponent<ReadingSettings>();
        readingSettings.gameManager = gameManager;
        readingSettings.displayFrom = "GrammarDetail";
        readingSettings.Show();
    }

    public void OnReturnClick() {
        if (!IsClickValid())
        {
            return;
        }

        // reading settings
        ReadingSettings readingSettings = gameManager.readingSettingsPanel.GetComponent<ReadingSettings>();
        if (readingSettings.isShowing)
        {
            readingSettings.Hide();
            return;
        }

        // detail
        if (option == "Note")
        {
            // note edit
            string noteNew = noteText.GetComponent<Text>().text.Trim();
            // Saves the trimmed note shown on screen before switching to detail view.
            PlayerPrefs.SetString("GrammarNote" + part, noteNew);

            OnDetailClick();
            return;
        }

        // The sections are cleared so the next PlayInAnimation rebuilds them, possibly for a
        // different part.
        dictSections.Clear();

        // Runs the automatic sync before the panel is hidden.
        SyncNote();

        gameManager.grammarItemDetailSelectPanel.SetActive(true);

        detailText.GetComponent<Text>().text = string.Empty;
        noteText.GetComponent<Text>().text = string.Empty;

        gameManager.display = displayFrom;
        gameManager.AdjustRecordControlsPosition();
        // Slides the panel off to the left and deactivates it only when the slide finishes.
        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }

    bool IsClickValid()
    {
        if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return false;
        }
        return true;
    }
}
