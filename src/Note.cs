/*
 * Shows and edits the note attached to one study item (a word, phrase, oral sentence, reading
 * passage, novel, joke or course), stored locally in PlayerPrefs and optionally uploaded to a
 * server. A caller sets gameManager, noteType, option and related fields, then calls
 * PlayInAnimation, which fills the labels, slides the panel in and loads the note through GetNote.
 * Edits from the input field are written back at once through SetNote, whose keys mirror
 * GetNote's. isNoteEdited and isNoteSynced track whether an upload is still due when OnReturnClick
 * closes the panel. A fan-out of dictionary buttons chooses which online dictionary
 * OnWordDictClick opens.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using DG.Tweening.Core;
using UnityEngine.Networking;

public class Note : MonoBehaviour
{
    public GameManager gameManager;

    public Mode mode;
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject wordButton;
    public GameObject wordDictButton;
    public GameObject noteScrollView;
    public GameObject noteText;
    public GameObject noteInputField;
    public GameObject noteSyncButton;
    public GameObject noteEditButton;

    public GameObject allNoteButton;

    public GameObject dictButton;
    public GameObject dictYoudaoButton;
    public GameObject dictJinshanButton;
    public GameObject dictHaiciButton;
    public GameObject dictBingButton;
    public GameObject dictCambridge;
    public GameObject dictOxfordButton;

    /// <summary>
    /// Rows searched by GetPhonogramAndTranslation and GetPhraseTranslation. Column positions come
    /// from Common's index constants, and for word types column 0 is compared with option.
    /// </summary>
    public List<String[]> words;
    /// <summary>
    /// Identifies the item the note belongs to and feeds both the storage key and the item label.
    /// For Reading it is the passage text, whose first line is the passage number; for Novel it is
    /// a key of gameManager.dictNovelModeParams.
    /// </summary>
    public string option;
    /// <summary>
    /// Key suffix for Oral notes in PlayerPrefs ("OralNote" + oralIndex). The sync URL instead uses
    /// the position of option in the oral panel's list.
    /// </summary>
    public int oralIndex;
    public string courseType;
    /// <summary>
    /// Value of gameManager.display to restore when the panel closes. It also selects which panel
    /// is refreshed after an edit.
    /// </summary>
    public string displayFrom;
    public string noteType;
    public bool isFromSearch;

    /// <summary>
    /// Screen positions of the dictionary controls, captured once at their layout spots. Index 0 is
    /// where the fan-out starts and where it collapses back to.
    /// </summary>
    private List<Vector2> positions = new List<Vector2>();
    /// <summary>
    /// True while the dictionary controls are fanned out. It stops ShowDictControls and
    /// HideDictControls from running twice in a row.
    /// </summary>
    private bool dictsOut;
    /// <summary>
    /// Set by OnNoteEditClick so that the next end-edit replaces the note instead of appending to
    /// it.
    /// </summary>
    private bool isNoteInEdit;
    /// <summary>
    /// Reset on each open and set by any end-edit. Both the automatic upload and the refresh of the
    /// origin panel on return depend on it.
    /// </summary>
    private bool isNoteEdited;
    /// <summary>
    /// Set just before a sync request goes out, so a later automatic SyncNote does not send the
    /// same note again. Any new edit clears it.
    /// </summary>
    private bool isNoteSynced;

    /// <summary>
    /// When true, the word note key also includes textbook, grade and term, so the same word gets a
    /// separate note for each book and term.
    /// </summary>
    public bool hasGrade;
    public string degree;
    public string textbook;
    public int grade;
    public int term;

    private void Start()
    {
        // The return button's size scales with the screen width.
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    private void Update()
    {

    }

    /// <summary>
    /// Built anew on each access. The order matters: index 0 is the toggle button whose position is
    /// the origin, and the last entry is the control that slides back and fades instead of being
    /// hidden at once.
    /// </summary>
    public GameObject[] dictControls
    {
        get
        {
            return new GameObject[] { dictButton, dictYoudaoButton, dictJinshanButton, dictBingButton, dictOxfordButton, dictCambridge };
        }
    }

    /// <summary>
    /// Runs only while positions is empty. The positions are therefore recorded on the first open,
    /// before ShowDictControls has moved anything, and later opens reuse them.
    /// </summary>
    void InitDictPositions()
    {
        if (positions.Count != 0)
        {
            return;
        }
        for (int i = 0; i < dictControls.Length; i++)
        {
            positions.Add(dictControls[i].transform.position);
        }
    }

    /// <summary>
    /// Hides every control in dictControls, then reactivates index 0, the toggle.
    /// </summary>
    void InitDictsVisibility()
    {
        for (int i = 0; i < dictControls.Length; i++)
        {
            dictControls[i].SetActive(false);
        }
        dictControls[0].SetActive(true);
    }

    /// <summary>
    /// Fills the header, button captions and item label for the current noteType. It clears the
    /// note text and input field so that nothing from the previous item shows before ShowNote runs.
    /// Each noteType branch is independent, and a type that matches none leaves the item label
    /// unchanged.
    /// </summary>
    void SetTexts()
    {
        this.headerText.GetComponent<Text>().text = GetHeaderText();
        Common.SetFontSize(this.headerText, 0.6f);

        this.allNoteButton.GetComponentInChildren<Text>().text = "全部笔记";
        Common.SetFontSize(this.allNoteButton, 0.42f);

        this.noteSyncButton.GetComponentInChildren<Text>().text = "同步笔记";
        Common.SetFontSize(this.noteSyncButton, 0.42f);

        this.noteEditButton.GetComponentInChildren<Text>().text = "编辑笔记";
        Common.SetFontSize(this.noteEditButton, 0.42f);

        this.noteText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSizeByPixel(this.noteText, 53);
        this.noteInputField.GetComponent<InputField>().text = string.Empty;
        Common.SetInputFieldFontSize(noteInputField, 0.2f);

        Common.SetFontSizeByPixel(this.wordButton, 50);
        if (noteType == "Word" || noteType == "Listening" || noteType == "Symbol")
        {
            string detail = GetPhonogramAndTranslation();
            // For example, with option "apple" and detail "/ˈæpl/#n. fruit", the label becomes
            // "<b>apple</b> /ˈæpl/" on one line and "n. fruit" on the next. When the word is not
            // found, detail is "#", so both parts are empty.
            this.wordButton.GetComponentInChildren<Text>().text = "<b>" + option + "</b> " + detail.Split('#')[0] + "\n" + detail.Split('#')[1];
        }
        if (noteType == "Phrase")
        {
            string translation = GetPhraseTranslation();
            // GetPhraseTranslation returns null when no row matches. Concatenating null adds
            // nothing, so only the phrase shows.
            this.wordButton.GetComponentInChildren<Text>().text = "<b>" + option + "</b> \n" + translation;
        }
        if (noteType == "Oral")
        {
            this.wordButton.GetComponentInChildren<Text>().text = option;
            this.wordDictButton.SetActive(false);
        }
        if (noteType == "Reading")
        {
            // The header line with the passage number is dropped and newlines are flattened to
            // spaces. At most the first 160 characters are shown after that.
            string passage = option.Substring(option.IndexOf('\n')).Trim().Replace("\n", " ");
            // The ellipsis is added whatever the passage length, and this label uses a smaller
            // font than the other types.
            this.wordButton.GetComponentInChildren<Text>().text = passage.Substring(0, Math.Min(160, passage.Length)) + "......";
            Common.SetFontSizeByPixel(this.wordButton, 42);
            this.wordDictButton.SetActive(false);
        }
        if (noteType == "Novel")
        {
            // option must be a key of dictNovelModeParams. The first space-separated token of its
            // value is shown under the title.
            string[] strs = gameManager.dictNovelModeParams[option].Split(' ');
            string type = strs[0];
            this.wordButton.GetComponentInChildren<Text>().text = "<size=55>" + option + "</size>\n<size=48>" + type + "</size>";
            this.wordDictButton.SetActive(false);
        }
        if (noteType == "Joke")
        {
            this.wordButton.GetComponentInChildren<Text>().text = "<size=55>笑话 " + option + "</size>";
            this.wordDictButton.SetActive(false);
        }
        if (noteType == "ListeningCourse" || noteType == "OralCourse")
        {
            this.wordButton.GetComponentInChildren<Text>().text = "<size=55>" + Common.GetCourseName(courseType) + "</size>";
            this.wordDictButton.SetActive(false);
        }
    }

    /// <summary>
    /// Returns an empty header for types outside the word, phrase and oral groups.
    /// </summary>
    string GetHeaderText()
    {
        string headerText = string.Empty;
        if (noteType == "Word" || noteType == "Listening" || noteType == "Symbol")
        {
            headerText = "单词笔记";
        }
        if (noteType == "Phrase")
        {
            headerText = "短语笔记";
        }
        if (noteType == "Oral")
        {
            headerText = "口语笔记";
        }
        return headerText;
    }

    /// <summary>
    /// Returns "phonogram#translation" for the first row whose column 0 equals option. With a null
    /// list, or with no matching row, the result is "#", which still splits into two empty parts in
    /// SetTexts.
    /// </summary>
    string GetPhonogramAndTranslation()
    {
        if (this.words == null)
        {
            return "#";
        }
        string result = string.Empty;
        string phonogram = string.Empty;
        for (int i = 0; i < words.Count; i++)
        {
            string[] strs = words[i];
            if (strs[0] == this.option)
            {
                result = strs[Common.indexOfTranslation];
                phonogram = strs[Common.indexOfPhonogram];
                break;
            }
        }
        return phonogram + "#" + result;
    }

    /// <summary>
    /// Linear search for the first row whose phrase column equals option; it returns null when none
    /// matches. words must be non-null here, unlike in GetPhonogramAndTranslation.
    /// </summary>
    string GetPhraseTranslation()
    {
        int indexOfPhrase = Common.indexOfPhrase;
        int indexOfPhraseTranslation = Common.indexOfPhraseTranslation;
        for (int i = 0; i < words.Count; i++)
        {
            string word = words[i][indexOfPhrase];
            if (word == option)
            {
                return words[i][indexOfPhraseTranslation];
            }
        }
        return null;
    }

    /// <summary>
    /// Reads the note from PlayerPrefs under a key built from noteType and the item. SetNote builds
    /// the same keys, so the two must change together. PlayerPrefs.GetString returns an empty
    /// string for a missing key, which callers show as an empty note.
    /// </summary>
    String GetNote()
    {
        string note = string.Empty;
        if (noteType == "Word" || noteType == "Listening" || noteType == "Symbol")
        {
            if (hasGrade)
            {
                // % 100 keeps only the last two digits of the mode index, so modeIndex 3 and 103
                // read the same key. With modeIndex 3, textbook "T", grade 4, term 1 and option
                // "apple", the key is "WordNote3T41apple".
                note = PlayerPrefs.GetString("WordNote" + (gameManager.modeIndex % 100) + textbook + grade + term + option);
            }
            else
            {
                note = PlayerPrefs.GetString("WordNote" + (gameManager.modeIndex % 100) + option);
            }
        }
        if (noteType == "Phrase")
        {
            note = PlayerPrefs.GetString("PhraseNote" + gameManager.modePhraseIndex + option);
        }
        if (noteType == "Oral")
        {
            note = PlayerPrefs.GetString("OralNote" + oralIndex);
        }
        if (noteType == "Reading")
        {
            // The passage number is the first line of option. For "12\nOnce upon..." it is 12, and
            // with modeReadingIndex 300 the key is "ReadingNote30012". option must contain a
            // newline: otherwise IndexOf returns -1 and Substring throws.
            int passageNumber = int.Parse(option.Substring(0, option.IndexOf('\n')));
            note = PlayerPrefs.GetString("ReadingNote" + gameManager.modeReadingIndex.ToString() + passageNumber.ToString());
        }
        if (noteType == "Novel")
        {
            note = PlayerPrefs.GetString("NovelNote" + option);
        }
        if (noteType == "Joke")
        {
            note = PlayerPrefs.GetString("JokeNote" + option);
        }
        if (noteType == "ListeningCourse" || noteType == "OralCourse")
        {
            note = PlayerPrefs.GetString("CourseNote" + courseType);
            // Falls back to a shared key only when no course-specific note exists. SetNote writes
            // only the course key, so once a course note is saved it takes precedence.
            if (note == string.Empty)
            {
                note = PlayerPrefs.GetString("ListeningExamNote");
            }
        }
        return note;
    }

    string GetNoteKeyForSearchWord()
    {
        for (int i = 0; i < Common.degrees.Count; i++)
        {
            string key = "WordNote" + i + option;
            string note = PlayerPrefs.GetString(key);
            if (note != null)
            {
                return key;
            }
        }
        return null;
    }

    /// <summary>
    /// Writes the note under the same key that GetNote reads, with no upload. The server copy is
    /// handled separately by SyncNote.
    /// </summary>
    void SetNote(string note)
    {
        if (noteType == "Word" || noteType == "Listening" || noteType == "Symbol")
        {
            if (hasGrade)
            {
                PlayerPrefs.SetString("WordNote" + (gameManager.modeIndex % 100) + textbook + grade + term + option, note);
            }
            else
            {
                PlayerPrefs.SetString("WordNote" + (gameManager.modeIndex % 100) + option, note);
            }
        }
        if (noteType == "Phrase")
        {
            PlayerPrefs.SetString("PhraseNote" + gameManager.modePhraseIndex + option, note);
        }
        if (noteType == "Oral")
        {
            PlayerPrefs.SetString("OralNote" + oralIndex, note);
        }
        if (noteType == "Reading")
        {
            int passageNumber = int.Parse(option.Substring(0, option.IndexOf('\n')));
            PlayerPrefs.SetString("ReadingNote" + gameManager.modeReadingIndex.ToString() + passageNumber.ToString(), note);
        }
        if (noteType == "Novel")
        {
            PlayerPrefs.SetString("NovelNote" + option, note);
        }
        if (noteType == "Joke")
        {
            PlayerPrefs.SetString("JokeNote" + option, note);
        }
        if (noteType == "ListeningCourse" || noteType == "OralCourse")
        {
            PlayerPrefs.SetString("CourseNote" + courseType, note);
        }
    }

    /// <summary>
    /// Entry point used by other panels after they set the fields above. Labels and the dictionary
    /// layout are prepared while the panel sits off screen at x = -width/2. The panel then slides
    /// to the centre over 0.3 s and loads the note text only when the tween completes.
    /// </summary>
    public void PlayInAnimation()
    {
        gameManager.display = "Note";
        gameManager.HideBannerAd();
        gameManager.FadeOutRecorder();

        this.SetTexts();
        // Must come before InitDictsVisibility and any fan-out, because the positions are taken
        // from the controls' current transforms.
        this.InitDictPositions();
        this.InitDictsVisibility();

        this.isNoteEdited = false;
        this.isNoteInEdit = false;

        this.gameObject.SetActive(true);
        dictButton.SetActive(false);

        // The sprite name is "dict" plus the saved dictionary choice, e.g. "dictyoudao". ResetDict
        // uses the same naming.
        wordDictButton.GetComponent<Image>().sprite = Resources.Load("dict" + PlayerPrefs.GetString("Dict"), typeof(Sprite)) as Sprite;

        Vector2 source = new Vector2(-Screen.width / 2, Screen.height / 2);
        this.gameObject.transform.position = source;
        this.gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
        {
            ShowNote();
        });
    }

    /// <summary>
    /// Plays audio only for word-like items; other types ignore the click.
    /// </summary>
    public void OnWordClick()
    {
        if (noteType == "Word" || noteType == "Listening" || noteType == "Symbol")
        {
            gameManager.PlayWordAudio(option, 0f, true);
        }
    }

    /// <summary>
    /// Stored notes may hold the two-character sequences backslash-n and backslash-t, which become
    /// real newlines and tabs, so "a\\nb" shows on two lines. A stored value of "norecord" is shown
    /// as empty. The scroll view is reset so that a long note starts at its top.
    /// </summary>
    public void SetNoteText()
    {
        string note = GetNote();
        note = note.Replace("\\n", "\n");
        note = note.Replace("\\t", "\t");
        if (note != "norecord")
        {
            noteText.GetComponent<Text>().text = note;
        }
        else
        {
            noteText.GetComponent<Text>().text = string.Empty;
        }
        Common.ResetScrollPosition(noteScrollView);
    }

    void ShowNote()
    {
        SetNoteText();
    }

    /// <summary>
    /// Called when the input field ends editing. In edit mode the field holds the whole note,
    /// copied in by OnNoteEditClick, and replaces it. Otherwise the field's text is appended as a
    /// new line: note "a" plus input "b" becomes "a\nb". Either way the result is saved at once and
    /// marked as edited but not synced.
    /// </summary>
    public void OnNoteInputFieldEndEdit()
    {
        isNoteEdited = true;
        isNoteSynced = false;
        if (isNoteInEdit)
        {
            isNoteInEdit = false;
            string note = noteInputField.GetComponent<InputField>().text;
            noteText.GetComponent<Text>().text = note;
            noteInputField.GetComponent<InputField>().text = string.Empty;
            SetNote(note);
        }
        else
        {
            string noteAddition = noteInputField.GetComponent<InputField>().text;
            noteInputField.GetComponent<InputField>().text = string.Empty;
            string note = noteText.GetComponent<Text>().text;
            if (note == string.Empty)
            {
                note = noteAddition;
            }
            else
            {
                note = note + "\n" + noteAddition;
            }
            noteText.GetComponent<Text>().text = note;
            SetNote(note);
        }
    }

    /// <summary>
    /// When the panel was opened from the notes list, hiding it simply uncovers that list.
    /// Otherwise the matching list panel is opened. Negative mode indices are first replaced with
    /// the start of each range (0, 100, 200, 300), so the list has a valid mode to show.
    /// </summary>
    public void OnAllNoteClick()
    {
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Note_AllNote");
        if (displayFrom == "Notes")
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(false);
        if (noteType == "ListeningCourse" || noteType == "OralCourse")
        {
            GameObject panel = gameManager.courseNotesPanel;
            CourseNotes courseNotes = panel.GetComponent<CourseNotes>();
            courseNotes.gameManager = gameManager;
            courseNotes.noteType = noteType;
            courseNotes.PlayInAnimation();
        }
        else
        {
            GameObject panel = gameManager.notesPanel;
            Notes notes = panel.GetComponent<Notes>();
            notes.gameManager = gameManager;
            if (gameManager.modeIndex < 0)
            {
                gameManager.modeIndex = 0;
            }
            if (gameManager.modeListeningIndex < 0)
            {
                gameManager.modeListeningIndex = 100;
            }
            if (gameManager.modePhraseIndex < 0)
            {
                gameManager.modePhraseIndex = 200;
            }
            if (gameManager.modeReadingIndex < 0)
            {
                gameManager.modeReadingIndex = 300;
            }
            notes.noteType = noteType;
            notes.displayFrom = displayFrom;
            notes.PlayInAnimation();
        }
    }

    /// <summary>
    /// Copies the visible note into the input field for a full rewrite. The change takes effect in
    /// OnNoteInputFieldEndEdit.
    /// </summary>
    public void OnNoteEditClick()
    {
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Note_NoteEdit");
        isNoteInEdit = true;
        string note = noteText.GetComponent<Text>().text;
        noteInputField.GetComponent<InputField>().text = note;
    }

    /// <summary>
    /// Manual upload; non-VIP users get the upgrade prompt instead. isNoteSynced is set before the
    /// request so that the automatic SyncNote on return will not resend it. The reply goes to the
    /// two-argument SyncNote with color "Red".
    /// </summary>
    public void OnSyncClick()
    {
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Note_Sync");
        if (!Common.IsVIP())
        {
            ShowVIPRegister();
            return;
        }
        string note = GetNote();
        if (note == "norecord")
        {
            string text = "尚未输入笔记。";
            Common.ShowMessage(gameManager.messageText, text, Color.red, 50, 3f);
        }
        else
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                string text = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
                Common.ShowMessage(gameManager.messageText, text, Color.red, 50, 3f);
                return;
            }
            isNoteSynced = true;
            string userId = PlayerPrefs.GetString("UserId");
            string url = GetSyncNoteUrl(userId, note);
            gameManager.GetComponent<Network>().GetFromWWW(url, "Red", SyncNote);
        }
    }

    /// <summary>
    /// Sets up the shared VIP prompt panel to return to this one and shows it. IsClickValid blocks
    /// the return button while the prompt is showing.
    /// </summary>
    void ShowVIPRegister()
    {
        string userType = PlayerPrefs.GetString("UserType");
        string text = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可同步备份笔记本至云服务器。";
        GameObject panel = gameManager.vipTipRegisterPanel;
        VIPTipRegister vipTipRegister = panel.GetComponent<VIPTipRegister>();
        vipTipRegister.gameManager = gameManager;
        vipTipRegister.from = "Note";
        vipTipRegister.displayFrom = "Note";
        vipTipRegister.SetTexts(text, 0.19f);
        vipTipRegister.PlayInAnimation();
    }

    /// <summary>
    /// Automatic upload, run when the panel closes. It returns quietly unless a user id exists, the
    /// user type is "VIP", a note exists, and the note was edited this session and not yet synced.
    /// Only the offline case shows a message.
    /// </summary>
    void SyncNote()
    {
        string userId = PlayerPrefs.GetString("UserId");
        if (userId == string.Empty)
        {
            return;
        }
        string userType = PlayerPrefs.GetString("UserType");
        if (userType != "VIP")
        {
            return;
        }
        string note = GetNote();
        if (note == "norecord")
        {
            return;
        }
        if (!isNoteEdited)
        {
            return;
        }
        if (isNoteSynced)
        {
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string text = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, text, Color.white, 50, 3f);
            return;
        }
        isNoteSynced = true;
        string url = GetSyncNoteUrl(userId, note);
        gameManager.GetComponent<Network>().GetFromWWW(url, "Red", SyncNote);
    }

    /// <summary>
    /// Callback for sync requests. Only a trimmed body of exactly "success" produces a message, and
    /// any other reply is ignored. color picks the message colour; values other than "Red" and
    /// "White" show nothing.
    /// </summary>
    void SyncNote(WWW www, string color)
    {
        string text = www.text.Trim();
        if (text == "success")
        {
            string sceneName = GetSceneName();
            string str = sceneName + "笔记成功同步至云服务器！";
            if (color == "Red")
            {
                Common.ShowMessage(gameManager.messageText, str, Color.red, 50, 3f);
            }
            if (color == "White")
            {
                Common.ShowMessage(gameManager.messageText, str, Color.white, 50, 3f);
            }
        }
    }

    /// <summary>
    /// Builds the upload URL from the same identifiers as the local key. option and note pass
    /// through GetFormattedParamInUrl before being placed in the URL.
    /// </summary>
    string GetSyncNoteUrl(string userId, string note)
    {
        string url = string.Empty;
        string formattedWord = Common.GetFormattedParamInUrl(option);

        if (noteType == "Word" || noteType == "Listening" || noteType == "Symbol")
        {
            if (hasGrade)
            {
                url = Common.GetWordGradeNoteSyncUrl(userId, gameManager.modeIndex % 100, textbook, grade, term, formattedWord, Common.GetFormattedParamInUrl(note));
            }
            else
            {
                url = Common.GetWordNoteSyncUrl(userId, (gameManager.modeIndex % 100), formattedWord, Common.GetFormattedParamInUrl(note));
            }
        }
        if (noteType == "Phrase")
        {
            url = Common.GetPhraseNoteSyncUrl(userId, gameManager.modePhraseIndex, formattedWord, Common.GetFormattedParamInUrl(note));
        }
        if (noteType == "Oral")
        {
            // The oral sync uses the position of option in the oral panel's list, not oralIndex.
            // IndexOf yields -1 if option is absent.
            int i = gameManager.oralPanel.GetComponent<Oral>().oralEnglishs.IndexOf(option);
            url = Common.GetOralNoteSyncUrl(userId, i, Common.GetFormattedParamInUrl(note));
        }
        if (noteType == "Reading")
        {
            int passageNumber = int.Parse(option.Substring(0, option.IndexOf('\n')));
            url = Common.GetReadingNoteSyncUrl(userId, gameManager.modeReadingIndex, passageNumber, Common.GetFormattedParamInUrl(note));
        }
        if (noteType == "ListeningCourse" || noteType == "OralCourse")
        {
            url = Common.GetCourseNoteSyncUrl(userId, courseType, Common.GetFormattedParamInUrl(note));
        }
        return url;
    }

    /// <summary>
    /// Prefix for the success message; it is empty for types outside the word, phrase and oral
    /// groups.
    /// </summary>
    string GetSceneName()
    {
        string sceneName = string.Empty;
        if (noteType == "Word" || noteType == "Listening" || noteType == "Symbol")
        {
            sceneName = "单词";
        }
        if (noteType == "Phrase")
        {
            sceneName = "短语";
        }
        if (noteType == "Oral")
        {
            sceneName = "口语";
        }
        return sceneName;
    }

    //return from scene
    public void OnReturnClick()
    {
        // Ignored while the VIP prompt is showing. If the dictionary controls are open, the first
        // click only collapses them and the panel stays.
        if (!IsClickValid())
        {
            return;
        }
        if (dictsOut)
        {
            HideDictControls();
            return;
        }

        // Started before the slide-out. The request goes through gameManager's Network component,
        // not through this panel.
        SyncNote();
        (base.gameObject.transform.GetComponent<RectTransform>() as RectTransform).DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
        {
            gameManager.display = displayFrom;
            wordButton.GetComponentInChildren<Text>().text = string.Empty;
            noteInputField.GetComponent<InputField>().text = string.Empty;
            gameManager.AdjustRecordControlsPosition();
            this.gameObject.SetActive(false);

            if (displayFrom == "Game" || displayFrom == "GameNewWords" || displayFrom == "Listening" || displayFrom == "ListeningNewWords"
                || displayFrom == "SymbolGame" || displayFrom == "SymbolGameNewWords" || displayFrom == "Phrase" || displayFrom == "PhraseNewWords"
                || displayFrom == "Oral" || displayFrom == "OralNewWords")
            {
                if (gameManager.display != "Welcome")
                {
                    gameManager.ShowBannerAd();
                }
            }

            // Origin panels are refreshed only when the note changed, so their note indicators
            // match the stored note. Notes and WordDetail sources are handled first and return
            // early, so the noteType checks below apply only to other sources.
            if (!isNoteEdited)
            {
                return;
            }
            else
            {
                if (displayFrom == "Notes")
                {
                    gameManager.notesPanel.GetComponent<Notes>().RefreshOptionButton(option);
                    return;
                }
                if (displayFrom == "WordDetail")
                {
                    gameManager.wordDetailPanel.GetComponent<WordDetail>().SetFloatingButtons();
                    return;
                }
                if (noteType == "Word")
                {
                    gameManager.gamePanel.GetComponent<Game>().SetNoteImage();
                    gameManager.wordPassPanel.GetComponent<WordPass>().gameManager = gameManager;
                    gameManager.wordPassPanel.GetComponent<WordPass>().RefreshPassedWordButton();
                }
                if (noteType == "Listening")
                {
                    gameManager.listeningPanel.GetComponent<Listening>().SetNoteImage();
                    gameManager.wordPassPanel.GetComponent<WordPass>().gameManager = gameManager;
                    gameManager.wordPassPanel.GetComponent<WordPass>().RefreshPassedWordButton();
                }
                if (noteType == "Symbol")
                {
                    gameManager.symbolGamePanel.GetComponent<SymbolGame>().SetNoteImage();
                    gameManager.wordPassPanel.GetComponent<WordPass>().gameManager = gameManager;
                    gameManager.wordPassPanel.GetComponent<WordPass>().RefreshPassedWordButton();
                }
                if (noteType == "Phrase")
                {
                    gameManager.phrasePanel.GetComponent<Phrase>().SetNoteImage();
                    gameManager.wordPassPanel.GetComponent<WordPass>().gameManager = gameManager;
                    gameManager.wordPassPanel.GetComponent<WordPass>().RefreshPassedWordButton();
                }
                if (noteType == "Oral")
                {
                    gameManager.oralPanel.GetComponent<Oral>().SetNoteImage();
                    gameManager.wordPassPanel.GetComponent<WordPass>().gameManager = gameManager;
                    gameManager.oralPassPanel.GetComponent<OralPass>().RefreshWordNoteButton();
                }
            }
        });
    }

    /// <summary>
    /// Opens the dictionary saved under "Dict" for option in a web view.
    /// </summary>
    public void OnWordDictClick()
    {
        string url = Common.GetDictURL(PlayerPrefs.GetString("Dict"), option);
        Common.OpenWebView(url);
    }

    /// <summary>
    /// Saves the chosen dictionary and updates the button icon. PlayInAnimation reads the same
    /// preference on the next open.
    /// </summary>
    void ResetDict(string dict)
    {
        PlayerPrefs.SetString("Dict", dict);
        wordDictButton.GetComponent<Image>().sprite = Resources.Load("dict" + dict, typeof(Sprite)) as Sprite;
    }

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
    /// Toggle for the dictionary fan-out; the click sound plays in both directions.
    /// </summary>
    public void OnDictClick()
    {
        Common.PlaySoundAudio("button_click");
        if (!dictsOut)
        {
            ShowDictControls();
        }
        else
        {
            HideDictControls();
        }
    }

    /// <summary>
    /// Each control from index 1 up starts at positions[0] and tweens to its recorded spot. The
    /// first takes 0.1 s, and the others scale by vertical distance so that all move at the same
    /// speed. With origin y 100, first target y 200 and a target y 400, the duration is 0.1 × 300 /
    /// 100 = 0.3 s. The last control's alpha is restored because hiding fades it to zero.
    /// </summary>
    public void ShowDictControls()
    {
        if (dictsOut)
        {
            return;
        }
        dictsOut = true;

        GameObject go;
        RectTransform rect;
        Vector2 from = positions[0];
        Vector2 to;
        float durationOfSelf;
        float durationUnit = 0.1f;

        Common.ResetAlpha(dictControls[dictControls.Length - 1], 1f);
        for (int i = 1; i < dictControls.Length; i++)
        {
            go = dictControls[i];
            rect = go.GetComponent<RectTransform>();
            go.SetActive(true);
            go.transform.position = from;
            to = positions[i];
            if (i == 1)
            {
                durationOfSelf = durationUnit;
            }
            else
            {
                durationOfSelf = durationUnit * (to.y - from.y) / (positions[1].y - from.y);
            }
            rect.DOMove(to, durationOfSelf).OnComplete(() =>
            {
                Common.ResetAlpha(dictControls[dictControls.Length - 1], 1f);
            });
        }
    }

    /// <summary>
    /// dictsOut is cleared before the coroutine starts, so a new show can begin while the collapse
    /// is still running.
    /// </summary>
    public void HideDictControls()
    {
        if (!dictsOut)
        {
            return;
        }
        dictsOut = false;

        StartCoroutine(HideDictControlsInTime());
    }

    /// <summary>
    /// Collapses from the last control down to index 1, one step every 0.07 s. Only the last
    /// control animates: it slides back to positions[0] over 0.7 s and then fades out over 0.4 s.
    /// The rest are deactivated at once, so with six controls the sweep takes five steps of 0.07 s.
    /// </summary>
    IEnumerator HideDictControlsInTime()
    {
        float durationUnit = 0.07f;
        float maxDuration = 0.7f;
        Vector2 to = positions[0];
        for (int i = dictControls.Length - 1; i >= 1; i--)
        {
            GameObject dict = dictControls[i];
            Vector2 from = positions[i];
            if (i == dictControls.Length - 1)
            {
                dict.GetComponent<RectTransform>().DOMove(positions[0], maxDuration).OnComplete(() =>
                {
                    dictControls[dictControls.Length - 1].GetComponent<Image>().DOFade(0, 0.4f);
                });
            }
            else
            {
                dict.SetActive(false);
            }
            yield return new WaitForSeconds(durationUnit);
        }
    }

    /// <summary>
    /// Returns false while the VIP prompt panel reports that it is showing.
    /// </summary>
    bool IsClickValid()
    {
        if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return false;
        }
        return true;
    }
}
