/*
 * Central MonoBehaviour that holds the app's shared state: word lists and per-mode parameter
 * tables loaded from Resources text assets, references to every UI panel, and progress values kept
 * in PlayerPrefs. Start seeds PlayerPrefs on first launch and calls ShowStudioLogo, which runs
 * InitParams to load local data and send server requests whose callbacks write PlayerPrefs, then
 * shows the welcome screen. Each screen method sets the display string, and Update uses it to
 * route the Escape key to that panel's OnReturnClick. InitMode adds Mode components chosen by
 * index and reads their counts from dictionaries that InitParams must fill first.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 游戏管理类，只有一个实例，用于管理整个程序的状态转换，控制特效，管理统计信息，连接服务器。
/// </summary>
public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// 游戏模式的索引
    /// </summary>
    public int modeIndex = -1;

    /// <summary>
    /// 听力游戏模式的索引
    /// </summary>
    public int modeListeningIndex = -1;

    /// <summary>
    /// 短语记忆游戏模式的索引
    /// </summary>
    public int modePhraseIndex = -1;

    /// <summary>
    /// 阅读游戏模式的索引
    /// </summary>
    public int modeReadingIndex = -1;

    /// <summary>
    /// 符号记忆模式的索引
    /// </summary>
    public int modeSymbolIndex = -1;

    /// <summary>
    /// 符号记忆游戏模式的索引
    /// </summary>
    public int modeSymbolGameIndex = -1;

    /// <summary>
    /// 符号重音游戏模式的索引
    /// </summary>
    public int modeSymbolAccentIndex = -1;

    /// <summary>
    /// Filled by InitWordsTotal with every word shorter than Common.wordLengthToSeperate - 1
    /// characters. It has no initializer in code; as a public serializable list, Unity supplies the
    /// instance.
    /// </summary>
    public List<string> subsetWordsTotal1;

    /// <summary>
    /// Filled by InitWordsTotal with words of exactly Common.wordLengthToSeperate characters. For
    /// example, with a separator length of 6, a 4-letter word goes to the first subset, a 6-letter
    /// word to this one, and words of 5 or of 7 or more letters go to neither.
    /// </summary>
    public List<string> subsetWordsTotal2;

    /// <summary>
    /// 整个单词库，可用于确认输入的单词是否已经存在
    /// </summary>
    public List<string> wordsTotal = new List<string>();

    /// <summary>
    /// 有发音的单词
    /// </summary>
    public List<string> wordsWithPronunication = new List<string>();

    /// <summary>
    /// 符号记忆游戏的参数
    /// </summary>
    public Dictionary<string, int> dictSymbolGameModeParams = new Dictionary<string, int>();

    /// <summary>
    /// 符号重音游戏的参数
    /// </summary>
    public Dictionary<string, int> dictSymbolAccentModeParams = new Dictionary<string, int>();

    /// <summary>
    /// 拼写记忆游戏的参数
    /// </summary>
    public Dictionary<string, int> dictWordModeParams = new Dictionary<string, int>();

    /// <summary>
    /// 听力游戏的参数
    /// </summary>
    public Dictionary<string, int> dictListeningModeParams = new Dictionary<string, int>();

    /// <summary>
    /// 短语记忆游戏的参数
    /// </summary>
    public Dictionary<string, int> dictPhraseModeParams = new Dictionary<string, int>();

    /// <summary>
    /// 阅读游戏的游戏的参数
    /// </summary>
    public Dictionary<string, int> dictReadingingModeParams = new Dictionary<string, int>();

    /// <summary>
    /// 小说的参数
    /// </summary>
    public Dictionary<string, string> dictNovelModeParams = new Dictionary<string, string>();

    /// <summary>
    /// 拼写记忆的教材参数（来自Grade目录）
    /// </summary>
    public Dictionary<string, int> dictWordGradeModeParams = new Dictionary<string, int>();

    /// <summary>
    /// 听力游戏的教材参数（来自Grade目录）
    /// </summary>
    public Dictionary<string, int> dictListeningGradeModeParams = new Dictionary<string, int>();

    /// <summary>
    /// 符号记忆游戏的教材参数（来自Grade目录）
    /// </summary>
    public Dictionary<string, int> dictSymbolGameGradeModeParams = new Dictionary<string, int>();

    /// <summary>
    /// 短语记忆的教材参数（来自Grade目录）
    /// </summary>
    public Dictionary<string, int> dictPhraseGradeModeParams = new Dictionary<string, int>();

    /// <summary>
    /// 学段生词
    /// </summary>
    public List<List<List<string>>> newWordsPrimaryGrade = new List<List<List<string>>>();

    /// <summary>
    /// 正在背的生词
    /// </summary>
    public List<List<string>> newWords = new List<List<string>>();

    /// <summary>
    /// 正在背的符号记忆生词
    /// </summary>
    public List<List<string>> newWordsSymbol = new List<List<string>>();

    /// <summary>
    /// 正在背的听力生词
    /// </summary>
    public List<List<string>> newWordsListening = new List<List<string>>();

    /// <summary>
    /// 正在背的短语记忆生词
    /// </summary>
    public List<List<string>> newWordsPhrase = new List<List<string>>();

    /// <summary>
    /// 正在背的阅读的生词
    /// </summary>
    public List<List<string>> newWordsReading = new List<List<string>>();

    /// <summary>
    /// 正在背的口语生词
    /// </summary>
    public List<string> newWordsOral = new List<string>();

    /// <summary>
    /// 学段拼写记忆生词
    /// </summary>
    public List<List<List<string>>> primaryGradeNewWords = new List<List<List<string>>>();

    /// <summary>
    /// 学段听力记忆生词
    /// </summary>
    public List<List<List<string>>> primaryGradeNewWordsListening = new List<List<List<string>>>();

    /// <summary>
    /// 学段符号记忆生词
    /// </summary>
    public List<List<List<string>>> primaryGradeNewWordsSymbol = new List<List<List<string>>>();

    /// <summary>
    /// 初学段拼写记忆生词
    /// </summary>
    public List<List<List<string>>> juniorGradeNewWords = new List<List<List<string>>>();

    /// <summary>
    /// 初学段听力记忆生词
    /// </summary>
    public List<List<List<string>>> juniorGradeNewWordsListening = new List<List<List<string>>>();

    /// <summary>
    /// 初学段符号记忆生词
    /// </summary>
    public List<List<List<string>>> juniorGradeNewWordsSymbol = new List<List<List<string>>>();

    /// <summary>
    /// 高学段拼写记忆生词
    /// </summary>
    public List<List<List<string>>> highGradeNewWords = new List<List<List<string>>>();

    /// <summary>
    /// 高学段听力记忆生词
    /// </summary>
    public List<List<List<string>>> highGradeNewWordsListening = new List<List<List<string>>>();

    /// <summary>
    /// 高学段符号记忆生词
    /// </summary>
    public List<List<List<string>>> highGradeNewWordsSymbol = new List<List<List<string>>>();

    /// <summary>
    /// 新概念拼写记忆生词
    /// </summary>
    public List<List<string>> nceGradeNewWords = new List<List<string>>();

    /// <summary>
    /// 新概念听力记忆生词
    /// </summary>
    public List<List<string>> nceGradeNewWordsListening = new List<List<string>>();

    /// <summary>
    /// 新概念短语记忆生词
    /// </summary>
    public List<List<string>> nceGradeNewWordsPhrase = new List<List<string>>();

    /// <summary>
    /// 新概念符号记忆生词
    /// </summary>
    public List<List<string>> nceGradeNewWordsSymbol = new List<List<string>>();

    /// <summary>
    /// 购买的产品，用于IOS平台
    /// </summary>
    public List<string> products = new List<string>();

    /// <summary>
    /// Track numbers the player has enabled. PlayBackgroundMusic appends one to "piano" to name the
    /// clip. InitBackgroundMusicIndexes loads the list from the '|'-separated
    /// BackgroundMusicIndexes pref, and SaveBackgroundMusicIndexes writes it back in the same form.
    /// </summary>
    public List<int> backgroundMusicIndexes = new List<int>();

    /// <summary>
    /// Target screen positions for the recorder controls, read by AdjustRecordControlsPosition:
    /// index 0 for recorderButton, 1 for recordPlayButton and 2 for recorderImage. While the list
    /// is empty, that method returns without showing the controls.
    /// </summary>
    public List<Vector2> originPositionsRecord = new List<Vector2>();

    public List<GameObject> pentagrams = new List<GameObject>();

    public List<GameObject> letterTexts = new List<GameObject>();

    /// <summary>
    /// Active game Mode for the word, listening, phrase, symbol game or accent scene. Each
    /// InitMode* call adds a new component to this GameObject with AddComponent and stores the
    /// newest one here.
    /// </summary>
    public Mode mode { get; set; }

    /// <summary>
    /// New-words Mode for the word scene. InitModeWord and InitModeNewWords both assign it, so the
    /// field holds whichever component was added last.
    /// </summary>
    public Mode modeNewWords { get; set; }

    /// <summary>
    /// New-words Mode for the symbol game. It is assigned by InitModeSymbolGame and by
    /// InitModeSymbolGameNewWords, with indexes 500-514 or 999.
    /// </summary>
    public Mode modeSymbolGameNewWords { get; set; }

    /// <summary>
    /// New-words Mode for symbol accent. It is assigned by InitModeSymbolAccent and by
    /// InitModeSymbolAccentNewWords, with indexes 600-614.
    /// </summary>
    public Mode modeSymbolAccentNewWords { get; set; }

    /// <summary>
    /// New-words Mode for listening. It is assigned by InitModeListening and by
    /// InitModeListeningNewWords, with indexes 100-114 or 999.
    /// </summary>
    public Mode modeListeningNewWords { get; set; }

    /// <summary>
    /// New-words Mode for phrases. It is assigned by InitModePhrase and by InitModePhraseNewWords,
    /// with indexes 200-214.
    /// </summary>
    public Mode modePhraseNewWords { get; set; }

    /// <summary>
    /// Reading Mode. It is kept apart from mode and is set either by InitModeReading (indexes
    /// 300-313) or by InitModeJoke. ReadingChooseLevel passes this field, not its own argument, to
    /// the reading level chooser.
    /// </summary>
    public Mode modeReading { get; set; }

    /// <summary>
    /// Symbol Mode set by InitModeSymbol for indexes 400-414. That method also gives it the current
    /// symbol category before building its containers.
    /// </summary>
    public Mode modeSymbol { get; set; }

    public GameObject studioLogoImage;

    public GameObject studioLogoBackgroundImage;

    /// <summary>
    /// Logo that ShareScreenshot pops in before capturing a screenshot and fades out afterwards.
    /// SetPanelsInvisible hides it.
    /// </summary>
    public GameObject screenshotLogoImage;

    /// <summary>
    /// 文本对象的引用
    /// </summary>
    public GameObject messageText;

    /// <summary>
    /// Dimming overlay behind dialogs. DarkenBackground activates it and fades its alpha up.
    /// BrightenBackground sets its alpha to 0 at once and deactivates it. ShowStudioLogo starts
    /// with it hidden.
    /// </summary>
    public GameObject bgImage;

    /// <summary>
    /// Recorder controls that AdjustRecordControlsPosition slides in from off-screen and
    /// FadeOutRecorder fades out. SetPanelsInvisible deactivates all of them on every screen
    /// change.
    /// </summary>
    public GameObject recorderButton;

    public GameObject recorderImage;

    public GameObject recordPlayButton;

    /// <summary>
    /// Word search button, slid in from the left edge by AdjustRecordControlsPosition and dimmed
    /// together with the recorder controls by SetRecorderAlpha.
    /// </summary>
    public GameObject wordSearchButton;

    /// <summary>
    /// Screen position the word search button slides to. On night-mode screens it is raised by a
    /// quarter of the screen height.
    /// </summary>
    public Vector2 originPositionWordSearchButton;

    public Vector2 originPositionWordSearchPanel;

    /// <summary>
    /// Name of the screen on view. Update compares it with fixed names to route Escape. UpdateScore
    /// uses it to choose which panel's score label to refresh. IsDisplayWithNightMode uses it to
    /// pick the control layout. A screen whose name is not in Update's list ignores Escape.
    /// </summary>
    public string display = "Welcome";

    public GameObject wordSearchPanel;

    /// <summary>
    /// While true, Escape closes the word search panel, and no screen-level handling runs for that
    /// key press.
    /// </summary>
    public bool isWordSearchShowing = false;

    public GameObject spellPanel;

    /// <summary>
    /// While true, Escape closes the spell panel before any screen-level handling; it is checked
    /// after the word search flag.
    /// </summary>
    public bool isSpellShowing = false;

    public GameObject symbolSelectPanel;

    public GameObject symbolOptionSelectPanel;

    public GameObject symbolOptionItemSelectPanel;

    public GameObject symbolDetailSelectPanel;

    public GameObject symbolWordsPanel;

    public GameObject symbolGamePanel;

    public GameObject symbolAccentPanel;

    public GameObject grammarSelectPanel;

    public GameObject grammarItemSelectPanel;

    public GameObject grammarItemDetailSelectPanel;

    public GameObject grammarDetailPanel;

    public GameObject grammarLevelChoosePanel;

    public GameObject grammarGamePanel;

    /// <summary>
    /// The welcome panel is not touched by SetPanelsInvisible. Welcome, ShowStudioLogo, ChooseLevel
    /// and ReadingChooseLevel activate it explicitly, so the level choosers sit above it.
    /// </summary>
    public GameObject welcomePanel;

    public GameObject degreeSelectPanel;

    /// <summary>
    /// The grade selection panels are closed through their own Hide methods in SetPanelsInvisible
    /// rather than with SetActive(false).
    /// </summary>
    public GameObject grades3SelectPanel;

    public GameObject grades4SelectPanel;

    public GameObject grades6SelectPanel;

    public GameObject gradesHighSelectPanel;

    public GameObject textbookSelectPanel;

    public GameObject nceSelectPanel;

    public GameObject levelChoosePanel;

    public GameObject newWordsLevelChoosePanel;

    public GameObject readingLevelChoosePanel;

    /// <summary>
    /// Game panel shared by the normal and new-words word games. Update sends Escape to it for both
    /// the "Game" and "GameNewWords" display names, and SetPanelsInvisible closes it through
    /// Game.Hide.
    /// </summary>
    public GameObject gamePanel;

    public GameObject tipLevelChoosePanel;

    public GameObject tipPanel;

    /// <summary>
    /// Tip panel that SetPanelsInvisible closes together with the plain tip panel on every screen
    /// change.
    /// </summary>
    public GameObject tipPanelScoreNotEnough;

    public GameObject settingsPanel;

    public GameObject soundSettingsPanel;

    public GameObject aboutPanel;

    public GameObject wordPassPanel;

    public GameObject wordDetailPanel;

    public GameObject oralPassPanel;

    public GameObject accountPanel;

    public GameObject accountInfoPanel;

    public GameObject rankingPanel;

    public GameObject medalPanel;

    public GameObject updateCityPanel;

    public GameObject musicSettingsPanel;

    public GameObject competitionSelectPanel;

    public GameObject wordCompetitionSelectPanel;

    public GameObject symbolCompetitionPanel;

    public GameObject wordCompetitionPanel;

    public GameObject oralCompetitionPanel;

    public GameObject competitionResultPanel;

    public GameObject competitionRankingPanel;

    public GameObject oralSelectPanel;

    public GameObject courseSelectPanel;

    public GameObject coursePanel;

    public GameObject oralLevelChoosePanel;

    public GameObject oralPanel;

    public GameObject oralNewWordsPanel;

    public GameObject listeningSelectPanel;

    public GameObject listeningExamPaperSelectPanel;

    public GameObject listeningExamPanel;

    public GameObject listeningExerciseSelectPanel;

    public GameObject listeningExercisePanel;

    public GameObject listeningPanel;

    public GameObject listeningCompetitionPanel;

    public GameObject phrasePanel;

    public GameObject phraseCompetitionPanel;

    public GameObject mePanel;

    public GameObject myWordsPanel;

    public GameObject myOralsPanel;

    public GameObject freePanel;

    public GameObject shareSelectPanel;

    public GameObject emailAddPanel;

    public GameObject nicknameModifyPanel;

    public GameObject passwordChangePanel;

    public GameObject upgradeTipPanel;

    public GameObject feedbackPanel;

    /// <summary>
    /// Two general message panels, both deactivated by SetPanelsInvisible.
    /// </summary>
    public GameObject messagePanel;

    public GameObject messagePanel1;

    public GameObject newWordsSelectPanel;

    public GameObject newWordsAddPanel;

    public GameObject newWordsPanel;

    public GameObject findPasswordPanel;

    public GameObject tipQuitAccountPanel;

    public GameObject tipDownloadPanel;

    public GameObject iapRegisterPanel;

    public GameObject vipTipRegisterPanel;

    public GameObject vipTipRenewPanel;

    public GameObject vipRegisterPanel;

    public GameObject vipAccountRegisterPanel;

    public GameObject tipAccountRegisterPanel;

    public GameObject tipPanelRegister;

    public GameObject adminPanel;

    public GameObject protocolPanel;

    public GameObject readingSelectPanel;

    public GameObject readingPanel;

    public GameObject readingNewWordsPanel;

    public GameObject notePanel;

    public GameObject noteSelectPanel;

    public GameObject notesPanel;

    public GameObject courseNotesPanel;

    public GameObject novelSelectPanel;

    public GameObject novelChapterSelectPanel;

    public GameObject novelReadingPanel;

    public GameObject readingSettingsPanel;

    public GameObject courseSettingsPanel;

    public GameObject fontText0;

    public GameObject fontText1;

    public GameObject fontText2;

    public GameObject fontText3;

    public GameObject fontText4;

    public GameObject fontText5;

    public GameObject fontText6;

    /// <summary>
    /// 游戏所在的场景名称
    /// </summary>
    public string scene;

    /// <summary>
    /// 生词的类型（Word, NewWords）
    /// </summary>
    public string newWordsType;

    /// <summary>
    /// 笔记的类型（Word, Listening, Symbol, Phrase, Oral, Reading, Joke, Novel, Course）
    /// </summary>
    public string noteType;

    /// <summary>
    /// 竞赛的类型（Word, Listening, Phrase, Symbol, Oral）
    /// </summary>
    public string competitionType;

    /// <summary>
    /// 符号分类的类型（Game, Animal, Bird, Insect, Fly, Fruit, Vegetable, Flower, Grass, Tree, Body, Vowel, Fraction, Percentage, Color, Fantasy, Traffic, Stationery, Letter, Numbber, Divination, Astroid, Transit, Exclamation, Comma, Full, Questionmark, Clock, Month, Week, Season, East, West, South, North, Center, Astronomy, Sky, Space, Spring, Summer, Autumn, Winter, Minerals, Ceramics, Energy, Power, Nature, Water, Earth, City, Online, Unit）
    /// </summary>
    public string symbol;

    /// <summary>
    /// 符号记忆的类型（Game, Accent）
    /// </summary>
    public string symbolType;

    /// <summary>
    /// 语法的部分索引（1, 2, 3, 4, 5, 6）
    /// </summary>
    public string grammarType;

    /// <summary>
    /// True during the short window after the first Escape on the welcome screen. A second Escape
    /// inside that window calls QuitGame. ShowQuitTip sets it, and it is cleared only when the
    /// tip's fade-out finishes.
    /// </summary>
    public bool quitValid;

    /// <summary>
    /// Text reading "press again to quit", shown and faded by ShowQuitTip. SetPanelsInvisible
    /// deactivates it.
    /// </summary>
    public GameObject quitTipText;

    /// <summary>
    /// GameObject whose AudioSource plays word pronunciations, from bundled clips as well as from
    /// downloaded or cached files. It is activated before each play.
    /// </summary>
    public GameObject audioManager;

    /// <summary>
    /// Its AudioSource is polled by PlayBackgroundMusic; a new track starts only when this source
    /// is not playing.
    /// </summary>
    public GameObject audioBackground;

    public GameObject audioMusic;

    public GameObject audioCourse;

    public GameObject audioRecorder;

    /// <summary>
    /// Set once in Start. QuitGame reports the whole minutes elapsed since this time.
    /// </summary>
    private DateTime startTime;

    /// <summary>
    /// Time the last interstitial was requested. ShowInterstitialAd refuses to show another until
    /// Common.minutesToShowInterstitialAd minutes have passed since then.
    /// </summary>
    public DateTime interstitialAdStartTime;

    /// <summary>
    /// Delay passed from PlayWordAudio to PlayAudioFromWWW. The latter runs later as a network
    /// callback and has no delay parameter, so each local play overwrites this shared value before
    /// it is used.
    /// </summary>
    private float playAudioDelay;

    public bool isNewWordsFromWelcome;

    public string deviceId;

    /// <summary>
    /// PlayBackgroundMusic starts a track only while this is true. Start sets it to false.
    /// </summary>
    public bool musicEnable;

    /// <summary>
    /// Background music setting loaded from the BackgroundMusic pref. The value "Off" stops
    /// PlayBackgroundMusic before it counts frames.
    /// </summary>
    public string backgroundMusic = "Off";

    /// <summary>
    /// Availability flag for background music: the stored pref at start, replaced by the server's
    /// flag when InitBackgroundMusic's reply arrives. A value of 0 disables playback entirely.
    /// </summary>
    public int backgroundMusicAvailable;

    /// <summary>
    /// Position in backgroundMusicIndexes of the next track to play. It wraps to 0 once it passes
    /// the end of the list.
    /// </summary>
    public int currentBackgroundMusicIndex;

    public bool keepAlive;

    /// <summary>
    /// 每帧的计数
    /// </summary>
    public int countUpdate;

    /// <summary>
    /// Unity entry point. Each platform branch seeds defaults through SetDefaultParamsOnFirstLaunch
    /// before calling ShowStudioLogo, because ShowStudioLogo runs InitParams, which reads those
    /// prefs. The branches are separate if statements, each guarded by its own platform check.
    /// </summary>
    private void Start()
    {
        // Session start time used by QuitGame to report the minutes played.
        startTime = DateTime.Now;
        // Starting the interstitial clock at launch means no interstitial can appear until
        // Common.minutesToShowInterstitialAd minutes into the session.
        interstitialAdStartTime = DateTime.Now;
        musicEnable = false;
        // Starting at 0 means the first background-track check waits a full 360 frames after
        // launch.
        countUpdate = 0;

        // 编辑器下的启动
        if (Common.IsEditor())
        {

            // Seeding runs first, so the fixed values written after it replace the seeded ones on
            // every editor launch, not just the first.
            SetDefaultParamsOnFirstLaunch();

            // Editor only: every editor launch rewrites the account keys and a set of progress
            // keys with fixed values. Editor sessions therefore start with a preset account id,
            // VIP months and preset unlocked levels.
            PlayerPrefs.SetString("UserId", "10000000000");
            PlayerPrefs.SetString("Password", "YOUR_PASSWORD");
            PlayerPrefs.SetInt("VIPMonths", 3);
            // These keys follow the same patterns that SetDefaultParamsOnFirstLaunch seeds. Words
            // use MaxLevel plus the degree index, listening uses 100 plus the index, phrase 200,
            // symbol game 500 and accent 600. The longer keys add a textbook code, grade and term,
            // as SetGradeMaxLevels builds them.
            PlayerPrefs.SetInt("MaxLevel0", 9);
            PlayerPrefs.SetInt("MaxLevel10", 400);
            PlayerPrefs.SetInt("ListeningMaxLevel100", 121);
            PlayerPrefs.SetInt("ListeningMaxLevel110", 400);
            PlayerPrefs.SetInt("MaxLevel1", 7);
            PlayerPrefs.SetInt("MaxLevel4", 230);
            PlayerPrefs.SetInt("MaxLevel10rj30", 16);
            PlayerPrefs.SetInt("MaxLevel10rj41", 30);
            PlayerPrefs.SetInt("MaxLevel10rj61", 36);
            PlayerPrefs.SetInt("ListeningMaxLevel10rj30", 10);
            PlayerPrefs.SetInt("PhraseMaxLevel200", 118);
            PlayerPrefs.SetInt("SymbolGameMaxLevel502", 99);
            PlayerPrefs.SetInt("SymbolGameMaxLevel500", 5);
            PlayerPrefs.SetInt("SymbolAccentMaxLevel600", 159);
            PlayerPrefs.SetInt("OralMaxLevel", 99);
            PlayerPrefs.SetInt("GrammarMaxLevel6", 46);
            PlayerPrefs.SetInt("ListeningExamListeningExamL49", 14);

            // Shared launch flow: hide everything, load parameters, then show the welcome screen.
            ShowStudioLogo();
        }

        // 安卓平台的启动
        if (Common.IsAndroid())
        {
            // The Android launch follows the same steps as the editor launch, without the preset
            // values.
            SetDefaultParamsOnFirstLaunch();
            ShowStudioLogo();
        }

        // IOS平台的启动
        if (Common.IsIPhone())
        {
            SetDefaultParamsOnFirstLaunch();
            // On iOS the purchase manager is created before the launch flow shows any screen.
            InitIAP();
            ShowStudioLogo();
        }
    }

    /// <summary>
    /// 创建渠道参数
    /// </summary>
    private void InitChannel()
    {
        // Stores a short channel code chosen by platform. StatNewInstallations reads it and skips
        // reporting when it is "editor". If no platform check matches, the stored code is empty.
        string channel = string.Empty;

        if (Common.IsEditor())
        {
            channel = "editor";
        }

        if (Common.IsAndroid())
        {
            channel = "op";
        }

        if (Common.IsIPhone())
        {
            channel = "as";
        }

        // Called on first launch and again from every ShowStudioLogo, so the stored channel always
        // matches the running platform.
        PlayerPrefs.SetString("Channel", channel);
    }

    /// <summary>
    /// 初始化内购管理器
    /// </summary>
    private void InitIAP()
    {
        // Only iOS has a native purchase manager; on other platforms this method does nothing.
        if (Common.IsIPhone())
        {
            IOSBridge.InitIAPManager();
        }
    }

    /// <summary>
    /// 初始化很多参数
    /// </summary>
    public void InitParams()
    {
        // Called once from ShowStudioLogo. Several of the calls below send server requests and
        // hand the replies to callback methods, so their results reach PlayerPrefs only when those
        // callbacks run. The loaders of local text assets and prefs finish before the next line
        // runs.
        CheckVIP();
        // Passing true limits the price request to once per calendar day.
        InitPriceString(true);
        UpdateVIPParams();
        InitBackgroundMusic();
        // Parses the stored list of enabled tracks into backgroundMusicIndexes; this runs on every
        // platform except iOS.
        InitBackgroundMusicIndexes();
        BackupVIPInfo();
        StatChannelBrand();
        InitRankingParams();
        InitSpellParams();
        StatNewInstallations();
        // Word lists and parameter dictionaries return early when already filled, so a repeated
        // InitParams keeps the first load instead of adding duplicate keys.
        InitWordsTotal();
        InitWordsWithPronunciation();
        // These dictionaries must be filled before any InitMode* call. Those calls look up keys
        // such as "CountLevel" + index, and a missing key throws KeyNotFoundException.
        InitSymbolGameModeParams();
        InitSymbolAccentModeParams();
        InitWordModeParams();
        InitListeningModeParams();
        InitPhraseModeParams();
        InitReadingModeParams();
        InitNovelModeParams();
        InitWordGradeModeParams();
        InitListeningGradeModeParams();
        InitSymbolGradeModeParams();
        InitPhraseGradeModeParams();
        // The per-degree new-word loaders clear their list before rebuilding it from PlayerPrefs.
        InitNewWords();
        InitNewWordsSymbol();
        InitNewWordsListening();
        InitNewWordsPhrase();
        InitNewWordsReading();
        InitNewWordsOral();
        // The textbook-based loaders from here on append to their fields without clearing them, so
        // each call adds another full set of textbook blocks.
        InitPrimaryGradeNewWords();
        InitPrimaryGradeNewWordsListening();
        InitPrimaryGradeNewWordsSymbol();
        InitJunoirGradeNewWords();
        InitJuniorGradeNewWordsListening();
        InitJuniorGradeNewWordsSymbol();
        InitHighGradeNewWords();
        InitHighGradeNewWordsListening();
        InitHighGradeNewWordsSymbol();
        InitNCEGradeNewWords();
        InitNCEGradeNewWordsListening();
        InitNCEGradeNewWordsSymbol();
        InitNCEGradeNewWordsPhrase();
        // The upgrade check runs last and queries the server only on editor and Android builds.
        ShowUpgradeTip();
    }

    /// <summary>
    /// 在第一次启动程序时初始化默认参数
    /// </summary>
    public void SetDefaultParamsOnFirstLaunch()
    {
        // The body runs only while the Launched pref is 0, which PlayerPrefs.GetInt returns for a
        // key that was never written. Setting it to 1 below turns every later call into a no-op,
        // so these values are first-run seeds, not resets.
        int launched = PlayerPrefs.GetInt("Launched");
        if (launched == 0)
        {
            // InitChannel runs first so the Channel pref exists before any statistics request
            // reads it.
            InitChannel();
            PlayerPrefs.SetInt("Launched", 1); // 标记启动状态
            PlayerPrefs.SetString("Dict", "cambridge");  // 默认使用剑桥
            // The starting score comes from Common.originalScore. UpdateScore later adds deltas to
            // this stored total.
            PlayerPrefs.SetInt("Score", Common.originalScore);
            // Pipe-separated list of channel codes. InitChannelsCloseAd replaces it with the
            // server's list at most once a day.
            PlayerPrefs.SetString("ChannelsCloseAd", "op|hw|jl");
            PlayerPrefs.SetInt("CloseAd", 0); // 关闭广告的时间点
            PlayerPrefs.SetInt("FastMode", 0); // 默认普通模式
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetFloat("WordVolumn", 1.0f);
            PlayerPrefs.SetFloat("SoundVolumn", 0.5f);
            PlayerPrefs.SetInt("Gold", 0);
            PlayerPrefs.SetInt("Silver", 0);
            PlayerPrefs.SetInt("Copper", 0);
            PlayerPrefs.SetString("NewWordsSelect", "Word");
            PlayerPrefs.SetString("CompletedSelect", "Word");
            PlayerPrefs.SetInt("NewWordsSynced", 0);
            PlayerPrefs.SetInt("EN", 0); // 默认单词显示中文

            PlayerPrefs.SetString("SpellType", "Word");
            // The Last...Date keys are stored as the text of DateTime.MinValue. Every once-per-day
            // check that compares them with today therefore treats them as long past and fires on
            // first use.
            PlayerPrefs.SetString("LastInitPriceDate", DateTime.MinValue.ToString());
            PlayerPrefs.SetString("LastStatDate", DateTime.MinValue.ToString());
            PlayerPrefs.SetString("LastShareDate", DateTime.MinValue.ToString());
            PlayerPrefs.SetString("LastIPLocationDate", DateTime.MinValue.ToString());
            PlayerPrefs.SetString("LastUpgradeTipDate", DateTime.MinValue.ToString());
            PlayerPrefs.SetString("LastValidationEmailTime", DateTime.MinValue.ToString());
            PlayerPrefs.SetString("LastVIPParamsUpdateDate", DateTime.MinValue.ToString());
            PlayerPrefs.SetString("LastCheckVIPDate", DateTime.MinValue.ToString());
            PlayerPrefs.SetString("LastInitChannelsCloseAdDate", DateTime.MinValue.ToString());
            PlayerPrefs.SetString("LastRankingDate", DateTime.MinValue.ToString());

            // Ranking intervals and list limits stay at these defaults until InitRankingParams'
            // callback replaces all four with server values.
            PlayerPrefs.SetInt("RankingFetchIntervalVIP", 10);
            PlayerPrefs.SetInt("RankingFetchIntervalCommon", 2880);
            PlayerPrefs.SetInt("MaxCountRankingItems", 300);
            PlayerPrefs.SetInt("MaxCountCompetitionRankingItems", 200);

            // Defaults for the LockedFrom thresholds. UpdateVIPParams' callback replaces
            // LevelLockedFrom, ReadingLevelLockedFrom and NovelChapterLockedFrom with server
            // values.
            PlayerPrefs.SetInt("SymbolOptionItemeLockedFrom", 2);
            PlayerPrefs.SetInt("GrammarItemLockedFrom", 2);
            PlayerPrefs.SetInt("LevelLockedFrom", 6);
            PlayerPrefs.SetInt("ReadingLevelLockedFrom", 3);
            PlayerPrefs.SetInt("NovelChapterLockedFrom", 1);
            PlayerPrefs.SetInt("CourseLockedFrom", 1);

            PlayerPrefs.SetString("NovelLanguageSwitch", "Both");
            // The default reading font and font size are Common.fonts[0] and Common.fontSizes[1],
            // so both lists must contain those indexes.
            PlayerPrefs.SetString("ReadingFont", Common.fonts[0]);
            PlayerPrefs.SetString("FontSize", Common.fontSizes[1]);
            PlayerPrefs.SetInt("CourseAudioPlayMode", 0);
            PlayerPrefs.SetInt("NightMode", 0);
            PlayerPrefs.SetInt("BackgroundMusicAvailable", 0);
            PlayerPrefs.SetString("BackgroundMusic", "Off");
            PlayerPrefs.SetFloat("BackgroundMusicVolumn", 0.39f);
            // Default enabled tracks. InitBackgroundMusicIndexes parses this '|' list into
            // backgroundMusicIndexes, and SaveBackgroundMusicIndexes writes the same format back.
            PlayerPrefs.SetString("BackgroundMusicIndexes", "0|1|2|3");
            PlayerPrefs.SetFloat("CourseVolumn", 0.8f);
            PlayerPrefs.SetInt("CourseRecordTime", 10);
            PlayerPrefs.SetInt("CourseTimeSteps", 2);
            PlayerPrefs.SetInt("CourseSentenceSteps", 1);
            PlayerPrefs.SetInt("SpellRandomPosition", 0);
            // Default spell limit. UpdateVIPParams' callback replaces it with field 6 of the
            // server reply.
            PlayerPrefs.SetInt("MaxSpellTimes", 3000);

            // One set of level keys per entry in Common.degrees. Each skill adds its own offset to
            // the degree index: words 0, listening 100, phrase 200, symbol game 500. Degree 3
            // therefore gets MaxLevel3, ListeningMaxLevel103, PhraseMaxLevel203 and
            // SymbolGameMaxLevel503. Reading (300) and accent (600) keys are not seeded here.
            for (int i = 0; i < Common.degrees.Count; i++)
            {
                #region Word
                // Both max and last level start at 1, so only the first level of each degree is
                // reached at first.
                PlayerPrefs.SetInt("MaxLevel" + i, 1);
                PlayerPrefs.SetInt("LastLevel" + i, 1);
                PlayerPrefs.SetString("LastWordTipDate" + i, DateTime.MinValue.ToString());
                #endregion Word

                #region Listening
                PlayerPrefs.SetInt("ListeningMaxLevel" + (i + 100), 1);
                PlayerPrefs.SetInt("ListeningLastLevel" + (i + 100), 1);
                #endregion Listening

                #region Phrase
                PlayerPrefs.SetInt("PhraseMaxLevel" + (i + 200), 1);
                PlayerPrefs.SetInt("PhraseLastLevel" + (i + 200), 1);
                #endregion Phrase

                #region SymbolGame
                PlayerPrefs.SetInt("SymbolGameMaxLevel" + (i + 500), 1);
                PlayerPrefs.SetInt("SymbolGameLastLevel" + (i + 500), 1);
                #endregion SymbolGame

                // The tip dates use the same offsets as the level keys and start at
                // DateTime.MinValue, so the first tip check for each degree fires.
                PlayerPrefs.SetString("LastListeningTipDate" + (i + 100), DateTime.MinValue.ToString());
                PlayerPrefs.SetString("LastPhraseTipDate" + (i + 200), DateTime.MinValue.ToString());
                PlayerPrefs.SetString("LastSymbolGameTipDate" + (i + 500), DateTime.MinValue.ToString());
            }

            // Oral progress uses a single pair of keys rather than one per degree.
            PlayerPrefs.SetInt("OralLastLevel", 1);
            PlayerPrefs.SetInt("OralMaxLevel", 1);
            PlayerPrefs.SetString("LastOralTipDate", DateTime.MinValue.ToString());
        }
    }

    /// <summary>
    /// 播放背景乐，处理返回键
    /// </summary>
    private void Update()
    {
        // Background music is polled every frame before the key check, so music timing does not
        // depend on key handling.
        PlayBackgroundMusic();

        // Everything below handles Escape only; Unity also reports the Android back button as
        // KeyCode.Escape.
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }

        // Overlays are checked before display, so Escape closes the word search or spell overlay
        // and leaves the screen beneath it in place.
        if (isWordSearchShowing)
        {
            wordSearchPanel.GetComponent<WordSearchPanel>().OnHideClick();
            return;
        }

        if (isSpellShowing)
        {
            spellPanel.GetComponent<Spell>().OnHideClick();
            return;
        }

        // On the welcome screen, the first Escape shows the quit tip and sets quitValid; a second
        // Escape before the tip fades calls QuitGame. This branch has no return, and no later
        // comparison matches "Welcome".
        if (display == "Welcome")
        {
            if (quitValid)
            {
                QuitGame();
            }

            ShowQuitTip();
        }

        // Each branch below hands Escape to the panel named by display and returns. The panel's
        // OnReturnClick decides which screen comes next. A new screen needs a branch here with its
        // display name, or Escape does nothing on it.
        if (display == "DegreeSelect")
        {
            degreeSelectPanel.GetComponent<DegreeSelect>().OnReturnClick();
            return;
        }

        if (display == "TextbookSelect")
        {
            textbookSelectPanel.GetComponent<TextbookSelect>().OnReturnClick();
            return;
        }

        if (display == "SymbolSelect")
        {
            symbolSelectPanel.GetComponent<SymbolSelect>().OnReturnClick();
            return;
        }

        if (display == "SymbolOptionItemSelect")
        {
            symbolOptionItemSelectPanel.GetComponent<SymbolOptionItemSelect>().OnReturnClick();
            return;
        }

        if (display == "SymbolDetailSelect")
        {
            symbolDetailSelectPanel.GetComponent<SymbolDetailSelect>().OnReturnClick();
            return;
        }

        if (display == "SymbolWords")
        {
            symbolWordsPanel.GetComponent<SymbolWords>().OnReturnClick();
            return;
        }

        // The normal and new-words variants of the symbol game share one panel, so both display
        // names route to it.
        if (display == "SymbolGame" || display == "SymbolGameNewWords")
        {
            symbolGamePanel.GetComponent<SymbolGame>().OnReturnClick();
            return;
        }

        // The accent game also shares one panel between its normal and new-words display names.
        if (display == "SymbolAccent" || display == "SymbolAccentNewWords")
        {
            symbolAccentPanel.GetComponent<SymbolAccent>().OnReturnClick();
            return;
        }

        if (display == "GrammarSelect")
        {
            grammarSelectPanel.GetComponent<GrammarSelect>().OnReturnClick();
            return;
        }

        if (display == "GrammarItemSelect")
        {
            grammarItemSelectPanel.GetComponent<GrammarItemSelect>().OnReturnClick();
            return;
        }

        if (display == "GrammarItemDetailSelect")
        {
            grammarItemDetailSelectPanel.GetComponent<GrammarItemDetailSelect>().OnReturnClick();
            return;
        }

        if (display == "GrammarDetail")
        {
            grammarDetailPanel.GetComponent<GrammarDetail>().OnReturnClick();
            return;
        }

        if (display == "GrammarLevelChoose")
        {
            grammarLevelChoosePanel.GetComponent<GrammarLevelChoose>().OnReturnClick();
            return;
        }

        if (display == "GrammarGame")
        {
            grammarGamePanel.GetComponent<GrammarGame>().OnReturnClick();
            return;
        }

        if (display == "NCESelect")
        {
            nceSelectPanel.GetComponent<NCESelect>().OnReturnClick();
            return;
        }

        if (display == "LevelChoose")
        {
            levelChoosePanel.GetComponent<LevelChoose>().OnReturnClick();
            return;
        }

        if (display == "NewWordsLevelChoose")
        {
            newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>().OnReturnClick();
            return;
        }

        if (display == "ReadingLevelChoose")
        {
            readingLevelChoosePanel.GetComponent<ReadingLevelChoose>().OnReturnClick();
            return;
        }

        if (display == "Settings")
        {
            settingsPanel.GetComponent<Settings>().OnReturnClick();
            return;
        }

        if (display == "MusicSettings")
        {
            musicSettingsPanel.GetComponent<MusicSettings>().OnReturnClick();
            return;
        }

        if (display == "About")
        {
            aboutPanel.GetComponent<About>().OnReturnClick();
            return;
        }

        if (display == "WordDetail")
        {
            wordDetailPanel.GetComponent<WordDetail>().OnReturnClick();
            return;
        }

        // The word game panel serves both the level game and the new-words game.
        if (display == "Game" || display == "GameNewWords")
        {
            gamePanel.GetComponent<Game>().OnReturnClick();
            return;
        }

        if (display == "ListeningSelect")
        {
            listeningSelectPanel.GetComponent<ListeningSelect>().OnReturnClick();
            return;
        }

        if (display == "ListeningExamPaperSelect")
        {
            listeningExamPaperSelectPanel.GetComponent<ListeningExamPaperSelect>().OnReturnClick();
            return;
        }

        if (display == "ListeningExam")
        {
            listeningExamPanel.GetComponent<ListeningExam>().OnReturnClick();
            return;
        }

        if (display == "ListeningExerciseSelect")
        {
            listeningExerciseSelectPanel.GetComponent<ListeningExerciseSelect>().OnReturnClick();
            return;
        }

        if (display == "ListeningExercise")
        {
            listeningExercisePanel.GetComponent<ListeningExercise>().OnReturnClick();
            return;
        }

        // The listening panel serves both its normal and new-words display names; the phrase
        // branch below does the same.
        if (display == "Listening" || display == "ListeningNewWords")
        {
            listeningPanel.GetComponent<Listening>().OnReturnClick();
            return;
        }

        if (display == "Phrase" || display == "PhraseNewWords")
        {
            phrasePanel.GetComponent<Phrase>().OnReturnClick();
            return;
        }

        if (display == "Account")
        {
            accountPanel.GetComponent<Account>().OnReturnClick();
            return;
        }

        if (display == "AccountInfo")
        {
            accountInfoPanel.GetComponent<AccountInfo>().OnReturnClick();
            return;
        }

        if (display == "UpdateCity")
        {
            updateCityPanel.GetComponent<UpdateCity>().OnReturnClick();
            return;
        }

        if (display == "Ranking")
        {
            rankingPanel.GetComponent<Ranking>().OnReturnClick();
            return;
        }

        if (display == "CompetitionSelect")
        {
            competitionSelectPanel.GetComponent<CompetitionSelect>().OnReturnClick();
            return;
        }

        if (display == "WordCompetitionSelect")
        {
            wordCompetitionSelectPanel.GetComponent<WordCompetitionSelect>().OnReturnClick();
            return;
        }

        if (display == "SymbolCompetition")
        {
            symbolCompetitionPanel.GetComponent<SymbolCompetition>().OnReturnClick();
            return;
        }

        if (display == "WordCompetition")
        {
            wordCompetitionPanel.GetComponent<WordCompetition>().OnReturnClick();
            return;
        }

        if (display == "ListeningCompetition")
        {
            listeningCompetitionPanel.GetComponent<ListeningCompetition>().OnReturnClick();
            return;
        }

        if (display == "PhraseCompetition")
        {
            phraseCompetitionPanel.GetComponent<PhraseCompetition>().OnReturnClick();
            return;
        }

        if (display == "OralCompetition")
        {
            oralCompetitionPanel.GetComponent<OralCompetition>().OnReturnClick();
            return;
        }

        if (display == "CompetitionResult")
        {
            competitionResultPanel.GetComponent<CompetitionResult>().OnReturnClick();
            return;
        }

        if (display == "CompetitionRanking")
        {
            competitionRankingPanel.GetComponent<CompetitionRanking>().OnReturnClick();
            return;
        }

        if (display == "Me")
        {
            mePanel.GetComponent<Me>().OnReturnClick();
            return;
        }

        if (display == "MyWords")
        {
            myWordsPanel.GetComponent<MyWords>().OnReturnClick();
            return;
        }

        if (display == "MyOrals")
        {
            myOralsPanel.GetComponent<MyOrals>().OnReturnClick();
            return;
        }

        if (display == "Free")
        {
            freePanel.GetComponent<Free>().OnReturnClick();
            return;
        }

        if (display == "OralSelect")
        {
            oralSelectPanel.GetComponent<OralSelect>().OnReturnClick();
            return;
        }

        if (display == "CourseSelect")
        {
            courseSelectPanel.GetComponent<CourseSelect>().OnReturnClick();
            return;
        }

        if (display == "Course")
        {
            coursePanel.GetComponent<Course>().OnReturnClick();
            return;
        }

        if (display == "OralLevelChoose")
        {
            oralLevelChoosePanel.GetComponent<OralLevelChoose>().OnReturnClick();
            return;
        }

        if (display == "Oral")
        {
            oralPanel.GetComponent<Oral>().OnReturnClick();
            return;
        }

        if (display == "OralNewWords")
        {
            oralNewWordsPanel.GetComponent<OralNewWords>().OnReturnClick();
            return;
        }

        if (display == "Feedback")
        {
            feedbackPanel.GetComponent<Feedback>().OnReturnClick();
            return;
        }

        if (display == "NewWordsSelect")
        {
            newWordsSelectPanel.GetComponent<NewWordsSelect>().OnReturnClick();
            return;
        }

        if (display == "NewWordsAdd")
        {
            newWordsAddPanel.GetComponent<NewWordsAdd>().OnReturnClick();
            return;
        }

        if (display == "NewWords")
        {
            newWordsPanel.GetComponent<NewWords>().OnReturnClick();
            return;
        }

        // On the find-password screen Escape is consumed without calling any handler, so the
        // screen stays open.
        if (display == "FindPassword")
        {
            return;
        }

        if (display == "VIPRegister")
        {
            vipRegisterPanel.GetComponent<VIPRegister>().OnReturnClick();
            return;
        }

        if (display == "Admin")
        {
            adminPanel.GetComponent<Admin>().OnReturnClick();
            return;
        }

        if (display == "Protocol")
        {
            protocolPanel.GetComponent<Protocol>().OnReturnClick();
            return;
        }

        if (display == "ReadingSelect")
        {
            readingSelectPanel.GetComponent<ReadingSelect>().OnReturnClick();
            return;
        }

        if (display == "Reading")
        {
            readingPanel.GetComponent<Reading>().OnReturnClick();
            return;
        }

        if (display == "ReadingNewWords")
        {
            readingNewWordsPanel.GetComponent<ReadingNewWords>().OnReturnClick();
            return;
        }

        if (display == "Note")
        {
            notePanel.GetComponent<Note>().OnReturnClick();
            return;
        }

        if (display == "NoteSelect")
        {
            noteSelectPanel.GetComponent<NoteSelect>().OnReturnClick();
            return;
        }

        if (display == "Notes")
        {
            notesPanel.GetComponent<Notes>().OnReturnClick();
            return;
        }

        if (display == "CourseNotes")
        {
            courseNotesPanel.GetComponent<CourseNotes>().OnReturnClick();
            return;
        }

        if (display == "NovelSelect")
        {
            novelSelectPanel.GetComponent<NovelSelect>().OnReturnClick();
            return;
        }

        if (display == "NovelChapterSelect")
        {
            novelChapterSelectPanel.GetComponent<NovelChapterSelect>().OnReturnClick();
            return;
        }

        if (display == "NovelReading")
        {
            novelReadingPanel.GetComponent<NovelReading>().OnReturnClick();
            return;
        }
    }

    /// <summary>
    /// 显示产品的LOGO
    /// </summary>
    private void ShowStudioLogo()
    {
        // Hides the dimming overlay and every panel, then leaves only the welcome panel active.
        bgImage.SetActive(false);
        SetPanelsInvisible();
        welcomePanel.SetActive(true);
        // Registers this instance in Common.gameManager before InitParams and Welcome run, so any
        // code that reaches the manager through Common during them finds it.
        Common.gameManager = this;
        // Rewrites the Channel pref on every launch, after first-launch seeding has already stored
        // one.
        InitChannel();

        // 显示产品LOGO
        welcomePanel.GetComponent<Welcome>().playInAnimation = true;
        // playInAnimation is set before Welcome() so that this first display of the welcome panel
        // plays its entry animation.
        InitParams();
        Welcome();
    }

    /// <summary>
    /// 播放背景乐
    /// </summary>
    private void PlayBackgroundMusic()
    {
        // Three gates stop playback before any frame counting: availability flag 0, the setting
        // "Off", or no enabled tracks.
        if (backgroundMusicAvailable == 0)
        { // 如果未指定可用，则不进行任何播放
            return;
        }

        if (backgroundMusic == "Off")
        { // 如果背景乐无效也不播放
            return;
        }

        if (backgroundMusicIndexes.Count == 0)
        { // 如果无可用的背景乐，也不播放
            return;
        }

        // A track change is considered only on every 360th frame (6 * 60, about six seconds at 60
        // fps). A new track can therefore start up to that long after the last one ends. The
        // counter advances only while all three gates pass.
        countUpdate++;
        if (countUpdate < 6 * 60)
        {
            return;
        }

        countUpdate = 0;
        if (musicEnable && !audioBackground.GetComponent<AudioSource>().isPlaying)
        {
            // Wraps back to the first track, which also handles a list that has shrunk below the
            // stored position. Example: indexes [0, 2, 3] with position 3 reset to 0, so "piano0"
            // plays and the position becomes 1.
            if (currentBackgroundMusicIndex > (backgroundMusicIndexes.Count - 1))
            {
                currentBackgroundMusicIndex = 0;
            }

            string clipName = "piano" + backgroundMusicIndexes[currentBackgroundMusicIndex];

            Common.PlayBackgroundMusic(clipName);

            // The position advances only after a track starts, so a busy AudioSource keeps the
            // same next track.
            currentBackgroundMusicIndex++;
        }
    }

    /// <summary>
    /// 获取外网IP地址
    /// </summary>
    public void InitIPAddress()
    {
        // Looks up the public IP only when none is cached. Once an IP is stored, this method never
        // sends the lookup again, and the area update chained after it does not repeat either.
        string ip = PlayerPrefs.GetString("IP");
        if (ip == string.Empty)
        {
            string url = "https://haoip.cn/";
            gameObject.GetComponent<Network>().GetFromWWW(url, InitIPAddress);
        }
    }

    /// <summary>
    /// Callback for the IP lookup. It pulls the first dotted IPv4 address out of the reply, stores
    /// it with the lookup time, then requests the area. If nothing matches, Match.Value is empty,
    /// so the stored IP stays empty and the next InitIPAddress call looks it up again.
    /// </summary>
    private void InitIPAddress(WWW www)
    {
        string content = www.text.Trim();
        if (content == string.Empty)
        {
            return;
        }

        // 从内容中获取纯IP字符串
        string ip = string.Empty;
        Regex reg = new Regex("((?:(?:25[0-5]|2[0-4]\\d|((1\\d{2})|([1-9]?\\d)))\\.){3}(?:25[0-5]|2[0-4]\\d|((1\\d{2})|([1-9]?\\d))))");
        ip = reg.Match(content).Value;

        PlayerPrefs.SetString("LastIPLocationDate", DateTime.Now.ToString());
        PlayerPrefs.SetString("IP", ip);
        // The area update is sent only after the lookup reply has been processed.
        UpdateArea();
    }

    /// <summary>
    /// 更新用户所在区域
    /// </summary>
    private void UpdateArea()
    {
        // Sends the user id and cached IP to the server; the reply sets the City pref.
        string userid = PlayerPrefs.GetString("UserId");
        string ip = PlayerPrefs.GetString("IP");
        string url = Common.GetUpdateAreaUrl(userid, ip);
        gameObject.GetComponent<Network>().GetFromWWW(url, UpdateArea);
    }

    /// <summary>
    /// Replies begin with "success" followed by the area name; Remove(0, 7) drops exactly those
    /// seven characters, so "successXYZ" stores "XYZ". Any other reply leaves City unchanged.
    /// </summary>
    private void UpdateArea(WWW www)
    {
        string content = www.text.Trim();
        if (content.StartsWith("success"))
        {
            string area = content.Remove(0, 7);
            PlayerPrefs.SetString("City", area);
        }
    }

    /// <summary>
    /// 设置所有界面为不可见
    /// </summary>
    public void SetPanelsInvisible()
    {
        // Base step of every screen switch: it deactivates the panels and game controls so the
        // caller can activate only its own. welcomePanel and bgImage are not touched.
        studioLogoImage.SetActive(false);
        screenshotLogoImage.SetActive(false);
        degreeSelectPanel.SetActive(false);
        levelChoosePanel.SetActive(false);
        wordDetailPanel.SetActive(false);
        textbookSelectPanel.SetActive(false);
        symbolSelectPanel.SetActive(false);
        symbolOptionItemSelectPanel.SetActive(false);
        symbolDetailSelectPanel.SetActive(false);
        symbolWordsPanel.SetActive(false);
        symbolGamePanel.SetActive(false);
        symbolAccentPanel.SetActive(false);
        grammarSelectPanel.SetActive(false);
        grammarItemSelectPanel.SetActive(false);
        grammarItemDetailSelectPanel.SetActive(false);
        grammarDetailPanel.SetActive(false);
        grammarLevelChoosePanel.SetActive(false);
        grammarGamePanel.SetActive(false);
        nceSelectPanel.SetActive(false);
        newWordsLevelChoosePanel.SetActive(false);
        readingLevelChoosePanel.SetActive(false);
        tipLevelChoosePanel.SetActive(false);
        tipPanel.SetActive(false);
        tipPanelScoreNotEnough.SetActive(false);
        aboutPanel.SetActive(false);
        accountPanel.SetActive(false);
        accountInfoPanel.SetActive(false);
        updateCityPanel.SetActive(false);
        tipQuitAccountPanel.SetActive(false);
        tipDownloadPanel.SetActive(false);
        iapRegisterPanel.SetActive(false);
        rankingPanel.SetActive(false);
        competitionSelectPanel.SetActive(false);
        wordCompetitionSelectPanel.SetActive(false);
        symbolCompetitionPanel.SetActive(false);
        wordCompetitionPanel.SetActive(false);
        competitionResultPanel.SetActive(false);
        competitionRankingPanel.SetActive(false);
        oralLevelChoosePanel.SetActive(false);
        listeningCompetitionPanel.SetActive(false);
        phraseCompetitionPanel.SetActive(false);
        oralCompetitionPanel.SetActive(false);
        medalPanel.SetActive(false);
        mePanel.SetActive(false);
        courseSelectPanel.SetActive(false);
        coursePanel.SetActive(false);
        myWordsPanel.SetActive(false);
        myOralsPanel.SetActive(false);
        freePanel.SetActive(false);
        shareSelectPanel.SetActive(false);
        settingsPanel.SetActive(false);
        musicSettingsPanel.SetActive(false);
        quitTipText.SetActive(false);
        nicknameModifyPanel.SetActive(false);
        emailAddPanel.SetActive(false);
        passwordChangePanel.SetActive(false);
        upgradeTipPanel.SetActive(false);
        feedbackPanel.SetActive(false);
        messagePanel.SetActive(false);
        messagePanel1.SetActive(false);
        newWordsSelectPanel.SetActive(false);
        newWordsAddPanel.SetActive(false);
        newWordsPanel.SetActive(false);
        listeningSelectPanel.SetActive(false);
        listeningExamPaperSelectPanel.SetActive(false);
        listeningExamPanel.SetActive(false);
        listeningExerciseSelectPanel.SetActive(false);
        listeningExercisePanel.SetActive(false);
        oralSelectPanel.SetActive(false);
        readingSelectPanel.SetActive(false);
        readingNewWordsPanel.SetActive(false);
        notePanel.SetActive(false);
        noteSelectPanel.SetActive(false);
        notesPanel.SetActive(false);
        courseNotesPanel.SetActive(false);
        novelSelectPanel.SetActive(false);
        novelChapterSelectPanel.SetActive(false);
        novelReadingPanel.SetActive(false);
        readingSettingsPanel.SetActive(false);
        courseSettingsPanel.SetActive(false);
        findPasswordPanel.SetActive(false);
        vipTipRegisterPanel.SetActive(false);
        vipTipRenewPanel.SetActive(false);
        vipRegisterPanel.SetActive(false);
        vipAccountRegisterPanel.SetActive(false);
        tipAccountRegisterPanel.SetActive(false);
        adminPanel.SetActive(false);
        protocolPanel.SetActive(false);
        // These panels are closed through their own Hide methods instead of SetActive(false),
        // which lets each run its own closing steps.
        gamePanel.GetComponent<Game>().Hide();
        listeningPanel.GetComponent<Listening>().Hide();
        phrasePanel.GetComponent<Phrase>().Hide();
        oralPanel.GetComponent<Oral>().Hide();
        oralNewWordsPanel.GetComponent<OralNewWords>().Hide();
        wordPassPanel.GetComponent<WordPass>().Hide();
        oralPassPanel.GetComponent<OralPass>().Hide();
        readingPanel.GetComponent<Reading>().Hide();
        grades3SelectPanel.GetComponent<Grades3Select>().Hide();
        grades4SelectPanel.GetComponent<Grades4Select>().Hide();
        grades6SelectPanel.GetComponent<Grades6Select>().Hide();
        gradesHighSelectPanel.GetComponent<GradesHighSelect>().Hide();
        symbolOptionSelectPanel.GetComponent<SymbolOptionSelect>().Hide();
        soundSettingsPanel.GetComponent<SoundSettings>().Hide();
        // The spell overlay, recorder controls and word search are also deactivated, so
        // AdjustRecordControlsPosition must be called again to show the controls on the next
        // screen.
        spellPanel.SetActive(false);
        recorderButton.SetActive(false);
        recordPlayButton.SetActive(false);
        recorderImage.SetActive(false);
        wordSearchButton.SetActive(false);
        wordSearchPanel.SetActive(false);
    }

    /// <summary>
    /// 显示欢迎界面
    /// </summary>
    public void Welcome()
    {
        // display is set first, so Update and UpdateScore already treat the welcome screen as
        // current. The Welcome component gets its manager reference before InitWelcomePanel and
        // Show run.
        display = "Welcome";
        HideBannerAd();
        SetPanelsInvisible();
        welcomePanel.SetActive(true);
        Welcome welcome = welcomePanel.GetComponent<Welcome>();
        welcome.gameManager = this;
        welcome.InitWelcomePanel();
        welcome.Show();
    }

    /// <summary>
    /// 显示关卡选择界面
    /// </summary>
    public void ChooseLevel(Mode mode)
    {
        // The welcome panel stays active beneath the level chooser. The chooser receives the Mode
        // before SetLevelChooseHeaderText and InitLevelChoosePanel run.
        display = "LevelChoose";
        SetPanelsInvisible();
        welcomePanel.SetActive(true);
        levelChoosePanel.SetActive(true);
        HideBannerAd();

        LevelChoose levelChoose = levelChoosePanel.GetComponent<LevelChoose>();
        levelChoose.gameManager = this;
        levelChoose.mode = mode;
        levelChoose.SetLevelChooseHeaderText();
        levelChoose.InitLevelChoosePanel();
    }

    /// <summary>
    /// 显示关卡选择界面
    /// </summary>
    public void ReadingChooseLevel(Mode mode)
    {
        // The reading chooser also sits above the active welcome panel.
        display = "ReadingLevelChoose";
        SetPanelsInvisible();
        welcomePanel.SetActive(true);
        readingLevelChoosePanel.SetActive(true);
        HideBannerAd();

        ReadingLevelChoose readingLevelChoose = readingLevelChoosePanel.GetComponent<ReadingLevelChoose>();
        readingLevelChoose.gameManager = this;
        // The chooser receives the modeReading field, which InitModeReading or InitModeJoke sets.
        readingLevelChoose.mode = modeReading;
        readingLevelChoose.SetLevelChooseHeaderText();
        readingLevelChoose.InitLevelChoosePanel();
    }

    /// <summary>
    /// 显示口语关卡选择界面
    /// </summary>
    public void OralChooseLevel(Oral oral)
    {
        // Unlike ChooseLevel, this leaves the welcome panel hidden. isGameEntered is reset to
        // false every time the oral chooser opens.
        display = "OralLevelChoose";
        SetPanelsInvisible();
        HideBannerAd();
        oralLevelChoosePanel.SetActive(true);

        OralLevelChoose oralLevelChoose = oralLevelChoosePanel.GetComponent<OralLevelChoose>();
        oralLevelChoose.gameManager = this;
        oralLevelChoose.oral = oral;
        oralLevelChoose.isGameEntered = false;
        oralLevelChoose.SetLevelChooseHeaderText();
        oralLevelChoose.InitLevelChoosePanel();
    }

    /// <summary>
    /// 显示语法关卡选择界面
    /// </summary>
    public void GrammarLevelChooose(int part, string partName)
    {
        // displayFrom records the grammar item screen as the return target. part and partName pass
        // unchanged to the chooser, and isGameEntered is reset before the header and level list
        // are built.
        display = "GrammarLevelChoose";
        SetPanelsInvisible();
        grammarLevelChoosePanel.SetActive(true);
        HideBannerAd();

        GrammarLevelChoose grammarLevelChoose = grammarLevelChoosePanel.GetComponent<GrammarLevelChoose>();
        grammarLevelChoose.gameManager = this;
        grammarLevelChoose.displayFrom = "GrammarItemSelect";
        grammarLevelChoose.part = part;
        grammarLevelChoose.partName = partName;
        grammarLevelChoose.isGameEntered = false;
        grammarLevelChoose.SetLevelChooseHeaderText();
        grammarLevelChoose.InitLevelChoosePanel();
    }

    /// <summary>
    /// 初始化合适的模式，并创建相应的模式管理产生器，同时初始化模式的参数
    /// </summary>
    public void InitMode()
    {
        // Dispatches on scene, and for "Symbol" also on symbolType; any other combination does
        // nothing. Each game branch adds the game Mode and then a separate new-words Mode for the
        // same index field. Reading adds only a reading Mode. Callers set scene, symbolType and
        // the matching index field first.
        if (scene == "Word")
        {
            InitModeWord();
            // A second new-words component is added here after InitModeWord has already added one,
            // and modeNewWords ends up holding this second component.
            InitModeNewWords(modeIndex);
            return;
        }

        if (scene == "Listening")
        {
            InitModeListening();
            InitModeListeningNewWords(modeListeningIndex);
            return;
        }

        if (scene == "Phrase")
        {
            InitModePhrase();
            InitModePhraseNewWords(modePhraseIndex);
            return;
        }

        if (scene == "Symbol" && symbolType == "Game")
        {
            InitModeSymbolGame();
            InitModeSymbolGameNewWords(modeSymbolGameIndex);
            return;
        }

        if (scene == "Symbol" && symbolType == "Accent")
        {
            InitModeSymbolAccent();
            InitModeSymbolAccentNewWords(modeSymbolAccentIndex);
            return;
        }

        if (scene == "Reading")
        {
            InitModeReading(modeReadingIndex);
            return;
        }
    }

    /// <summary>
    /// 初始化单词模式对象
    /// </summary>
    public void InitModeWord()
    {
        // Index 0-14 selects the ModeN and ModeNNewWords pair. AddComponent attaches new
        // components on every call, so components from earlier calls stay on this GameObject
        // unless something removes them.
        switch (modeIndex)
        {
            case 0:
                mode = gameObject.AddComponent<Mode0>();
                modeNewWords = gameObject.AddComponent<Mode0NewWords>();
                break;

            case 1:
                mode = gameObject.AddComponent<Mode1>();
                modeNewWords = gameObject.AddComponent<Mode1NewWords>();
                break;

            case 2:
                mode = gameObject.AddComponent<Mode2>();
                modeNewWords = gameObject.AddComponent<Mode2NewWords>();
                break;

            case 3:
                mode = gameObject.AddComponent<Mode3>();
                modeNewWords = gameObject.AddComponent<Mode3NewWords>();
                break;

            case 4:
                mode = gameObject.AddComponent<Mode4>();
                modeNewWords = gameObject.AddComponent<Mode4NewWords>();
                break;

            case 5:
                mode = gameObject.AddComponent<Mode5>();
                modeNewWords = gameObject.AddComponent<Mode5NewWords>();
                break;

            case 6:
                mode = gameObject.AddComponent<Mode6>();
                modeNewWords = gameObject.AddComponent<Mode6NewWords>();
                break;

            case 7:
                mode = gameObject.AddComponent<Mode7>();
                modeNewWords = gameObject.AddComponent<Mode7NewWords>();
                break;

            case 8:
                mode = gameObject.AddComponent<Mode8>();
                modeNewWords = gameObject.AddComponent<Mode8NewWords>();
                break;

            case 9:
                mode = gameObject.AddComponent<Mode9>();
                modeNewWords = gameObject.AddComponent<Mode9NewWords>();
                break;

            case 10:
                mode = gameObject.AddComponent<Mode10>();
                modeNewWords = gameObject.AddComponent<Mode10NewWords>();
                break;

            case 11:
                mode = gameObject.AddComponent<Mode11>();
                modeNewWords = gameObject.AddComponent<Mode11NewWords>();
                break;

            case 12:
                mode = gameObject.AddComponent<Mode12>();
                modeNewWords = gameObject.AddComponent<Mode12NewWords>();
                break;

            case 13:
                mode = gameObject.AddComponent<Mode13>();
                modeNewWords = gameObject.AddComponent<Mode13NewWords>();
                break;

            case 14:
                mode = gameObject.AddComponent<Mode14>();
                modeNewWords = gameObject.AddComponent<Mode14NewWords>();
                break;
        }

        // 设置模式的参数
        mode.gameManager = this;
        modeNewWords.gameManager = this;
        // Counts come from ProdWordParams keys with the index appended; modeIndex 3 reads
        // CountLevel3, CountFrequentLevel3, CountWord3 and CountFrequentWord3. A missing key
        // throws KeyNotFoundException.
        mode.countLevel = dictWordModeParams["CountLevel" + modeIndex];
        mode.countFrequentLevel = dictWordModeParams["CountFrequentLevel" + modeIndex];
        mode.countWord = dictWordModeParams["CountWord" + modeIndex];
        mode.countFrequentWord = dictWordModeParams["CountFrequentWord" + modeIndex];
        // Containers are built only after all four counts are set.
        mode.InitWordContainers();
        modeNewWords.InitWordContainers();
    }

    /// <summary>
    /// 初始化单词模式的生词本
    /// </summary>
    public void InitModeNewWords(int modeIndex)
    {
        // Accepts 0-14 and also 999, a new-words set with no matching game mode. The parameter
        // hides the modeIndex field of the same name.
        switch (modeIndex)
        {
            case 0:
                modeNewWords = gameObject.AddComponent<Mode0NewWords>();
                break;

            case 1:
                modeNewWords = gameObject.AddComponent<Mode1NewWords>();
                break;

            case 2:
                modeNewWords = gameObject.AddComponent<Mode2NewWords>();
                break;

            case 3:
                modeNewWords = gameObject.AddComponent<Mode3NewWords>();
                break;

            case 4:
                modeNewWords = gameObject.AddComponent<Mode4NewWords>();
                break;

            case 5:
                modeNewWords = gameObject.AddComponent<Mode5NewWords>();
                break;

            case 6:
                modeNewWords = gameObject.AddComponent<Mode6NewWords>();
                break;

            case 7:
                modeNewWords = gameObject.AddComponent<Mode7NewWords>();
                break;

            case 8:
                modeNewWords = gameObject.AddComponent<Mode8NewWords>();
                break;

            case 9:
                modeNewWords = gameObject.AddComponent<Mode9NewWords>();
                break;

            case 10:
                modeNewWords = gameObject.AddComponent<Mode10NewWords>();
                break;

            case 11:
                modeNewWords = gameObject.AddComponent<Mode11NewWords>();
                break;

            case 12:
                modeNewWords = gameObject.AddComponent<Mode12NewWords>();
                break;

            case 13:
                modeNewWords = gameObject.AddComponent<Mode13NewWords>();
                break;

            case 14:
                modeNewWords = gameObject.AddComponent<Mode14NewWords>();
                break;

            case 999:
                modeNewWords = gameObject.AddComponent<Mode999NewWords>();
                break;
        }

        // The manager reference is set before the containers are built.
        modeNewWords.gameManager = this;
        modeNewWords.InitWordContainers();
    }

    /// <summary>
    /// 初始化听力模式对象
    /// </summary>
    public void InitModeListening()
    {
        // Listening indexes are 100-114; index 100 + N selects ModeNListening. The dictionary keys
        // use the full index, so 105 reads CountLevel105 and the related keys from
        // ProdListeningParams.
        switch (modeListeningIndex)
        {
            case 100:
                mode = gameObject.AddComponent<Mode0Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode0ListeningNewWords>();
                break;

            case 101:
                mode = gameObject.AddComponent<Mode1Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode1ListeningNewWords>();
                break;

            case 102:
                mode = gameObject.AddComponent<Mode2Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode2ListeningNewWords>();
                break;

            case 103:
                mode = gameObject.AddComponent<Mode3Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode3ListeningNewWords>();
                break;

            case 104:
                mode = gameObject.AddComponent<Mode4Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode4ListeningNewWords>();
                break;

            case 105:
                mode = gameObject.AddComponent<Mode5Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode5ListeningNewWords>();
                break;

            case 106:
                mode = gameObject.AddComponent<Mode6Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode6ListeningNewWords>();
                break;

            case 107:
                mode = gameObject.AddComponent<Mode7Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode7ListeningNewWords>();
                break;

            case 108:
                mode = gameObject.AddComponent<Mode8Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode8ListeningNewWords>();
                break;

            case 109:
                mode = gameObject.AddComponent<Mode9Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode9ListeningNewWords>();
                break;

            case 110:
                mode = gameObject.AddComponent<Mode10Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode10ListeningNewWords>();
                break;

            case 111:
                mode = gameObject.AddComponent<Mode11Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode11ListeningNewWords>();
                break;

            case 112:
                mode = gameObject.AddComponent<Mode12Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode12ListeningNewWords>();
                break;

            case 113:
                mode = gameObject.AddComponent<Mode13Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode13ListeningNewWords>();
                break;

            case 114:
                mode = gameObject.AddComponent<Mode14Listening>();
                modeListeningNewWords = gameObject.AddComponent<Mode14ListeningNewWords>();
                break;
        }

        // 设置模式的参数
        mode.gameManager = this;
        modeListeningNewWords.gameManager = this;
        mode.countLevel = dictListeningModeParams["CountLevel" + modeListeningIndex];
        mode.countFrequentLevel = dictListeningModeParams["CountFrequentLevel" + modeListeningIndex];
        mode.countWord = dictListeningModeParams["CountWord" + modeListeningIndex];
        mode.countFrequentWord = dictListeningModeParams["CountFrequentWord" + modeListeningIndex];
        mode.InitWordContainers();
        modeListeningNewWords.InitWordContainers();
    }

    /// <summary>
    /// 初始化听力模式的生词本
    /// </summary>
    public void InitModeListeningNewWords(int modeIndex)
    {
        // Accepts 100-114 and 999, mirroring the word version.
        switch (modeIndex)
        {
            case 100:
                modeListeningNewWords = gameObject.AddComponent<Mode0ListeningNewWords>();
                break;

            case 101:
                modeListeningNewWords = gameObject.AddComponent<Mode1ListeningNewWords>();
                break;

            case 102:
                modeListeningNewWords = gameObject.AddComponent<Mode2ListeningNewWords>();
                break;

            case 103:
                modeListeningNewWords = gameObject.AddComponent<Mode3ListeningNewWords>();
                break;

            case 104:
                modeListeningNewWords = gameObject.AddComponent<Mode4ListeningNewWords>();
                break;

            case 105:
                modeListeningNewWords = gameObject.AddComponent<Mode5ListeningNewWords>();
                break;

            case 106:
                modeListeningNewWords = gameObject.AddComponent<Mode6ListeningNewWords>();
                break;

            case 107:
                modeListeningNewWords = gameObject.AddComponent<Mode7ListeningNewWords>();
                break;

            case 108:
                modeListeningNewWords = gameObject.AddComponent<Mode8ListeningNewWords>();
                break;

            case 109:
                modeListeningNewWords = gameObject.AddComponent<Mode9ListeningNewWords>();
                break;

            case 110:
                modeListeningNewWords = gameObject.AddComponent<Mode10ListeningNewWords>();
                break;

            case 111:
                modeListeningNewWords = gameObject.AddComponent<Mode11ListeningNewWords>();
                break;

            case 112:
                modeListeningNewWords = gameObject.AddComponent<Mode12ListeningNewWords>();
                break;

            case 113:
                modeListeningNewWords = gameObject.AddComponent<Mode13ListeningNewWords>();
                break;

            case 114:
                modeListeningNewWords = gameObject.AddComponent<Mode14ListeningNewWords>();
                break;

            case 999:
                modeListeningNewWords = gameObject.AddComponent<Mode999ListeningNewWords>();
                break;
        }

        modeListeningNewWords.gameManager = this;
        modeListeningNewWords.InitWordContainers();
    }

    /// <summary>
    /// 初始化短语模式对象
    /// </summary>
    public void InitModePhrase()
    {
        // Phrase indexes are 200-214. Phrase modes take only CountLevel and CountWord from
        // ProdPhraseParams; the two frequent counts are not assigned here.
        switch (modePhraseIndex)
        {
            case 200:
                mode = gameObject.AddComponent<Mode0Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode0PhraseNewWords>();
                break;

            case 201:
                mode = gameObject.AddComponent<Mode1Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode1PhraseNewWords>();
                break;

            case 202:
                mode = gameObject.AddComponent<Mode2Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode2PhraseNewWords>();
                break;

            case 203:
                mode = gameObject.AddComponent<Mode3Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode3PhraseNewWords>();
                break;

            case 204:
                mode = gameObject.AddComponent<Mode4Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode4PhraseNewWords>();
                break;

            case 205:
                mode = gameObject.AddComponent<Mode5Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode5PhraseNewWords>();
                break;

            case 206:
                mode = gameObject.AddComponent<Mode6Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode6PhraseNewWords>();
                break;

            case 207:
                mode = gameObject.AddComponent<Mode7Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode7PhraseNewWords>();
                break;

            case 208:
                mode = gameObject.AddComponent<Mode8Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode8PhraseNewWords>();
                break;

            case 209:
                mode = gameObject.AddComponent<Mode9Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode9PhraseNewWords>();
                break;

            case 210:
                mode = gameObject.AddComponent<Mode10Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode10PhraseNewWords>();
                break;

            case 211:
                mode = gameObject.AddComponent<Mode11Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode11PhraseNewWords>();
                break;

            case 212:
                mode = gameObject.AddComponent<Mode12Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode12PhraseNewWords>();
                break;

            case 213:
                mode = gameObject.AddComponent<Mode13Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode13PhraseNewWords>();
                break;

            case 214:
                mode = gameObject.AddComponent<Mode14Phrase>();
                modePhraseNewWords = gameObject.AddComponent<Mode14PhraseNewWords>();
                break;
        }

        // 设置模式的参数
        mode.gameManager = this;
        modePhraseNewWords.gameManager = this;
        mode.countLevel = dictPhraseModeParams["CountLevel" + modePhraseIndex];
        mode.countWord = dictPhraseModeParams["CountWord" + modePhraseIndex];
        mode.InitWordContainers();
        modePhraseNewWords.InitWordContainers();
    }

    /// <summary>
    /// 初始化短语模式的生词本
    /// </summary>
    public void InitModePhraseNewWords(int modeIndex)
    {
        // Accepts 200-214, with no 999 case.
        switch (modeIndex)
        {
            case 200:
                modePhraseNewWords = gameObject.AddComponent<Mode0PhraseNewWords>();
                break;

            case 201:
                modePhraseNewWords = gameObject.AddComponent<Mode1PhraseNewWords>();
                break;

            case 202:
                modePhraseNewWords = gameObject.AddComponent<Mode2PhraseNewWords>();
                break;

            case 203:
                modePhraseNewWords = gameObject.AddComponent<Mode3PhraseNewWords>();
                break;

            case 204:
                modePhraseNewWords = gameObject.AddComponent<Mode4PhraseNewWords>();
                break;

            case 205:
                modePhraseNewWords = gameObject.AddComponent<Mode5PhraseNewWords>();
                break;

            case 206:
                modePhraseNewWords = gameObject.AddComponent<Mode6PhraseNewWords>();
                break;

            case 207:
                modePhraseNewWords = gameObject.AddComponent<Mode7PhraseNewWords>();
                break;

            case 208:
                modePhraseNewWords = gameObject.AddComponent<Mode8PhraseNewWords>();
                break;

            case 209:
                modePhraseNewWords = gameObject.AddComponent<Mode9PhraseNewWords>();
                break;

            case 210:
                modePhraseNewWords = gameObject.AddComponent<Mode10PhraseNewWords>();
                break;

            case 211:
                modePhraseNewWords = gameObject.AddComponent<Mode11PhraseNewWords>();
                break;

            case 212:
                modePhraseNewWords = gameObject.AddComponent<Mode12PhraseNewWords>();
                break;

            case 213:
                modePhraseNewWords = gameObject.AddComponent<Mode13PhraseNewWords>();
                break;

            case 214:
                modePhraseNewWords = gameObject.AddComponent<Mode14PhraseNewWords>();
                break;
        }

        modePhraseNewWords.gameManager = this;
        modePhraseNewWords.InitWordContainers();
    }

    /// <summary>
    /// 初始化阅读模式对象
    /// </summary>
    public void InitModeReading(int modeReadingIndex)
    {
        // Handles cases 300-309 and 311-313. The reading mode takes only CountLevel, keyed by the
        // full index, for example CountLevel304 from ProdReadingParams.
        switch (modeReadingIndex)
        {
            case 300:
                modeReading = gameObject.AddComponent<Mode0Reading>();
                break;

            case 301:
                modeReading = gameObject.AddComponent<Mode1Reading>();
                break;

            case 302:
                modeReading = gameObject.AddComponent<Mode2Reading>();
                break;

            case 303:
                modeReading = gameObject.AddComponent<Mode3Reading>();
                break;

            case 304:
                modeReading = gameObject.AddComponent<Mode4Reading>();
                break;

            case 305:
                modeReading = gameObject.AddComponent<Mode5Reading>();
                break;

            case 306:
                modeReading = gameObject.AddComponent<Mode6Reading>();
                break;

            case 307:
                modeReading = gameObject.AddComponent<Mode7Reading>();
                break;

            case 308:
                modeReading = gameObject.AddComponent<Mode8Reading>();
                break;

            case 309:
                modeReading = gameObject.AddComponent<Mode9Reading>();
                break;

            case 311:
                modeReading = gameObject.AddComponent<Mode11Reading>();
                break;

            case 312:
                modeReading = gameObject.AddComponent<Mode12Reading>();
                break;

            case 313:
                modeReading = gameObject.AddComponent<Mode13Reading>();
                break;
        }

        // 设置模式的参数
        modeReading.gameManager = this;
        modeReading.countLevel = dictReadingingModeParams["CountLevel" + modeReadingIndex];
        modeReading.InitWordContainers();
    }

    /// <summary>
    /// 初始化符号记忆模式
    /// </summary>
    public void InitModeSymbol(int modeSymbolIndex)
    {
        // Symbol indexes 400-414. No counts are read from a dictionary; the mode receives the
        // current symbol category before its containers are built.
        switch (modeSymbolIndex)
        {
            case 400:
                modeSymbol = gameObject.AddComponent<Mode0Symbol>();
                break;

            case 401:
                modeSymbol = gameObject.AddComponent<Mode1Symbol>();
                break;

            case 402:
                modeSymbol = gameObject.AddComponent<Mode2Symbol>();
                break;

            case 403:
                modeSymbol = gameObject.AddComponent<Mode3Symbol>();
                break;

            case 404:
                modeSymbol = gameObject.AddComponent<Mode4Symbol>();
                break;

            case 405:
                modeSymbol = gameObject.AddComponent<Mode5Symbol>();
                break;

            case 406:
                modeSymbol = gameObject.AddComponent<Mode6Symbol>();
                break;

            case 407:
                modeSymbol = gameObject.AddComponent<Mode7Symbol>();
                break;

            case 408:
                modeSymbol = gameObject.AddComponent<Mode8Symbol>();
                break;

            case 409:
                modeSymbol = gameObject.AddComponent<Mode9Symbol>();
                break;

            case 410:
                modeSymbol = gameObject.AddComponent<Mode10Symbol>();
                break;

            case 411:
                modeSymbol = gameObject.AddComponent<Mode11Symbol>();
                break;

            case 412:
                modeSymbol = gameObject.AddComponent<Mode12Symbol>();
                break;

            case 413:
                modeSymbol = gameObject.AddComponent<Mode13Symbol>();
                break;

            case 414:
                modeSymbol = gameObject.AddComponent<Mode14Symbol>();
                break;
        }

        // 设置模式的参数
        modeSymbol.gameManager = this;
        modeSymbol.symbol = symbol;
        modeSymbol.InitWordContainers();
    }

    /// <summary>
    /// 初始化符号游戏模式对象
    /// </summary>
    public void InitModeSymbolGame()
    {
        // Symbol game indexes 500-514; counts come from ProdSymbolGameParams keyed by the full
        // index, for example CountWord502.
        switch (modeSymbolGameIndex)
        {
            case 500:
                mode = gameObject.AddComponent<Mode0SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode0SymbolGameNewWords>();
                break;

            case 501:
                mode = gameObject.AddComponent<Mode1SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode1SymbolGameNewWords>();
                break;

            case 502:
                mode = gameObject.AddComponent<Mode2SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode2SymbolGameNewWords>();
                break;

            case 503:
                mode = gameObject.AddComponent<Mode3SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode3SymbolGameNewWords>();
                break;

            case 504:
                mode = gameObject.AddComponent<Mode4SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode4SymbolGameNewWords>();
                break;

            case 505:
                mode = gameObject.AddComponent<Mode5SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode5SymbolGameNewWords>();
                break;

            case 506:
                mode = gameObject.AddComponent<Mode6SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode6SymbolGameNewWords>();
                break;

            case 507:
                mode = gameObject.AddComponent<Mode7SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode7SymbolGameNewWords>();
                break;

            case 508:
                mode = gameObject.AddComponent<Mode8SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode8SymbolGameNewWords>();
                break;

            case 509:
                mode = gameObject.AddComponent<Mode9SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode9SymbolGameNewWords>();
                break;

            case 510:
                mode = gameObject.AddComponent<Mode10SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode10SymbolGameNewWords>();
                break;

            case 511:
                mode = gameObject.AddComponent<Mode11SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode11SymbolGameNewWords>();
                break;

            case 512:
                mode = gameObject.AddComponent<Mode12SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode12SymbolGameNewWords>();
                break;

            case 513:
                mode = gameObject.AddComponent<Mode13SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode13SymbolGameNewWords>();
                break;

            case 514:
                mode = gameObject.AddComponent<Mode14SymbolGame>();
                modeSymbolGameNewWords = gameObject.AddComponent<Mode14SymbolGameNewWords>();
                break;
        }

        // 设置模式的参数
        mode.gameManager = this;
        modeSymbolGameNewWords.gameManager = this;
        mode.countLevel = dictSymbolGameModeParams["CountLevel" + modeSymbolGameIndex];
        mode.countFrequentLevel = dictSymbolGameModeParams["CountFrequentLevel" + modeSymbolGameIndex];
        mode.countWord = dictSymbolGameModeParams["CountWord" + modeSymbolGameIndex];
        mode.countFrequentWord = dictSymbolGameModeParams["CountFrequentWord" + modeSymbolGameIndex];
        mode.InitWordContainers();
        modeSymbolGameNewWords.InitWordContainers();
    }

    /// <summary>
    /// 初始化符号模式的生词本
    /// </summary>
    public void InitModeSymbolGameNewWords(int modeIndex)
    {
        // Accepts 500-514 and 999.
        switch (modeIndex)
        {
            case 500:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode0SymbolGameNewWords>();
                break;

            case 501:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode1SymbolGameNewWords>();
                break;

            case 502:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode2SymbolGameNewWords>();
                break;

            case 503:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode3SymbolGameNewWords>();
                break;

            case 504:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode4SymbolGameNewWords>();
                break;

            case 505:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode5SymbolGameNewWords>();
                break;

            case 506:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode6SymbolGameNewWords>();
                break;

            case 507:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode7SymbolGameNewWords>();
                break;

            case 508:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode8SymbolGameNewWords>();
                break;

            case 509:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode9SymbolGameNewWords>();
                break;

            case 510:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode10SymbolGameNewWords>();
                break;

            case 511:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode11SymbolGameNewWords>();
                break;

            case 512:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode12SymbolGameNewWords>();
                break;

            case 513:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode13SymbolGameNewWords>();
                break;

            case 514:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode14SymbolGameNewWords>();
                break;

            case 999:
                modeSymbolGameNewWords = gameObject.AddComponent<Mode999SymbolGameNewWords>();
                break;
        }

        modeSymbolGameNewWords.gameManager = this;
        modeSymbolGameNewWords.InitWordContainers();
    }

    /// <summary>
    /// 初始化符号重音模式对象
    /// </summary>
    public void InitModeSymbolAccent()
    {
        // Accent indexes 600-614; counts come from ProdSymbolAccentParams keyed by the full index.
        switch (modeSymbolAccentIndex)
        {
            case 600:
                mode = gameObject.AddComponent<Mode0SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode0SymbolAccentNewWords>();
                break;

            case 601:
                mode = gameObject.AddComponent<Mode1SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode1SymbolAccentNewWords>();
                break;

            case 602:
                mode = gameObject.AddComponent<Mode2SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode2SymbolAccentNewWords>();
                break;

            case 603:
                mode = gameObject.AddComponent<Mode3SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode3SymbolAccentNewWords>();
                break;

            case 604:
                mode = gameObject.AddComponent<Mode4SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode4SymbolAccentNewWords>();
                break;

            case 605:
                mode = gameObject.AddComponent<Mode5SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode5SymbolAccentNewWords>();
                break;

            case 606:
                mode = gameObject.AddComponent<Mode6SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode6SymbolAccentNewWords>();
                break;

            case 607:
                mode = gameObject.AddComponent<Mode7SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode7SymbolAccentNewWords>();
                break;

            case 608:
                mode = gameObject.AddComponent<Mode8SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode8SymbolAccentNewWords>();
                break;

            case 609:
                mode = gameObject.AddComponent<Mode9SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode9SymbolAccentNewWords>();
                break;

            case 610:
                mode = gameObject.AddComponent<Mode10SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode10SymbolAccentNewWords>();
                break;

            case 611:
                mode = gameObject.AddComponent<Mode11SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode11SymbolAccentNewWords>();
                break;

            case 612:
                mode = gameObject.AddComponent<Mode12SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode12SymbolAccentNewWords>();
                break;

            case 613:
                mode = gameObject.AddComponent<Mode13SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode13SymbolAccentNewWords>();
                break;

            case 614:
                mode = gameObject.AddComponent<Mode14SymbolAccent>();
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode14SymbolAccentNewWords>();
                break;
        }

        // 设置模式的参数
        mode.gameManager = this;
        modeSymbolAccentNewWords.gameManager = this;
        mode.countLevel = dictSymbolAccentModeParams["CountLevel" + modeSymbolAccentIndex];
        mode.countFrequentLevel = dictSymbolAccentModeParams["CountFrequentLevel" + modeSymbolAccentIndex];
        mode.countWord = dictSymbolAccentModeParams["CountWord" + modeSymbolAccentIndex];
        mode.countFrequentWord = dictSymbolAccentModeParams["CountFrequentWord" + modeSymbolAccentIndex];
        mode.InitWordContainers();
        modeSymbolAccentNewWords.InitWordContainers();
    }

    /// <summary>
    /// 初始化符号模式的生词本
    /// </summary>
    public void InitModeSymbolAccentNewWords(int modeIndex)
    {
        // Accepts 600-614, with no 999 case.
        switch (modeIndex)
        {
            case 600:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode0SymbolAccentNewWords>();
                break;

            case 601:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode1SymbolAccentNewWords>();
                break;

            case 602:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode2SymbolAccentNewWords>();
                break;

            case 603:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode3SymbolAccentNewWords>();
                break;

            case 604:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode4SymbolAccentNewWords>();
                break;

            case 605:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode5SymbolAccentNewWords>();
                break;

            case 606:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode6SymbolAccentNewWords>();
                break;

            case 607:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode7SymbolAccentNewWords>();
                break;

            case 608:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode8SymbolAccentNewWords>();
                break;

            case 609:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode9SymbolAccentNewWords>();
                break;

            case 610:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode10SymbolAccentNewWords>();
                break;

            case 611:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode11SymbolAccentNewWords>();
                break;

            case 612:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode12SymbolAccentNewWords>();
                break;

            case 613:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode13SymbolAccentNewWords>();
                break;

            case 614:
                modeSymbolAccentNewWords = gameObject.AddComponent<Mode14SymbolAccentNewWords>();
                break;
        }

        modeSymbolAccentNewWords.gameManager = this;
        modeSymbolAccentNewWords.InitWordContainers();
    }

    /// <summary>
    /// 初始化随机小故事
    /// </summary>
    public void InitModeJoke()
    {
        // Jokes reuse the modeReading slot, so a joke session replaces whatever reading mode the
        // field held.
        modeReading = gameObject.AddComponent<ModeJoke>();

        // 设置模式的参数
        modeReading.gameManager = this;
        // The level count is the constant Common.countLevelJoke rather than a dictionary lookup.
        modeReading.countLevel = Common.countLevelJoke;
        modeReading.InitWordContainers();
    }

    /// <summary>
    /// 初始化单词总列表
    /// </summary>
    public void InitWordsTotal()
    {
        // Loads once; a non-empty wordsTotal means the load already ran. The subset lists are
        // filled only on that same pass.
        if (wordsTotal.Count > 0)
        {
            return;
        }

        string s = ((TextAsset)Resources.Load("ProdWordNames")).text;
        // ProdWordNames is one space-separated list. Each piece is trimmed, which also removes any
        // line break next to a space.
        string[] words = s.Trim().Split(new char[] { ' ' });
        for (int i = 0; i < words.Length; i++)
        {
            string word = words[i].Trim();
            wordsTotal.Add(word);

            // Strictly shorter than the separator length minus one. With a separator length of 6,
            // words of up to 4 letters qualify here.
            if (word.Length < Common.wordLengthToSeperate - 1)
            {
                subsetWordsTotal1.Add(word);
            }

            if (word.Length == Common.wordLengthToSeperate)
            {
                subsetWordsTotal2.Add(word);
            }
        }
    }

    /// <summary>
    /// 初始化有发音的单词列表
    /// </summary>
    private void InitWordsWithPronunciation()
    {
        // Loads once. Entries are comma-separated and trimmed, and a word already in the list is
        // skipped. These are the words PlayWordAudio plays from bundled Resources clips instead of
        // a cached or downloaded file.
        if (wordsWithPronunication.Count > 0)
        {
            return;
        }

        string s = ((TextAsset)Resources.Load("WordsWithPronunciation")).text;
        string[] words = s.Trim().Split(new char[] { ',' });
        for (int i = 0; i < words.Length; i++)
        {
            string word = words[i].Trim();
            if (!wordsWithPronunication.Contains(word))
            {
                wordsWithPronunication.Add(word);
            }
        }
    }

    /// <summary>
    /// 初始化词汇符号记忆游戏参数列表
    /// </summary>
    private void InitSymbolGameModeParams()
    {
        // File format: one "key value" pair per line, split on a single space, with the value
        // parsed as int; blank lines are skipped. int.Parse accepts a trailing carriage return as
        // trailing whitespace. A non-integer value throws FormatException, a missing value throws
        // IndexOutOfRangeException, and a repeated key throws ArgumentException from
        // Dictionary.Add, stopping the load at that line.
        if (dictSymbolGameModeParams.Count != 0)
        {
            return;
        }

        string s = ((TextAsset)Resources.Load("ProdSymbolGameParams")).text;
        string[] lines = s.Trim().Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim() == string.Empty)
            {
                continue;
            }

            string[] kv = lines[i].Split(new char[] { ' ' });
            string key = kv[0];
            int value = int.Parse(kv[1]);
            dictSymbolGameModeParams.Add(key, value);
        }
    }

    /// <summary>
    /// 初始化词汇符号重音游戏参数列表
    /// </summary>
    private void InitSymbolAccentModeParams()
    {
        // Same "key value" line format as the symbol game parameters; InitModeSymbolAccent reads
        // these keys.
        if (dictSymbolAccentModeParams.Count != 0)
        {
            return;
        }

        string s = ((TextAsset)Resources.Load("ProdSymbolAccentParams")).text;
        string[] lines = s.Trim().Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim() == string.Empty)
            {
                continue;
            }

            string[] kv = lines[i].Split(new char[] { ' ' });
            string key = kv[0];
            int value = int.Parse(kv[1]);
            dictSymbolAccentModeParams.Add(key, value);
        }
    }

    /// <summary>
    /// 初始化词汇记忆游戏参数列表
    /// </summary>
    private void InitWordModeParams()
    {
        // Same "key value" line format; InitModeWord reads the four Count keys for each word mode
        // index.
        if (dictWordModeParams.Count != 0)
        {
            return;
        }

        string s = ((TextAsset)Resources.Load("ProdWordParams")).text;
        string[] lines = s.Trim().Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim() == string.Empty)
            {
                continue;
            }

            string[] kv = lines[i].Split(new char[] { ' ' });
            string key = kv[0];
            int value = int.Parse(kv[1]);
            dictWordModeParams.Add(key, value);
        }
    }

    /// <summary>
    /// 初始化听力游戏参数列表
    /// </summary>
    private void InitListeningModeParams()
    {
        // Same "key value" line format; InitModeListening reads keys suffixed with indexes
        // 100-114.
        if (dictListeningModeParams.Count != 0)
        {
            return;
        }

        string s = ((TextAsset)Resources.Load("ProdListeningParams")).text;
        string[] lines = s.Trim().Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim() == string.Empty)
            {
                continue;
            }

            string[] kv = lines[i].Split(new char[] { ' ' });
            string key = kv[0];
            int value = int.Parse(kv[1]);
            dictListeningModeParams.Add(key, value);
        }
    }

    /// <summary>
    /// 初始化短语游戏参数列表
    /// </summary>
    private void InitPhraseModeParams()
    {
        // Same "key value" line format; InitModePhrase reads CountLevel and CountWord for indexes
        // 200-214.
        if (dictPhraseModeParams.Count != 0)
        {
            return;
        }

        string s = ((TextAsset)Resources.Load("ProdPhraseParams")).text;
        string[] lines = s.Trim().Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim() == string.Empty)
            {
                continue;
            }

            string[] kv = lines[i].Split(new char[] { ' ' });
            string key = kv[0];
            int value = int.Parse(kv[1]);
            dictPhraseModeParams.Add(key, value);
        }
    }

    /// <summary>
    /// 初始化阅读游戏参数列表
    /// </summary>
    private void InitReadingModeParams()
    {
        // Same "key value" line format; InitModeReading reads CountLevel for indexes from 300.
        if (dictReadingingModeParams.Count != 0)
        {
            return;
        }

        string s = ((TextAsset)Resources.Load("ProdReadingParams")).text;
        string[] lines = s.Trim().Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim() == string.Empty)
            {
                continue;
            }

            string[] kv = lines[i].Split(new char[] { ' ' });
            string key = kv[0];
            int value = int.Parse(kv[1]);
            dictReadingingModeParams.Add(key, value);
        }
    }

    /// <summary>
    /// 初始化小说游戏参数列表
    /// </summary>
    private void InitNovelModeParams()
    {
        // Novel parameters use "key = value" lines with string values. Both sides are trimmed, and
        // only the text between the first and second '=' is kept as the value.
        if (dictNovelModeParams.Count != 0)
        {
            return;
        }

        string s = ((TextAsset)Resources.Load("ProdNovelParams")).text;
        string[] lines = s.Trim().Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim() == string.Empty)
            {
                continue;
            }

            string[] kv = lines[i].Split(new char[] { '=' });
            string key = kv[0].Trim();
            string value = kv[1].Trim();
            dictNovelModeParams.Add(key, value);
        }
    }

    /// <summary>
    /// 拼写教材游戏参数列表
    /// </summary>
    private void InitWordGradeModeParams()
    {
        if (dictWordGradeModeParams.Count != 0)
        {
            return;
        }

        // Textbook word parameters come from the GradeWords folder in Resources, in the same "key
        // value" format.
        string s = ((TextAsset)Resources.Load("GradeWords/Params")).text;
        string[] lines = s.Trim().Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim() == string.Empty)
            {
                continue;
            }

            string[] kv = lines[i].Split(new char[] { ' ' });
            string key = kv[0];
            int value = int.Parse(kv[1]);
            dictWordGradeModeParams.Add(key, value);
        }
    }

    /// <summary>
    /// 听力教材游戏参数列表
    /// </summary>
    private void InitListeningGradeModeParams()
    {
        if (dictListeningGradeModeParams.Count != 0)
        {
            return;
        }

        // Textbook listening parameters come from the GradeListenings folder, in the same format.
        string s = ((TextAsset)Resources.Load("GradeListenings/Params")).text;
        string[] lines = s.Trim().Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim() == string.Empty)
            {
                continue;
            }

            string[] kv = lines[i].Split(new char[] { ' ' });
            string key = kv[0];
            int value = int.Parse(kv[1]);
            dictListeningGradeModeParams.Add(key, value);
        }
    }

    /// <summary>
    /// 符号记忆教材游戏参数列表
    /// </summary>
    private void InitSymbolGradeModeParams()
    {
        if (dictSymbolGameGradeModeParams.Count != 0)
        {
            return;
        }

        // Textbook symbol parameters come from the GradeSymbols folder, in the same format.
        string s = ((TextAsset)Resources.Load("GradeSymbols/Params")).text;
        string[] lines = s.Trim().Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim() == string.Empty)
            {
                continue;
            }

            string[] kv = lines[i].Split(new char[] { ' ' });
            string key = kv[0];
            int value = int.Parse(kv[1]);
            dictSymbolGameGradeModeParams.Add(key, value);
        }
    }

    /// <summary>
    /// 短语记忆教材游戏参数列表
    /// </summary>
    private void InitPhraseGradeModeParams()
    {
        if (dictPhraseGradeModeParams.Count != 0)
        {
            return;
        }

        // Textbook phrase parameters come from the GradePhrases folder, in the same format.
        string s = ((TextAsset)Resources.Load("GradePhrases/Params")).text;
        string[] lines = s.Trim().Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim() == string.Empty)
            {
                continue;
            }

            string[] kv = lines[i].Split(new char[] { ' ' });
            string key = kv[0];
            int value = int.Parse(kv[1]);
            dictPhraseGradeModeParams.Add(key, value);
        }
    }

    /// <summary>
    /// 向服务器上更新分数
    /// </summary>
    /// <param name="newScore">新分数</param>
    /// <param name="submitToServer">是否上传服务器</param>
    public void UpdateScore(int newScore, bool submitToServer)
    {
        // Adds newScore, which may be negative, to the stored total; a stored 120 with newScore 5
        // becomes 125. Only the game panel named by display refreshes its label. The "Symbol"
        // display refreshes the symbol game panel.
        int score = PlayerPrefs.GetInt("Score");
        score += newScore;
        PlayerPrefs.SetInt("Score", score);

        if (display == "Symbol")
        {
            symbolGamePanel.GetComponent<SymbolGame>().SetScoreText();
        }

        if (display == "Game")
        {
            gamePanel.GetComponent<Game>().SetScoreText();
        }

        if (display == "Listening")
        {
            listeningPanel.GetComponent<Listening>().SetScoreText();
        }

        if (display == "Oral")
        {
            oralPanel.GetComponent<Oral>().SetScoreText();
        }

        if (display == "Phrase")
        {
            phrasePanel.GetComponent<Phrase>().SetScoreText();
        }

        if (display == "Reading")
        {
            readingPanel.GetComponent<Reading>().SetScoreText();
        }

        if (submitToServer)
        {
            // Submission goes through Network and does not wait for a reply; the local total is
            // already saved either way.
            gameObject.GetComponent<Network>().SubmitAchievementToServer();
        }
    }

    /// <summary>
    /// 向服务器上更新分数
    /// </summary>
    /// <param name="newScore">新分数</param>
    /// <param name="newGold">新金币</param>
    /// <param name="submitToServer">是否上传服务器</param>
    public void UpdateScore(int newScore, int newGold, bool submitToServer)
    {
        // Same as the two-argument overload, but also adds newGold to the stored Gold count before
        // refreshing labels.
        int score = PlayerPrefs.GetInt("Score");
        score += newScore;
        PlayerPrefs.SetInt("Score", score);

        int gold = PlayerPrefs.GetInt("Gold");
        PlayerPrefs.SetInt("Gold", gold + newGold);

        if (display == "Symbol")
        {
            symbolGamePanel.GetComponent<SymbolGame>().SetScoreText();
        }

        if (display == "Game")
        {
            gamePanel.GetComponent<Game>().SetScoreText();
        }

        if (display == "Listening")
        {
            listeningPanel.GetComponent<Listening>().SetScoreText();
        }

        if (display == "Oral")
        {
            oralPanel.GetComponent<Oral>().SetScoreText();
        }

        if (display == "Phrase")
        {
            phrasePanel.GetComponent<Phrase>().SetScoreText();
        }

        if (display == "Reading")
        {
            readingPanel.GetComponent<Reading>().SetScoreText();
        }

        if (submitToServer)
        {
            gameObject.GetComponent<Network>().SubmitAchievementToServer();
        }
    }

    /// <summary>
    /// 向服务器上传心跳请求
    /// </summary>
    private void SubmitHeartbeat()
    {
        // Starts an endless coroutine; each call starts another loop that runs alongside any
        // earlier one.
        StartCoroutine(SubmitHeartbeatInTime());
    }

    private IEnumerator SubmitHeartbeatInTime()
    {
        // The loop runs as long as this MonoBehaviour keeps running its coroutines. Without a user
        // id it only waits and checks again, so a later login starts heartbeats without a restart.
        while (true)
        {
            string userid = PlayerPrefs.GetString("UserId");
            if (userid == string.Empty)
            {
                yield return new WaitForSeconds(Common.intervalHeartbeat);
                continue;
            }

            string url = Common.GetHeartbeatUrl(userid);
            // The heartbeat reply is ignored because no callback is passed.
            gameObject.GetComponent<Network>().GetFromWWW(url, null);
            yield return new WaitForSeconds(Common.intervalHeartbeat);
        }
    }

    /// <summary>
    /// 下载单词发音
    /// </summary>
    public void DownloadWordAudio(List<string> wordNames)
    {
        // Words bundled in Resources are skipped. Every other word goes through the single-word
        // overload, which downloads only when no usable cached file exists.
        for (int i = 0; i < wordNames.Count; i++)
        {
            string word = wordNames[i];
            if (wordsWithPronunication.Contains(word))
            {
                continue;
            }

            DownloadWordAudio(word);
        }
    }

    /// <summary>
    /// 下载单词发音
    /// </summary>
    public void DownloadWordAudio(string word)
    {
        string localAudioPath = Common.GetAudioLocalPath(word);
        string fileUrl = "file:///" + localAudioPath;
        WWW www = new WWW(fileUrl);
        if (File.Exists(localAudioPath) && (www.size != 0))
        {
            return;
        }

        StartCoroutine(GetFromWWWCoroutine(word));
    }

    /// <summary>
    /// Waits for the download to finish, saves it through SaveAudio (which skips empty replies and
    /// editor runs), then disposes the request.
    /// </summary>
    private IEnumerator GetFromWWWCoroutine(string word)
    {
        string url = Common.GetWordUrl(word);
        WWW www = new WWW(url);
        yield return www;

        SaveAudio(www, word);
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Same download, but the finished request is handed to callback before disposal. The callback
    /// must finish using www before it returns, because Dispose follows right after.
    /// </summary>
    private IEnumerator GetFromWWWCoroutine(string word, Action<WWW, string> callback)
    {
        string url = Common.GetWordUrl(word);
        WWW www = new WWW(url);
        yield return www;

        if (callback != null)
        {
            callback(www, word);
        }

        www.Dispose();
        www = null;
    }

    /// <summary>
    /// 是否有发音
    /// </summary>
    /// <param name="word">单词</param>
    /// <returns></returns>
    public bool HasPronunciation(string word)
    {
        // True for bundled words or when a cached file exists on disk; the file's size is not
        // checked.
        if (wordsWithPronunication.Contains(word))
        {
            return true;
        }

        string localAudioPath = Common.GetAudioLocalPath(word);
        if (File.Exists(localAudioPath))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 发出单词声音
    /// </summary>
    /// <param name="word"></param>
    /// <param name="delayDuration"></param>
    /// <param name="play"></param>
    public void PlayWordAudio(string word, float delayDuration, bool play)
    {
        // Tries three sources in order: bundled clip, cached file, network download. With play
        // false nothing happens. In the editor, a word that is neither bundled nor cached stays
        // silent because no download starts there.
        try
        {
            if (!play)
            {
                return;
            }

            if (wordsWithPronunication.Contains(word))
            {
                audioManager.SetActive(true);
                AudioSource audioSource = audioManager.GetComponent<AudioSource>();
                // WordVolumn falls back to full volume 1 when the key was never written.
                float volumn = PlayerPrefs.HasKey("WordVolumn") ? PlayerPrefs.GetFloat("WordVolumn") : 1;
                audioSource.volume = volumn;
                // Bundled clips live under Resources/Pronunciation with a fixed "zzz" prefix
                // before the word.
                AudioClip clip = (AudioClip)Resources.Load("Pronunciation/zzz" + word, typeof(AudioClip));
                audioSource.clip = clip;
                audioSource.PlayDelayed(delayDuration);
            }
            else
            {
                string localAudioPath = Common.GetAudioLocalPath(word);
                if (File.Exists(localAudioPath))
                {
                    // The delay is stored in the shared field because PlayAudioFromLocal's
                    // callback runs later and reads it from there.
                    playAudioDelay = delayDuration;
                    PlayAudioFromLocal(word);
                    return;
                }

                if (Common.IsEditor())
                {
                    return;
                }

                // After the download, CallbackAfterDownloadWord saves the file and plays it with
                // whatever delay playAudioDelay holds at that moment.
                StartCoroutine(GetFromWWWCoroutine(word, CallbackAfterDownloadWord));
            }
        }
        catch (Exception)
        {
            // Any exception in the attempt deletes the cached file for the word, so the next play
            // fetches it again.
            print("Audio file error, delete it!");
            DelateAudio(word);
        }
    }

    private void CallbackAfterDownloadWord(WWW www, string word)
    {
        // The file is saved before playback, so a failure during playback still leaves the
        // downloaded file on disk.
        SaveAudio(www, word);
        PlayAudioFromWWW(www);
    }

    public void PlayAudioFromLocal(string name)
    {
        string localAudioPath = Common.GetAudioLocalPath(name);
        string localAudioUrl = "file:///" + localAudioPath;
        gameObject.GetComponent<Network>().GetFromWWW(localAudioUrl, PlayAudioFromWWW);
    }

    /// <summary>
    /// Plays straight from the server without saving a copy.
    /// </summary>
    public void PlayAudioFromWeb(string word)
    {
        string url = Common.GetWordUrl(word);
        gameObject.GetComponent<Network>().GetFromWWW(url, PlayAudioFromWWW);
    }

    /// <summary>
    /// 发出发音
    /// </summary>
    /// <param name="www">WWW对象</param>
    private void PlayAudioFromWWW(WWW www)
    {
        // An empty body returns silently. Audio is decoded as MPEG, neither 3D nor streamed, and
        // starts after playAudioDelay. On failure, the word to delete is taken from the URL text
        // after its first '='.
        try
        {
            if (www.bytes.Length == 0)
            {
                return;
            }

            audioManager.SetActive(true);
            AudioSource audioSource = audioManager.GetComponent<AudioSource>();
            float volumn = PlayerPrefs.HasKey("WordVolumn") ? PlayerPrefs.GetFloat("WordVolumn") : 1;
            audioSource.volume = volumn;
            AudioClip clip = www.GetAudioClip(false, false, AudioType.MPEG);
            audioSource.clip = clip;
            audioSource.PlayDelayed(playAudioDelay);
        }
        catch (Exception)
        {
            print("Audio file error, delete it!");

            string[] nameSplits = www.url.Split(new char[] { '=' });
            DelateAudio(nameSplits[1]);
        }
    }

    /// <summary>
    /// 保存发音至本地
    /// </summary>
    /// <param name="www">WWW对象</param>
    /// <param name="name">发音文件名称</param>
    public void SaveAudio(WWW www, string name)
    {
        // Editor runs never write cache files. Empty replies are not saved. Write exceptions are
        // ignored and leave no file, so the next play downloads the word again.
        if (Common.IsEditor())
        {
            return;
        }

        try
        {
            if (www.size == 0)
            {
                return;
            }

            string localAudioPath = Common.GetAudioLocalPath(name);
            File.WriteAllBytes(localAudioPath, www.bytes);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// 删除发音
    /// </summary>
    /// <param name="word">发音文件名称</param>
    private void DelateAudio(string word)
    {
        // File.Delete does not throw when the file is already absent.
        string localAudioPath = Common.GetAudioLocalPath(word);
        File.Delete(localAudioPath);
    }

    /// <summary>
    /// 分享屏幕截图
    /// </summary>
    public void ShareScreenshot(bool showLogo)
    {
        // Sizes the logo from an eighth of the screen width, using integer division: 5.5 units
        // wide and 1 unit tall. On a 1080-pixel-wide screen the unit is 135, so the logo is 742.5
        // by 135.
        RectTransform rect = screenshotLogoImage.GetComponent<RectTransform>();
        float width = Screen.width / 8;
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width * 5.5f);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, width);
        Common.ResetAlpha(screenshotLogoImage, 1);
        if (showLogo)
        {
            screenshotLogoImage.SetActive(true);
        }
        else
        {
            screenshotLogoImage.SetActive(false);
        }
        HideBannerAd();

        // The logo grows from scale 0 to 1 over 0.5 s with an overshoot ease. The capture starts
        // only when that tween completes, so the logo appears fully in the shot when showLogo is
        // true.
        screenshotLogoImage.GetComponent<RectTransform>().localScale = new Vector2(0, 0);
        screenshotLogoImage.GetComponent<RectTransform>().DOScale(1, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            string path = Application.persistentDataPath + '/' + Common.screenshotName;
            // The screenshot is written to a file named Common.screenshotName. The 0.3 s delayed
            // Invoke leaves time for that file before sharing starts.
            Application.CaptureScreenshot(Common.screenshotName);
            Invoke("ShareScreenshotInTime", 0.3f);
        });
    }

    /// <summary>
    /// Called by name through Invoke in ShareScreenshot, so the string there must match this
    /// method's name. It shares first, then fades the logo out over 0.3 s, hides it and restores
    /// the banner.
    /// </summary>
    private void ShareScreenshotInTime()
    {
        NativeShare share = gameObject.GetComponent<NativeShare>();
        share.gameManager = this;
        share.Share();
        screenshotLogoImage.GetComponent<Image>().DOFade(0, 0.3f).OnComplete(() =>
        {
            screenshotLogoImage.SetActive(false);
            ShowBannerAd();
        });
    }

    /// <summary>
    /// 初始化奖励对话框的价格文本
    /// </summary>
    public void InitPriceString(bool everyDay)
    {
        // With everyDay true, the price text is fetched at most once per calendar day. The date is
        // stored before the request is sent, so a failed request still uses up that day. With
        // everyDay false, it always fetches.
        string url = Common.GetParamsUrl("pstr7.5");
        if (!everyDay)
        {
            gameObject.GetComponent<Network>().GetFromWWW(url, InitPriceString);
        }
        else
        {
            if (Common.ParseDateTime("LastInitPriceDate").Date >= System.DateTime.Now.Date)
            {
                return;
            }

            PlayerPrefs.SetString("LastInitPriceDate", System.DateTime.Now.ToString());
            gameObject.GetComponent<Network>().GetFromWWW(url, InitPriceString);
        }
    }

    /// <summary>
    /// Stores the text after the seven-character "success" prefix as the price string; any other
    /// reply leaves the stored one unchanged.
    /// </summary>
    private void InitPriceString(WWW www)
    {
        string content = www.text.Trim();
        if (content.StartsWith("success"))
        {
            string priceString = content.Remove(0, 7);
            PlayerPrefs.SetString("PriceString7.5", priceString);
        }
    }

    /// <summary>
    /// 初始化背景音乐的参数
    /// </summary>
    public void InitBackgroundMusic()
    {
        // iOS forces the music prefs to unavailable and "Off" and returns. Elsewhere the stored
        // choices load first, and the server's availability flag then replaces them when it
        // arrives.
        if (Common.IsIPhone())
        {
            PlayerPrefs.SetInt("BackgroundMusicAvailable", 0);
            PlayerPrefs.SetString("BackgroundMusic", "Off");
            return;
        }

        backgroundMusic = PlayerPrefs.GetString("BackgroundMusic");
        backgroundMusicAvailable = PlayerPrefs.GetInt("BackgroundMusicAvailable");
        string url = Common.GetParamsUrl("bgm");
        gameObject.GetComponent<Network>().GetFromWWW(url, InitBackgroundMusic);
    }

    /// <summary>
    /// The text after "success" is '#'-separated, and only its first field is used: the
    /// availability flag, stored both in the field and in the pref.
    /// </summary>
    private void InitBackgroundMusic(WWW www)
    {
        string content = www.text.Trim();
        if (content.StartsWith("success"))
        {
            string[] temp = content.Remove(0, 7).Split(new char[] { '#' });
            int available = int.Parse(temp[0]);
            backgroundMusicAvailable = available;
            PlayerPrefs.SetInt("BackgroundMusicAvailable", available);
        }
    }

    /// <summary>
    /// 检测VIP状况
    /// </summary>
    public void CheckVIP()
    {
        // Skipped on iOS and for users with no id; otherwise the server's status code decides
        // UserType.
        if (Common.IsIPhone())
        {
            return;
        }

        string userid = PlayerPrefs.GetString("UserId");
        if (userid == string.Empty)
        {
            return;
        }

        string url = Common.GetVipCheckStatusByUserIdUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, CheckVIP);
    }

    /// <summary>
    /// Reply "0" maps to Common, "1" to VIP and "2" to Overdue. Any other reply leaves UserType
    /// unchanged, but the Me panel still refreshes its VIP image and texts.
    /// </summary>
    private void CheckVIP(WWW www)
    {
        string content = www.text.Trim();
        if (content == "0")
        {
            PlayerPrefs.SetString("UserType", "Common");
        }
        if (content == "1")
        {
            PlayerPrefs.SetString("UserType", "VIP");
        }
        if (content == "2")
        {
            PlayerPrefs.SetString("UserType", "Overdue");
        }

        mePanel.GetComponent<Me>().SetVIPImageVisibility();
        mePanel.GetComponent<Me>().SetTexts();
    }

    /// <summary>
    /// 每过一天才去更新一次参数
    /// </summary>
    public void UpdateVIPParams()
    {
        // Skipped on iOS and for VIP users; otherwise it runs at most once per calendar day. The
        // date is stored before the request is sent.
        if (Common.IsIPhone())
        {
            return;
        }

        string userType = PlayerPrefs.GetString("UserType");
        if (userType == "VIP")
        {
            return;
        }

        if (Common.ParseDateTime("LastVIPParamsUpdateDate").Date >= System.DateTime.Now.Date)
        {
            return;
        }

        PlayerPrefs.SetString("LastVIPParamsUpdateDate", System.DateTime.Now.ToString());
        string url = Common.GetParamsUrl("pparams6.2");
        gameObject.GetComponent<Network>().GetFromWWW(url, UpdateVIPParams);
    }

    /// <summary>
    /// 备份购买VIP的信息
    /// </summary>
    private void BackupVIPInfo()
    {
        // Sends the stored order details once per VIP user on non-iOS platforms. The BackupVIPInfo
        // flag is set only on a "success" reply, so a failed attempt is retried on the next
        // InitParams.
        if (Common.IsIPhone())
        {
            return;
        }

        if (!Common.IsVIP())
        {
            return;
        }

        int backupVIPInfo = PlayerPrefs.GetInt("BackupVIPInfo");
        if (backupVIPInfo == 1)
        {
            return;
        }

        string orderid = PlayerPrefs.GetString("OrderId");
        string userid = PlayerPrefs.GetString("UserId");
        string deviceid = Common.GetDeviceId();
        string orderDate = PlayerPrefs.GetString("OrderDate");
        int monthCount = PlayerPrefs.GetInt("MonthCount");
        // payType is 0 when PaySelect is "WX" and 1 for any other value, including an empty one.
        int payType = PlayerPrefs.GetString("PaySelect") == "WX" ? 0 : 1;
        string url = Common.GetBackupVIPInfoUrl(orderid, userid, deviceid, orderDate, monthCount, payType);
        gameObject.GetComponent<Network>().GetFromWWW(url, BackupVIPInfo);
    }

    /// <summary>
    /// Marks the backup as done only when the reply starts with "success".
    /// </summary>
    private void BackupVIPInfo(WWW www)
    {
        string content = www.text.Trim();
        if (content.StartsWith("success"))
        {
            PlayerPrefs.SetInt("BackupVIPInfo", 1);
        }
    }

    /// <summary>
    /// The reply after "success" is '|'-separated with at least seven fields: 0-2 are thresholds
    /// for other platforms, 3-5 are for iOS, and 6 is the spell limit. Fields 0-2 are written first
    /// on every platform and replaced by 3-5 on iPhone. For example, "success6|3|1|8|4|2|3000" on
    /// Android stores 6, 3, 1 and MaxSpellTimes 3000.
    /// </summary>
    private void UpdateVIPParams(WWW www)
    {
        string content = www.text.Trim();
        if (content.StartsWith("success"))
        {
            string versions = content.Remove(0, 7);
            string[] vs = versions.Split(new char[] { '|' });
            PlayerPrefs.SetInt("LevelLockedFrom", int.Parse(vs[0]));
            PlayerPrefs.SetInt("ReadingLevelLockedFrom", int.Parse(vs[1]));
            PlayerPrefs.SetInt("NovelChapterLockedFrom", int.Parse(vs[2]));
            PlayerPrefs.SetInt("MaxSpellTimes", int.Parse(vs[6]));

            if (Common.IsAndroid())
            {
                PlayerPrefs.SetInt("LevelLockedFrom", int.Parse(vs[0]));
                PlayerPrefs.SetInt("ReadingLevelLockedFrom", int.Parse(vs[1]));
                PlayerPrefs.SetInt("NovelChapterLockedFrom", int.Parse(vs[2]));
            }

            if (Common.IsIPhone())
            {
                PlayerPrefs.SetInt("LevelLockedFrom", int.Parse(vs[3]));
                PlayerPrefs.SetInt("ReadingLevelLockedFrom", int.Parse(vs[4]));
                PlayerPrefs.SetInt("NovelChapterLockedFrom", int.Parse(vs[5]));
            }
        }
    }

    /// <summary>
    /// 记录新的安装日志
    /// </summary>
    private void StatNewInstallations()
    {
        // Reports a new install once. The Installed flag is set before the request is sent, so a
        // lost request is not retried. The editor channel is never reported.
        if (PlayerPrefs.GetString("Channel") == "editor")
        {
            return;
        }

        int installed = PlayerPrefs.GetInt("Installed");
        if (installed == 1)
        {
            return;
        }

        PlayerPrefs.SetInt("Installed", 1);
        string channel = PlayerPrefs.GetString("Channel");
        string phoneBrand = string.Empty;
        phoneBrand = Common.GetPhoneBrand();
        string url = Common.GetNewInstallationStatUrl(phoneBrand);
        gameObject.GetComponent<Network>().GetFromWWW(url, null);
    }

    /// <summary>
    /// 初始化分数榜参数
    /// </summary>
    private void InitRankingParams()
    {
        // Fetched on every InitParams, with no daily limit.
        string url = Common.GetParamsUrl("rp");
        gameObject.GetComponent<Network>().GetFromWWW(url, InitRankingParams);
    }

    /// <summary>
    /// Four '|' fields after "success", in order: VIP fetch interval, common fetch interval,
    /// ranking list limit, competition ranking list limit.
    /// </summary>
    private void InitRankingParams(WWW www)
    {
        string content = www.text.Trim();
        if (content.StartsWith("success"))
        {
            string ps = content.Remove(0, 7);
            string[] vs = ps.Split(new char[] { '|' });
            PlayerPrefs.SetInt("RankingFetchIntervalVIP", int.Parse(vs[0]));
            PlayerPrefs.SetInt("RankingFetchIntervalCommon", int.Parse(vs[1]));
            PlayerPrefs.SetInt("MaxCountRankingItems", int.Parse(vs[2]));
            PlayerPrefs.SetInt("MaxCountCompetitionRankingItems", int.Parse(vs[3]));
        }
    }

    /// <summary>
    /// 初始化拼写参数
    /// </summary>
    private void InitSpellParams()
    {
        string url = Common.GetParamsUrl("spell");
        gameObject.GetComponent<Network>().GetFromWWW(url, InitSpellParams);
    }

    /// <summary>
    /// A single integer after "success" sets SpellRandomPosition.
    /// </summary>
    private void InitSpellParams(WWW www)
    {
        string content = www.text.Trim();
        if (content.StartsWith("success"))
        {
            string random = content.Remove(0, 7);
            PlayerPrefs.SetInt("SpellRandomPosition", int.Parse(random));
        }
    }

    /// <summary>
    /// 统计渠道+品牌的使用量
    /// </summary>
    private void StatChannelBrand()
    {
        // Sends at most one channel-and-brand statistic per calendar day; the date is stored
        // before the request.
        if (Common.ParseDateTime("LastStatDate").Date >= System.DateTime.Now.Date)
        {
            return;
        }

        PlayerPrefs.SetString("LastStatDate", System.DateTime.Now.ToString());

        // 获取手机的品牌
        string phoneBrand = Common.GetPhoneBrand();

        // 发送服务器进行统计
        string url = Common.GetStatUrl(phoneBrand);
        gameObject.GetComponent<Network>().GetFromWWW(url, null);
    }

    /// <summary>
    /// 从服务器获取关闭广告的渠道和时间点列表
    /// </summary>
    public void InitChannelsCloseAd()
    {
        // At most once per calendar day, it replaces the channel list seeded on first launch with
        // the server's list.
        if (Common.ParseDateTime("LastInitChannelsCloseAdDate").Date >= System.DateTime.Now.Date)
        {
            return;
        }

        PlayerPrefs.SetString("LastInitChannelsCloseAdDate", System.DateTime.Now.ToString());

        string url = Common.GetParamsUrl("cacs");
        gameObject.GetComponent<Network>().GetFromWWW(url, InitChannelsCloseAd);
    }

    /// <summary>
    /// The whole text after "success" is stored as it is, without parsing.
    /// </summary>
    private void InitChannelsCloseAd(WWW www)
    {
        string content = www.text.Trim();
        if (content.StartsWith("success"))
        {
            string channelAndCloseAd = content.Remove(0, 7);
            PlayerPrefs.SetString("ChannelsCloseAd", channelAndCloseAd);
        }
    }

    /// <summary>
    /// 显示广告
    /// </summary>
    public void ShowBannerAd()
    {
        Common.ShowQQBannerAd();
    }

    /// <summary>
    /// 隐藏广告
    /// </summary>
    public void HideBannerAd()
    {
    }

    /// <summary>
    /// 显示插屏广告，间隔不少于Common.minutesToShowInterstitialAd分钟
    /// </summary>
    public void ShowInterstitialAd()
    {
        // The timer resets only when an ad is actually requested, so calls inside the interval are
        // dropped, not queued. With a 5-minute interval and the last ad at minute 0, a call at
        // minute 4 returns and a call at minute 5 shows an ad and resets the timer.
        if ((DateTime.Now - interstitialAdStartTime).TotalMinutes < Common.minutesToShowInterstitialAd)
            return;
        interstitialAdStartTime = DateTime.Now;
        Common.ShowQQInterstitialAd();
    }

    /// <summary>
    /// 提示用户更新
    /// </summary>
    private void ShowUpgradeTip()
    {
        // Editor and Android only. TimeSpan.Days is truncated, so the check needs at least two
        // whole days since the last tip; 1 day and 23 hours gives Days = 1 and returns.
        if (Common.IsEditor() || Common.IsAndroid())
        {
            DateTime upgradeTipDate = Common.ParseDateTime("LastUpgradeTipDate");
            if ((DateTime.Now - upgradeTipDate).Days <= 1)
            {
                return;
            }

            string url = Common.GetParamsUrl("upgradetip");
            gameObject.GetComponent<Network>().GetFromWWW(url, UpgradeTip);
        }
    }

    /// <summary>
    /// The reply after "success" is "need|version|text", and need must be 1. The current version is
    /// the first two digits of the version name with dots removed ("2.3.1" becomes "231", then 23).
    /// The latest version loses all its dots ("2.4" becomes 24). The tip shows only when the latest
    /// value is greater, and the date is stored only then. Parse errors are swallowed.
    /// </summary>
    private void UpgradeTip(WWW www)
    {
        string content = www.text.Trim();
        try
        {
            if (!content.StartsWith("success"))
            {
                return;
            }

            string[] temp = content.Remove(0, 7).Split(new char[] { '|' });
            int need = int.Parse(temp[0]);
            if (need != 1)
            {
                return;
            }

            int currentVersion = int.Parse(Common.GetVersionName().Replace(".", string.Empty).Substring(0, 2));
            string lastestVersion = temp[1];
            int cint = int.Parse(lastestVersion.Replace(".", string.Empty));
            if (cint <= currentVersion)
            {
                return;
            }

            PlayerPrefs.SetString("LastUpgradeTipDate", System.DateTime.Now.ToString());
            string tipText = temp[2];
            UpgradeTip upgradeTip = upgradeTipPanel.GetComponent<UpgradeTip>();
            upgradeTip.gameManager = this;
            upgradeTip.lastestVersion = lastestVersion;
            upgradeTip.tipText = tipText;
            upgradeTip.PlayInAnimation();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// 初始化背景音乐的索引列表
    /// </summary>
    public void InitBackgroundMusicIndexes()
    {
        // Clears and reparses the stored '|' list; an empty pref falls back to tracks 0, 1 and 2.
        // A non-integer entry throws and leaves the list partly filled. iOS keeps whatever the
        // list already holds.
        if (Common.IsIPhone())
        {
            return;
        }

        string s = PlayerPrefs.GetString("BackgroundMusicIndexes");
        if (s == string.Empty)
        {
            s = "0|1|2";
        }

        string[] temp = s.Split(new char[] { '|' });
        backgroundMusicIndexes.Clear();
        for (int i = 0; i < temp.Length; i++)
        {
            backgroundMusicIndexes.Add(int.Parse(temp[i]));
        }
    }

    /// <summary>
    /// 保存当前勾选的背景音乐索引列表
    /// </summary>
    public void SaveBackgroundMusicIndexes()
    {
        // Joins the list with '|' and no trailing separator, so [0, 2, 3] becomes "0|2|3". An
        // empty list stores an empty string, which InitBackgroundMusicIndexes reads back as the
        // default tracks.
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < backgroundMusicIndexes.Count; i++)
        {
            if (i < (backgroundMusicIndexes.Count - 1))
            {
                sb.Append(backgroundMusicIndexes[i] + "|");
            }
            else
            {
                sb.Append(backgroundMusicIndexes[i]);
            }
        }

        PlayerPrefs.SetString("BackgroundMusicIndexes", sb.ToString());
    }

    /// <summary>
    /// 初始化正在背的生词
    /// </summary>
    public void InitNewWords()
    {
        // One list per degree, from keys NewWords0, NewWords1 and so on, each a '|' list. Empty
        // entries are dropped and each list is sorted, so the stored order is not kept: " b| a||c
        // " gives [a, b, c].
        newWords.Clear();
        for (int i = 0; i < Common.degrees.Count; i++)
        {
            List<string> list = new List<string>();
            string s = PlayerPrefs.GetString("NewWords" + i);
            string[] ws = s.Split(new char[] { '|' });
            for (int j = 0; j < ws.Length; j++)
            {
                string w = ws[j].Trim();
                if (w != string.Empty)
                {
                    list.Add(w);
                }
            }
            list.Sort();
            newWords.Add(list);
        }
    }

    /// <summary>
    /// 初始化正在背的符号生词
    /// </summary>
    public void InitNewWordsSymbol()
    {
        newWordsSymbol.Clear();
        for (int i = 0; i < Common.degrees.Count; i++)
        {
            List<string> list = new List<string>();
            // Symbol new words use keys NewWordsSymbol500, 501 and so on, with the same trimming
            // and sorting.
            string s = PlayerPrefs.GetString("NewWordsSymbol" + (500 + i));
            string[] ws = s.Split(new char[] { '|' });
            for (int j = 0; j < ws.Length; j++)
            {
                string w = ws[j].Trim();
                if (w != string.Empty)
                {
                    list.Add(w);
                }
            }
            list.Sort();
            newWordsSymbol.Add(list);
        }
    }

    /// <summary>
    /// 初始化正在背的听力生词
    /// </summary>
    public void InitNewWordsListening()
    {
        newWordsListening.Clear();
        for (int i = 0; i < Common.degrees.Count; i++)
        {
            List<string> list = new List<string>();
            // Listening new words use keys NewWordsListening100 and up, with the same parsing.
            string s = PlayerPrefs.GetString("NewWordsListening" + (i + 100));
            string[] ws = s.Split(new char[] { '|' });
            for (int j = 0; j < ws.Length; j++)
            {
                string w = ws[j].Trim();
                if (w != string.Empty)
                {
                    list.Add(w);
                }
            }
            list.Sort();
            newWordsListening.Add(list);
        }
    }

    /// <summary>
    /// 初始化正在背的短语生词
    /// </summary>
    public void InitNewWordsPhrase()
    {
        newWordsPhrase.Clear();
        for (int i = 0; i < Common.degrees.Count; i++)
        {
            List<string> list = new List<string>();
            // Phrase new words use keys NewWordsPhrase200 and up, with the same parsing.
            string s = PlayerPrefs.GetString("NewWordsPhrase" + (i + 200));
            string[] ws = s.Split(new char[] { '|' });
            for (int j = 0; j < ws.Length; j++)
            {
                string w = ws[j].Trim();
                if (w != string.Empty)
                {
                    list.Add(w);
                }
            }
            list.Sort();
            newWordsPhrase.Add(list);
        }
    }

    /// <summary>
    /// 初始化正在背的阅读生词
    /// </summary>
    public void InitNewWordsReading()
    {
        newWordsReading.Clear();
        for (int i = 0; i < Common.degrees.Count; i++)
        {
            List<string> list = new List<string>();
            // Reading new words use keys NewWordsReading300 and up, with the same parsing.
            string s = PlayerPrefs.GetString("NewWordsReading" + (i + 300));
            string[] ws = s.Split(new char[] { '|' });
            for (int j = 0; j < ws.Length; j++)
            {
                string w = ws[j].Trim();
                if (w != string.Empty)
                {
                    list.Add(w);
                }
            }
            list.Sort();
            newWordsReading.Add(list);
        }
    }

    /// <summary>
    /// 初始化正在背的口语生词
    /// </summary>
    public void InitNewWordsOral()
    {
        // Oral new words form a single list. Entries are kept as stored, neither trimmed nor
        // sorted, and only an empty pref gives an empty list.
        newWordsOral.Clear();
        string s = PlayerPrefs.GetString("NewWordsOral");
        if (s != string.Empty)
        {
            string[] ws = s.Split(new char[] { '|' });
            for (int i = 0; i < ws.Length; i++)
            {
                newWordsOral.Add(ws[i]);
            }
        }
    }

    /// <summary>
    /// For each primary textbook, the code is its name up to the first '-'. Grades 0-6 and terms
    /// 0-1 give 14 lists stored in the order grade * 2 + term, read from "NewWords10" + code +
    /// grade + term. For a code "X", grade 3 term 1 reads "NewWords10X31" into position 7. Lists
    /// are not sorted.
    /// </summary>
    public void InitPrimaryGradeNewWords()
    {
        for (int i = 0; i < Common.textbooksPrimary.Count; i++)
        {
            string roman = Common.textbooksPrimary[i].Split(new char[] { '-' })[0];
            List<List<string>> listOuter = new List<List<string>>();
            for (int j = 0; j <= 6; j++)
            {
                for (int k = 0; k <= 1; k++)
                {
                    List<string> list = new List<string>();
                    string s = PlayerPrefs.GetString("NewWords10" + roman + j.ToString() + k.ToString());
                    string[] ws = s.Split(new char[] { '|' });
                    for (int m = 0; m < ws.Length; m++)
                    {
                        string w = ws[m].Trim();
                        if (w != string.Empty)
                        {
                            list.Add(w);
                        }
                    }
                    listOuter.Add(list);
                }
            }
            primaryGradeNewWords.Add(listOuter);
        }
    }

    /// <summary>
    /// Same layout as the primary word lists, with keys prefixed "NewWordsListening110".
    /// </summary>
    public void InitPrimaryGradeNewWordsListening()
    {
        for (int i = 0; i < Common.textbooksPrimary.Count; i++)
        {
            string roman = Common.textbooksPrimary[i].Split(new char[] { '-' })[0];
            List<List<string>> listOuter = new List<List<string>>();
            for (int j = 0; j <= 6; j++)
            {
                for (int k = 0; k <= 1; k++)
                {
                    List<string> list = new List<string>();
                    string s = PlayerPrefs.GetString("NewWordsListening110" + roman + j.ToString() + k.ToString());
                    string[] ws = s.Split(new char[] { '|' });
                    for (int m = 0; m < ws.Length; m++)
                    {
                        string w = ws[m].Trim();
                        if (w != string.Empty)
                        {
                            list.Add(w);
                        }
                    }
                    listOuter.Add(list);
                }
            }
            primaryGradeNewWordsListening.Add(listOuter);
        }
    }

    /// <summary>
    /// Same layout as the primary word lists, with keys prefixed "NewWordsSymbol510".
    /// </summary>
    public void InitPrimaryGradeNewWordsSymbol()
    {
        for (int i = 0; i < Common.textbooksPrimary.Count; i++)
        {
            string roman = Common.textbooksPrimary[i].Split(new char[] { '-' })[0];
            List<List<string>> listOuter = new List<List<string>>();
            for (int j = 0; j <= 6; j++)
            {
                for (int k = 0; k <= 1; k++)
                {
                    List<string> list = new List<string>();
                    string s = PlayerPrefs.GetString("NewWordsSymbol510" + roman + j.ToString() + k.ToString());
                    string[] ws = s.Split(new char[] { '|' });
                    for (int m = 0; m < ws.Length; m++)
                    {
                        string w = ws[m].Trim();
                        if (w != string.Empty)
                        {
                            list.Add(w);
                        }
                    }
                    listOuter.Add(list);
                }
            }
            primaryGradeNewWordsSymbol.Add(listOuter);
        }
    }

    /// <summary>
    /// Junior textbooks cover grades 0-9 with two terms each, giving 20 lists per textbook in the
    /// order grade * 2 + term, from keys "NewWords0" + code + grade + term.
    /// </summary>
    public void InitJunoirGradeNewWords()
    {
        for (int i = 0; i < Common.textbooksJunior.Count; i++)
        {
            string roman = Common.textbooksJunior[i].Split(new char[] { '-' })[0];
            List<List<string>> listOuter = new List<List<string>>();
            for (int j = 0; j <= 9; j++)
            {
                for (int k = 0; k <= 1; k++)
                {
                    List<string> list = new List<string>();
                    string s = PlayerPrefs.GetString("NewWords0" + roman + j.ToString() + k.ToString());
                    string[] ws = s.Split(new char[] { '|' });
                    for (int m = 0; m < ws.Length; m++)
                    {
                        string w = ws[m].Trim();
                        if (w != string.Empty)
                        {
                            list.Add(w);
                        }
                    }
                    listOuter.Add(list);
                }
            }
            juniorGradeNewWords.Add(listOuter);
        }
    }

    /// <summary>
    /// Same layout as the junior word lists, with keys prefixed "NewWordsListening100".
    /// </summary>
    public void InitJuniorGradeNewWordsListening()
    {
        for (int i = 0; i < Common.textbooksJunior.Count; i++)
        {
            string roman = Common.textbooksJunior[i].Split(new char[] { '-' })[0];
            List<List<string>> listOuter = new List<List<string>>();
            for (int j = 0; j <= 9; j++)
            {
                for (int k = 0; k <= 1; k++)
                {
                    List<string> list = new List<string>();
                    string s = PlayerPrefs.GetString("NewWordsListening100" + roman + j.ToString() + k.ToString());
                    string[] ws = s.Split(new char[] { '|' });
                    for (int m = 0; m < ws.Length; m++)
                    {
                        string w = ws[m].Trim();
                        if (w != string.Empty)
                        {
                            list.Add(w);
                        }
                    }
                    listOuter.Add(list);
                }
            }
            juniorGradeNewWordsListening.Add(listOuter);
        }
    }

    /// <summary>
    /// Same layout as the junior word lists, with keys prefixed "NewWordsSymbol500".
    /// </summary>
    public void InitJuniorGradeNewWordsSymbol()
    {
        for (int i = 0; i < Common.textbooksJunior.Count; i++)
        {
            string roman = Common.textbooksJunior[i].Split(new char[] { '-' })[0];
            List<List<string>> listOuter = new List<List<string>>();
            for (int j = 0; j <= 9; j++)
            {
                for (int k = 0; k <= 1; k++)
                {
                    List<string> list = new List<string>();
                    string s = PlayerPrefs.GetString("NewWordsSymbol500" + roman + j.ToString() + k.ToString());
                    string[] ws = s.Split(new char[] { '|' });
                    for (int m = 0; m < ws.Length; m++)
                    {
                        string w = ws[m].Trim();
                        if (w != string.Empty)
                        {
                            list.Add(w);
                        }
                    }
                    listOuter.Add(list);
                }
            }
            juniorGradeNewWordsSymbol.Add(listOuter);
        }
    }

    /// <summary>
    /// High-level textbooks have no term split: 13 lists for j = 0 to 12, keyed "NewWords1" + code
    /// + "0" + j. So j = 5 gives "...05" and j = 12 gives "...012".
    /// </summary>
    public void InitHighGradeNewWords()
    {
        for (int i = 0; i < Common.textbooksHigh.Count; i++)
        {
            string roman = Common.textbooksHigh[i].Split(new char[] { '-' })[0];
            List<List<string>> listOuter = new List<List<string>>();
            for (int j = 0; j <= 12; j++)
            {
                List<string> list = new List<string>();
                string s = PlayerPrefs.GetString("NewWords1" + roman + "0" + j.ToString());
                string[] ws = s.Split(new char[] { '|' });
                for (int m = 0; m < ws.Length; m++)
                {
                    string w = ws[m].Trim();
                    if (w != string.Empty)
                    {
                        list.Add(w);
                    }
                }
                listOuter.Add(list);
            }
            highGradeNewWords.Add(listOuter);
        }
    }

    /// <summary>
    /// Same layout as the high-level word lists, with keys prefixed "NewWordsListening101".
    /// </summary>
    public void InitHighGradeNewWordsListening()
    {
        for (int i = 0; i < Common.textbooksHigh.Count; i++)
        {
            string roman = Common.textbooksHigh[i].Split(new char[] { '-' })[0];
            List<List<string>> listOuter = new List<List<string>>();
            for (int j = 0; j <= 12; j++)
            {
                List<string> list = new List<string>();
                string s = PlayerPrefs.GetString("NewWordsListening101" + roman + "0" + j.ToString());
                string[] ws = s.Split(new char[] { '|' });
                for (int m = 0; m < ws.Length; m++)
                {
                    string w = ws[m].Trim();
                    if (w != string.Empty)
                    {
                        list.Add(w);
                    }
                }
                listOuter.Add(list);
            }
            highGradeNewWordsListening.Add(listOuter);
        }
    }

    /// <summary>
    /// Same layout as the high-level word lists, with keys prefixed "NewWordsSymbol501".
    /// </summary>
    public void InitHighGradeNewWordsSymbol()
    {
        for (int i = 0; i < Common.textbooksHigh.Count; i++)
        {
            string roman = Common.textbooksHigh[i].Split(new char[] { '-' })[0];
            List<List<string>> listOuter = new List<List<string>>();
            for (int j = 0; j <= 12; j++)
            {
                List<string> list = new List<string>();
                string s = PlayerPrefs.GetString("NewWordsSymbol501" + roman + "0" + j.ToString());
                string[] ws = s.Split(new char[] { '|' });
                for (int m = 0; m < ws.Length; m++)
                {
                    string w = ws[m].Trim();
                    if (w != string.Empty)
                    {
                        list.Add(w);
                    }
                }
                listOuter.Add(list);
            }
            highGradeNewWordsSymbol.Add(listOuter);
        }
    }

    /// <summary>
    /// Five lists for i = 0 to 4, keyed "NewWords15nce0" + i; each call appends them to the field.
    /// </summary>
    public void InitNCEGradeNewWords()
    {
        for (int i = 0; i <= 4; i++)
        {
            List<string> list = new List<string>();
            string s = PlayerPrefs.GetString("NewWords15nce0" + i.ToString());
            string[] ws = s.Split(new char[] { '|' });
            for (int j = 0; j < ws.Length; j++)
            {
                string w = ws[j].Trim();
                if (w != string.Empty)
                {
                    list.Add(w);
                }
            }
            nceGradeNewWords.Add(list);
        }
    }

    /// <summary>
    /// Five listening lists, keyed "NewWordsListening115nce0" + i.
    /// </summary>
    public void InitNCEGradeNewWordsListening()
    {
        for (int i = 0; i <= 4; i++)
        {
            List<string> list = new List<string>();
            string s = PlayerPrefs.GetString("NewWordsListening115nce0" + i.ToString());
            string[] ws = s.Split(new char[] { '|' });
            for (int j = 0; j < ws.Length; j++)
            {
                string w = ws[j].Trim();
                if (w != string.Empty)
                {
                    list.Add(w);
                }
            }
            nceGradeNewWordsListening.Add(list);
        }
    }

    /// <summary>
    /// Five symbol lists, keyed "NewWordsSymbol515nce0" + i.
    /// </summary>
    public void InitNCEGradeNewWordsSymbol()
    {
        for (int i = 0; i <= 4; i++)
        {
            List<string> list = new List<string>();
            string s = PlayerPrefs.GetString("NewWordsSymbol515nce0" + i.ToString());
            string[] ws = s.Split(new char[] { '|' });
            for (int j = 0; j < ws.Length; j++)
            {
                string w = ws[j].Trim();
                if (w != string.Empty)
                {
                    list.Add(w);
                }
            }
            nceGradeNewWordsSymbol.Add(list);
        }
    }

    /// <summary>
    /// Five phrase lists, keyed "NewWordsPhrase215nce0" + i.
    /// </summary>
    public void InitNCEGradeNewWordsPhrase()
    {
        for (int i = 0; i <= 4; i++)
        {
            List<string> list = new List<string>();
            string s = PlayerPrefs.GetString("NewWordsPhrase215nce0" + i.ToString());
            string[] ws = s.Split(new char[] { '|' });
            for (int j = 0; j < ws.Length; j++)
            {
                string w = ws[j].Trim();
                if (w != string.Empty)
                {
                    list.Add(w);
                }
            }
            nceGradeNewWordsPhrase.Add(list);
        }
    }

    /// <summary>
    /// 下载生词，如果是VIP的话
    /// </summary>
    public void DownloadNewWordsForVIP()
    {
        // Only a stored UserType of exactly "VIP" downloads; Common and Overdue users are skipped.
        string userType = PlayerPrefs.GetString("UserType");
        if (userType != "VIP")
        {
            return;
        }

        DownloadNewWords();
    }

    /// <summary>
    /// 下载服务器上的成绩
    /// </summary>
    public void DownloadAchievement()
    {
        // Requests the account's progress. The callback overwrites local max levels with the
        // server values, including lower ones.
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetAchievementDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadAchievement);
    }

    /// <summary>
    /// A reply counts if it contains both braces, and Common.GetDictionaryFromJson turns it into
    /// string pairs. Each level list is split on '|'; if that gives a single item, it is split
    /// again on '.', so "3.5.1" and "3|5|1" both give [3, 5, 1]. Position i maps to MaxLevel + i.
    /// </summary>
    private void DownloadAchievement(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Dictionary<string, string> dict = Common.GetDictionaryFromJson(content);

            string[] mls = dict["maxlevels"].Split(new char[] { '|' });
            if (mls.Length == 1)
            {
                mls = dict["maxlevels"].Split(new char[] { '.' });
            }
            for (int i = 0; i < mls.Length; i++)
            {
                PlayerPrefs.SetInt("MaxLevel" + i, int.Parse(mls[i]));
            }

            // Listening levels go to ListeningMaxLevel + (100 + i).
            string[] lmls = dict["listeningmaxlevels"].Split(new char[] { '|' });
            if (lmls.Length == 1)
            {
                lmls = dict["listeningmaxlevels"].Split(new char[] { '.' });
            }
            for (int i = 0; i < lmls.Length; i++)
            {
                PlayerPrefs.SetInt("ListeningMaxLevel" + (i + 100), int.Parse(lmls[i]));
            }

            // Symbol lists that are empty or "null" become "0", so only degree 0 is written, with
            // level 0. The accent and grammar lists below get the same treatment.
            dict["symbolmaxlevels"] = dict["symbolmaxlevels"] == string.Empty || dict["symbolmaxlevels"] == "null" ? "0" : dict["symbolmaxlevels"];
            string[] smls = dict["symbolmaxlevels"].Split(new char[] { '|' });
            if (smls.Length == 1)
            {
                smls = dict["symbolmaxlevels"].Split(new char[] { '.' });
            }
            for (int i = 0; i < smls.Length; i++)
            {
                PlayerPrefs.SetInt("SymbolGameMaxLevel" + (i + 500), int.Parse(smls[i]));
            }

            dict["accentmaxlevels"] = dict["accentmaxlevels"] == string.Empty || dict["accentmaxlevels"] == "null" ? "0" : dict["accentmaxlevels"];
            string[] saml = dict["accentmaxlevels"].Split(new char[] { '|' });
            if (saml.Length == 1)
            {
                saml = dict["accentmaxlevels"].Split(new char[] { '.' });
            }
            for (int i = 0; i < saml.Length; i++)
            {
                // Accent levels go to SymbolAccentMaxLevel + (600 + i).
                PlayerPrefs.SetInt("SymbolAccentMaxLevel" + (i + 600), int.Parse(saml[i]));
            }

            dict["grammarmaxlevels"] = dict["grammarmaxlevels"] == string.Empty || dict["grammarmaxlevels"] == "null" ? "0" : dict["grammarmaxlevels"];
            string[] gml = dict["grammarmaxlevels"].Split(new char[] { '|' });
            if (gml.Length == 1)
            {
                gml = dict["grammarmaxlevels"].Split(new char[] { '.' });
            }
            for (int i = 0; i < gml.Length; i++)
            {
                // Grammar keys count from 1, so the first value is stored in GrammarMaxLevel1.
                PlayerPrefs.SetInt("GrammarMaxLevel" + (i + 1).ToString(), int.Parse(gml[i]));
            }

            string[] pmls = dict["phrasemaxlevels"].Split(new char[] { '|' });
            if (pmls.Length == 1)
            {
                pmls = dict["phrasemaxlevels"].Split(new char[] { '.' });
            }
            for (int i = 0; i < pmls.Length; i++)
            {
                // Phrase levels go to PhraseMaxLevel + (200 + i).
                PlayerPrefs.SetInt("PhraseMaxLevel" + (i + 200), int.Parse(pmls[i]));
            }

            // Oral progress is one value, and "null" becomes 0.
            PlayerPrefs.SetInt("OralMaxLevel", dict["oralmaxlevel"] == "null" ? 0 : int.Parse(dict["oralmaxlevel"]));
        }
    }

    /// <summary>
    /// 下载教材的成绩
    /// </summary>
    public void DownloadGradeAchievement()
    {
        // Downloads textbook progress for the stored user id.
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetGradeAchievementDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadGradeAchievement);
    }

    /// <summary>
    /// phrasemaxlevels is optional; the other three keys must be present or the lookup throws.
    /// </summary>
    private void DownloadGradeAchievement(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Dictionary<string, string> dict = Common.GetDictionaryFromJson(content);
            SetGradeMaxLevels(dict["maxlevels"]);
            SetGradeListeningMaxLevels(dict["listeningmaxlevels"]);
            SetGradeSymbolMaxLevels(dict["symbolmaxlevels"]);
            if (dict.ContainsKey("phrasemaxlevels"))
            {
                SetGradePhraseMaxLevels(dict["phrasemaxlevels"]);
            }
        }
    }

    /// <summary>
    /// The input is '$'-separated sections for primary, junior and high, plus an optional NCE
    /// section. Within a section, '.' separates entries, and each entry is "term0-term1". Primary
    /// expects 6 entries per textbook (grades 1-6), junior 4 (grades 6-9) and high 11 (one value
    /// each). A count mismatch returns and leaves the later sections unwritten.
    /// </summary>
    private void SetGradeMaxLevels(string maxLevels)
    {
        string[] strs = maxLevels.Split(new char[] { '$' });
        string primaryMaxLevels = strs[0];
        string juniorMaxLevels = strs[1];
        string highMaxLevels = strs[2];
        string[] ss = null;

        ss = primaryMaxLevels.Split(new char[] { '.' });
        if (ss.Length != Common.textbooksPrimary.Count * 6)
        {
            return;
        }

        for (int i = 0; i < Common.textbooksPrimary.Count; i++)
        {
            string roman = Common.textbooksPrimary[i].Split(new char[] { '-' })[0];
            for (int j = 1; j <= 6; j++)
            {
                // Textbook i, grade j reads ss[i * 6 + j - 1]; with two textbooks, textbook 1
                // grade 3 reads ss[8]. The key is "MaxLevel" + degree index + code + grade,
                // followed by the character '0' or '1' for the term.
                string num = ss[i * 6 + j - 1];
                PlayerPrefs.SetInt("MaxLevel" + Common.degrees.IndexOf("Primary") + roman + j + '0',
                    int.Parse(num.Split(new char[] { '-' })[0]));
                PlayerPrefs.SetInt("MaxLevel" + Common.degrees.IndexOf("Primary") + roman + j + '1',
                    int.Parse(num.Split(new char[] { '-' })[1]));
            }
        }

        ss = juniorMaxLevels.Split(new char[] { '.' });
        if (ss.Length != Common.textbooksJunior.Count * 4)
        {
            return;
        }

        for (int i = 0; i < Common.textbooksJunior.Count; i++)
        {
            string roman = Common.textbooksJunior[i].Split(new char[] { '-' })[0];
            for (int j = 6; j <= 9; j++)
            {
                // Junior grades start at 6, so textbook i, grade j reads ss[i * 4 + j - 6];
                // textbook 1 grade 8 reads ss[6].
                string num = ss[i * 4 + j - 6];
                PlayerPrefs.SetInt("MaxLevel" + Common.degrees.IndexOf("Junior") + roman + j + '0',
                    int.Parse(num.Split(new char[] { '-' })[0]));
                PlayerPrefs.SetInt("MaxLevel" + Common.degrees.IndexOf("Junior") + roman + j + '1',
                    int.Parse(num.Split(new char[] { '-' })[1]));
            }
        }

        ss = highMaxLevels.Split(new char[] { '.' });
        if (ss.Length != Common.textbooksHigh.Count * 11)
        {
            return;
        }

        for (int i = 0; i < Common.textbooksHigh.Count; i++)
        {
            string roman = Common.textbooksHigh[i].Split(new char[] { '-' })[0];
            for (int j = 1; j <= 11; j++)
            {
                // High sections use only the part before '-', stored under "MaxLevel" + degree
                // index + code + "0" + j, so j = 11 ends in "011".
                string num = ss[i * 11 + j - 1];
                PlayerPrefs.SetInt("MaxLevel" + Common.degrees.IndexOf("High") + roman + "0" + j,
                    int.Parse(num.Split(new char[] { '-' })[0]));
            }
        }

        // The optional NCE section holds four plain values, stored to MaxLevel15nce01 through
        // MaxLevel15nce04.
        if (strs.Length == 4)
        {
            string nceMaxLevels = strs[3];
            ss = nceMaxLevels.Split(new char[] { '.' });
            for (int i = 1; i <= 4; i++)
            {
                PlayerPrefs.SetInt("MaxLevel15nce0" + i, int.Parse(ss[i - 1]));
            }
        }
    }

    /// <summary>
    /// Same section layout and index arithmetic as SetGradeMaxLevels, with the degree index offset
    /// by 100 in the keys.
    /// </summary>
    private void SetGradeListeningMaxLevels(string listeningMaxLevels)
    {
        string[] strs = listeningMaxLevels.Split(new char[] { '$' });
        string primaryMaxLevels = strs[0];
        string juniorMaxLevels = strs[1];
        string highMaxLevels = strs[2];
        string[] ss = null;

        ss = primaryMaxLevels.Split(new char[] { '.' });
        if (ss.Length != Common.textbooksPrimary.Count * 6)
        {
            return;
        }

        for (int i = 0; i < Common.textbooksPrimary.Count; i++)
        {
            string roman = Common.textbooksPrimary[i].Split(new char[] { '-' })[0];
            for (int j = 1; j <= 6; j++)
            {
                string num = ss[i * 6 + j - 1];
                PlayerPrefs.SetInt("ListeningMaxLevel" + (100 + Common.degrees.IndexOf("Primary")) + roman + j + '0',
                    int.Parse(num.Split(new char[] { '-' })[0]));
                PlayerPrefs.SetInt("ListeningMaxLevel" + (100 + Common.degrees.IndexOf("Primary")) + roman + j + '1',
                    int.Parse(num.Split(new char[] { '-' })[1]));
            }
        }

        ss = juniorMaxLevels.Split(new char[] { '.' });
        if (ss.Length != Common.textbooksJunior.Count * 4)
        {
            return;
        }

        for (int i = 0; i < Common.textbooksJunior.Count; i++)
        {
            string roman = Common.textbooksJunior[i].Split(new char[] { '-' })[0];
            for (int j = 6; j <= 9; j++)
            {
                string num = ss[i * 4 + j - 6];
                PlayerPrefs.SetInt("ListeningMaxLevel" + (100 + Common.degrees.IndexOf("Junior")) + roman + j + '0',
                    int.Parse(num.Split(new char[] { '-' })[0]));
                PlayerPrefs.SetInt("ListeningMaxLevel" + (100 + Common.degrees.IndexOf("Junior")) + roman + j + '1',
                    int.Parse(num.Split(new char[] { '-' })[1]));
            }
        }

        ss = highMaxLevels.Split(new char[] { '.' });
        if (ss.Length != Common.textbooksHigh.Count * 11)
        {
            return;
        }

        for (int i = 0; i < Common.textbooksHigh.Count; i++)
        {
            string roman = Common.textbooksHigh[i].Split(new char[] { '-' })[0];
            for (int j = 1; j <= 11; j++)
            {
                string num = ss[i * 11 + j - 1];
                PlayerPrefs.SetInt("ListeningMaxLevel" + (100 + Common.degrees.IndexOf("High")) + roman + "0" + j,
                    int.Parse(num.Split(new char[] { '-' })[0]));
            }
        }

        if (strs.Length == 4)
        {
            string nceMaxLevels = strs[3];
            ss = nceMaxLevels.Split(new char[] { '.' });
            for (int i = 1; i <= 4; i++)
            {
                PlayerPrefs.SetInt("ListeningMaxLevel115nce0" + i, int.Parse(ss[i - 1]));
            }
        }
    }

    /// <summary>
    /// Same section layout and index arithmetic as SetGradeMaxLevels, with the degree index offset
    /// by 500 and keys prefixed SymbolGameMaxLevel.
    /// </summary>
    private void SetGradeSymbolMaxLevels(string symbolMaxLevels)
    {
        string[] strs = symbolMaxLevels.Split(new char[] { '$' });
        string primaryMaxLevels = strs[0];
        string juniorMaxLevels = strs[1];
        string highMaxLevels = strs[2];
        string[] ss = null;

        ss = primaryMaxLevels.Split(new char[] { '.' });
        if (ss.Length != Common.textbooksPrimary.Count * 6)
        {
            return;
        }

        for (int i = 0; i < Common.textbooksPrimary.Count; i++)
        {
            string roman = Common.textbooksPrimary[i].Split(new char[] { '-' })[0];
            for (int j = 1; j <= 6; j++)
            {
                string num = ss[i * 6 + j - 1];
                PlayerPrefs.SetInt("SymbolGameMaxLevel" + (500 + Common.degrees.IndexOf("Primary")) + roman + j + '0',
                    int.Parse(num.Split(new char[] { '-' })[0]));
                PlayerPrefs.SetInt("SymbolGameMaxLevel" + (500 + Common.degrees.IndexOf("Primary")) + roman + j + '1',
                    int.Parse(num.Split(new char[] { '-' })[1]));
            }
        }

        ss = juniorMaxLevels.Split(new char[] { '.' });
        if (ss.Length != Common.textbooksJunior.Count * 4)
        {
            return;
        }

        for (int i = 0; i < Common.textbooksJunior.Count; i++)
        {
            string roman = Common.textbooksJunior[i].Split(new char[] { '-' })[0];
            for (int j = 6; j <= 9; j++)
            {
                string num = ss[i * 4 + j - 6];
                PlayerPrefs.SetInt("SymbolGameMaxLevel" + (500 + Common.degrees.IndexOf("Junior")) + roman + j + '0',
                    int.Parse(num.Split(new char[] { '-' })[0]));
                PlayerPrefs.SetInt("SymbolGameMaxLevel" + (500 + Common.degrees.IndexOf("Junior")) + roman + j + '1',
                    int.Parse(num.Split(new char[] { '-' })[1]));
            }
        }

        ss = highMaxLevels.Split(new char[] { '.' });
        if (ss.Length != Common.textbooksHigh.Count * 11)
        {
            return;
        }

        for (int i = 0; i < Common.textbooksHigh.Count; i++)
        {
            string roman = Common.textbooksHigh[i].Split(new char[] { '-' })[0];
            for (int j = 1; j <= 11; j++)
            {
                string num = ss[i * 11 + j - 1];
                PlayerPrefs.SetInt("SymbolGameMaxLevel" + (500 + Common.degrees.IndexOf("High")) + roman + "0" + j,
                    int.Parse(num.Split(new char[] { '-' })[0]));
            }
        }

        if (strs.Length == 4)
        {
            string nceMaxLevels = strs[3];
            ss = nceMaxLevels.Split(new char[] { '.' });
            for (int i = 1; i <= 4; i++)
            {
                PlayerPrefs.SetInt("SymbolGameMaxLevel515nce0" + i, int.Parse(ss[i - 1]));
            }
        }
    }

    /// <summary>
    /// Exactly four '.'-separated values, stored to PhraseMaxLevel215nce01 through 04; any other
    /// count writes nothing.
    /// </summary>
    private void SetGradePhraseMaxLevels(string phraseMaxLevels)
    {
        string[] ss = phraseMaxLevels.Split(new char[] { '.' });
        if (ss.Length != 4)
        {
            return;
        }

        for (int i = 0; i < ss.Length; i++)
        {
            PlayerPrefs.SetInt("PhraseMaxLevel215nce0" + (i + 1), int.Parse(ss[i]));
        }
    }

    /// <summary>
    /// 下载阅读记录
    /// </summary>
    public void DownloadReadingAchievement()
    {
        // Downloads reading progress for the stored user id.
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetReadingAchievementDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadReadingAchievement);
    }

    /// <summary>
    /// Degree index 15 is skipped. For every other degree, "maxindexes" + (300 + i) holds a '|' or
    /// '.' list, and entry j goes to "Reading" + (300 + i) + (j + 1). Degree 2 with "4.7" gives
    /// Reading3021 = 4 and Reading3022 = 7. A missing key throws.
    /// </summary>
    private void DownloadReadingAchievement(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Dictionary<string, string> dict = Common.GetDictionaryFromJson(content);
            for (int i = 0; i < Common.degrees.Count; i++)
            {
                if (i == 15)
                {
                    continue;
                }

                string indexes = dict["maxindexes" + (i + 300)];
                if (indexes == "null")
                {
                    continue;
                }

                string[] indexesA = indexes.Split(new char[] { '|' });
                if (indexesA.Length == 1)
                {
                    indexesA = indexes.Split(new char[] { '.' });
                }

                for (int j = 0; j < indexesA.Length; j++)
                {
                    PlayerPrefs.SetInt("Reading" + (i + 300) + (j + 1), int.Parse(indexesA[j]));
                }
            }
        }
    }

    /// <summary>
    /// 下载听力模拟考最高记录
    /// </summary>
    public void DownloadListeningExamAchievement()
    {
        // Downloads mock listening exam records for the stored user id.
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetListeningExamAchievementDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadListeningExamAchievement);
    }

    /// <summary>
    /// One "maxindexes" + i entry per Common.degreesListeningExam name; empty and "null" entries
    /// are skipped. Values are stored under "ListeningExam" + name + j, with j counting from 0.
    /// </summary>
    private void DownloadListeningExamAchievement(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Dictionary<string, string> dict = Common.GetDictionaryFromJson(content);
            for (int i = 0; i < Common.degreesListeningExam.Length; i++)
            {
                string indexes = dict["maxindexes" + i];
                if (indexes == "null" || indexes == string.Empty)
                {
                    continue;
                }

                string[] indexesA = indexes.Split(new char[] { '|' });
                if (indexesA.Length == 1)
                {
                    indexesA = indexes.Split(new char[] { '.' });
                }

                for (int j = 0; j < indexesA.Length; j++)
                {
                    string k = "ListeningExam" + Common.degreesListeningExam[i] + j.ToString();
                    PlayerPrefs.SetInt(k, int.Parse(indexesA[j]));
                }
            }
        }
    }

    /// <summary>
    /// 下载听力专项训练最高记录
    /// </summary>
    public void DownloadListeningExerciseAchievement()
    {
        // Downloads listening exercise records for the stored user id.
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetListeningExerciseAchievementDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadListeningExerciseAchievement);
    }

    /// <summary>
    /// Same parsing as the exam records, keyed by Common.degreesListeningExercise names with the
    /// "ListeningExercise" prefix.
    /// </summary>
    private void DownloadListeningExerciseAchievement(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Dictionary<string, string> dict = Common.GetDictionaryFromJson(content);
            for (int i = 0; i < Common.degreesListeningExercise.Length; i++)
            {
                string indexes = dict["maxindexes" + i];
                if (indexes == "null" || indexes == string.Empty)
                {
                    continue;
                }

                string[] indexesA = indexes.Split(new char[] { '|' });
                if (indexesA.Length == 1)
                {
                    indexesA = indexes.Split(new char[] { '.' });
                }

                for (int j = 0; j < indexesA.Length; j++)
                {
                    string k = "ListeningExercise" + Common.degreesListeningExercise[i] + j.ToString();
                    PlayerPrefs.SetInt(k, int.Parse(indexesA[j]));
                }
            }
        }
    }

    /// <summary>
    /// 下载最快完成时间
    /// </summary>
    public void DownloadCompetition()
    {
        // Downloads best competition times for the stored user id.
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetCompetitionDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadCompetition);
    }

    /// <summary>
    /// Best times use the besttime + (offset + i) keys for offsets 0, 100, 200 and 500. Missing
    /// keys are skipped and "null" becomes 0. The oral best time key must be present.
    /// </summary>
    private void DownloadCompetition(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Dictionary<string, string> dict = Common.GetDictionaryFromJson(content);

            string key;
            for (int i = 0; i < Common.degrees.Count; i++)
            {
                key = "besttime" + i;
                if (!dict.ContainsKey(key))
                {
                    continue;
                }

                string besttime = dict[key];
                float btime = besttime == "null" ? 0 : float.Parse(besttime);
                PlayerPrefs.SetFloat("BestTime" + i, btime);
            }

            for (int i = 0; i < Common.degrees.Count; i++)
            {
                key = "besttime" + (i + 100);
                if (!dict.ContainsKey(key))
                {
                    continue;
                }

                string besttime = dict[key];
                float btime = besttime == "null" ? 0 : float.Parse(besttime);
                PlayerPrefs.SetFloat("BestTime" + (i + 100), btime);
            }

            for (int i = 0; i < Common.degrees.Count; i++)
            {
                key = "besttime" + (i + 200);
                if (!dict.ContainsKey(key))
                {
                    continue;
                }

                string besttime = dict[key];
                float btime = besttime == "null" ? 0 : float.Parse(besttime);
                PlayerPrefs.SetFloat("BestTime" + (i + 200), btime);
            }

            for (int i = 0; i < Common.degrees.Count; i++)
            {
                key = "besttime" + (i + 500);
                if (!dict.ContainsKey(key))
                {
                    continue;
                }

                string besttime = dict[key];
                float btime = besttime == "null" ? 0 : float.Parse(besttime);
                PlayerPrefs.SetFloat("BestTime" + (i + 500), btime);
            }

            string oraltime = dict["oralbesttime"];
            float tmpOralTime = oraltime == "null" ? 0 : float.Parse(oraltime);
            PlayerPrefs.SetFloat("OralBestTime", tmpOralTime);
        }
    }

    /// <summary>
    /// 下载当前使用的生词
    /// </summary>
    public void DownloadNewWords()
    {
        // Downloads the new-word lists currently in use for the stored user id.
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetNewWordsDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadNewWords);
    }

    /// <summary>
    /// Writes the same '|' strings that the InitNewWords* methods read. The in-memory lists change
    /// only when those methods run again.
    /// </summary>
    private void DownloadNewWords(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Dictionary<string, string> dict = Common.GetDictionaryFromJson(content);

            string w, key;
            for (int i = 0; i < Common.degrees.Count; i++)
            {
                key = "newwords" + i;
                if (!dict.ContainsKey(key))
                {
                    continue;
                }

                w = dict[key] == "null" ? string.Empty : dict[key];
                PlayerPrefs.SetString("NewWords" + i, w);
            }

            for (int i = 0; i < Common.degrees.Count; i++)
            {
                key = "newwordslistening" + i;
                if (!dict.ContainsKey(key))
                {
                    continue;
                }

                w = dict[key] == "null" ? string.Empty : dict[key];
                PlayerPrefs.SetString("NewWordsListening" + (i + 100), w);
            }

            for (int i = 0; i < Common.degrees.Count; i++)
            {
                key = "newwordssymbol" + i;
                if (!dict.ContainsKey(key))
                {
                    continue;
                }

                w = dict[key] == "null" ? string.Empty : dict[key];
                PlayerPrefs.SetString("NewWordsSymbol" + (i + 500), w);
            }

            for (int i = 0; i < Common.degrees.Count; i++)
            {
                key = "newwordsphrase" + i;
                if (!dict.ContainsKey(key))
                {
                    continue;
                }

                w = dict[key] == "null" ? string.Empty : dict[key];
                PlayerPrefs.SetString("NewWordsPhrase" + (i + 200), w);
            }

            for (int i = 0; i < Common.degrees.Count; i++)
            {
                key = "newwordsreading" + i;
                if (!dict.ContainsKey(key))
                {
                    continue;
                }

                w = dict[key] == "null" ? string.Empty : dict[key];
                PlayerPrefs.SetString("NewWordsReading" + (i + 300), w);
            }

            // The five single-value keys must be present. A reply missing one throws after the
            // earlier prefs have already been written.
            w = dict["newwordsoral"] == "null" ? string.Empty : dict["newwordsoral"];
            PlayerPrefs.SetString("NewWordsOral", w);

            w = dict["newwordsjoke"] == "null" ? string.Empty : dict["newwordsjoke"];
            PlayerPrefs.SetString("NewWordsJoke", w);

            w = dict["newwordsnovel"] == "null" ? string.Empty : dict["newwordsnovel"];
            PlayerPrefs.SetString("NewWordsNovel", w);

            w = dict["newwordscourse"] == "null" ? string.Empty : dict["newwordscourse"];
            PlayerPrefs.SetString("NewWordsCourse", w);

            w = dict["newwordslisteningexam"] == "null" ? string.Empty : dict["newwordslisteningexam"];
            PlayerPrefs.SetString("NewWordsListeningExam", w);
        }
    }

    /// <summary>
    /// 下载当前使用的生句子
    /// </summary>
    public void DownloadNewSentences()
    {
        // Downloads new sentences for the stored user id.
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetNewSentencesDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadNewSentences);
    }

    /// <summary>
    /// Splits the reply into {...} objects with a regex that stops at the first '}', so each object
    /// must be flat. Each object stores newsentences under "NewSentences" + course.
    /// </summary>
    private void DownloadNewSentences(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                string temp = matches[i].Value.Trim();
                Dictionary<string, string> dict = Common.GetDictionaryFromJson(temp);
                PlayerPrefs.SetString("NewSentences" + dict["course"], dict["newsentences"]);
            }
        }
    }

    /// <summary>
    /// 下载教材当前使用的拼写生词
    /// </summary>
    public void DownloadGradeNewWords()
    {
        // Downloads the textbook new-word lists for the stored user id.
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetGradeNewWordsDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadGradeNewWords);
    }

    /// <summary>
    /// Each object carries degreeindex, textbook, grade and term, and its newwords string is stored
    /// under "NewWords" + degreeindex + textbook + grade + term. For example, degree 1, textbook
    /// "X", grade 3, term 0 gives "NewWords1X30". "null" becomes an empty string.
    /// </summary>
    private void DownloadGradeNewWords(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                Dictionary<string, string> dict = Common.GetDictionaryFromJson(matches[i].Value);

                string newWords = dict["newwords"] == "null" ? string.Empty : dict["newwords"];
                string textbook = dict["textbook"] == "null" ? string.Empty : dict["textbook"];
                int degreeindex = int.Parse(dict["degreeindex"]);
                int grade = int.Parse(dict["grade"]);
                int term = int.Parse(dict["term"]);

                PlayerPrefs.SetString("NewWords" + degreeindex + textbook + grade + term, newWords);
            }
        }
    }

    /// <summary>
    /// 下载教材当前使用的听力生词
    /// </summary>
    public void DownloadListeningGradeNewWords()
    {
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetGradeListeningNewWordsDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadListeningGradeNewWords);
    }

    /// <summary>
    /// Same per-object parsing, with the degree index offset by 100 and the NewWordsListening
    /// prefix.
    /// </summary>
    private void DownloadListeningGradeNewWords(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                Dictionary<string, string> dict = Common.GetDictionaryFromJson(matches[i].Value);

                string newWords = dict["newwords"] == "null" ? string.Empty : dict["newwords"];
                string textbook = dict["textbook"] == "null" ? string.Empty : dict["textbook"];
                int degreeindex = int.Parse(dict["degreeindex"]);
                int grade = int.Parse(dict["grade"]);
                int term = int.Parse(dict["term"]);

                PlayerPrefs.SetString("NewWordsListening" + (100 + degreeindex) + textbook + grade + term, newWords);
            }
        }
    }

    /// <summary>
    /// 下载教材当前使用的符号生词
    /// </summary>
    public void DownloadSymbolGradeNewWords()
    {
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetGradeSymbolNewWordsDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadSymbolGradeNewWords);
    }

    /// <summary>
    /// Same per-object parsing, with the degree index offset by 500 and the NewWordsSymbol prefix.
    /// </summary>
    private void DownloadSymbolGradeNewWords(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                Dictionary<string, string> dict = Common.GetDictionaryFromJson(matches[i].Value);

                string newWords = dict["newwords"] == "null" ? string.Empty : dict["newwords"];
                string textbook = dict["textbook"] == "null" ? string.Empty : dict["textbook"];
                int degreeindex = int.Parse(dict["degreeindex"]);
                int grade = int.Parse(dict["grade"]);
                int term = int.Parse(dict["term"]);

                PlayerPrefs.SetString("NewWordsSymbol" + (500 + degreeindex) + textbook + grade + term, newWords);
            }
        }
    }

    /// <summary>
    /// 下载教材当前使用的短语部分生词
    /// </summary>
    public void DownloadPhraseGradeNewWords()
    {
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetGradePhraseNewWordsDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadPhraseGradeNewWords);
    }

    /// <summary>
    /// Same per-object parsing, with the degree index offset by 200 and the NewWordsPhrase prefix.
    /// </summary>
    private void DownloadPhraseGradeNewWords(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                Dictionary<string, string> dict = Common.GetDictionaryFromJson(matches[i].Value);

                string newWords = dict["newwords"] == "null" ? string.Empty : dict["newwords"];
                string textbook = dict["textbook"] == "null" ? string.Empty : dict["textbook"];
                int degreeindex = int.Parse(dict["degreeindex"]);
                int grade = int.Parse(dict["grade"]);
                int term = int.Parse(dict["term"]);

                PlayerPrefs.SetString("NewWordsPhrase" + (200 + degreeindex) + textbook + grade + term, newWords);
            }
        }
    }

    /// <summary>
    /// 下载所有的笔记
    /// </summary>
    public void DownloadNotes()
    {
        // Sends eight independent requests. Each callback writes only its own key prefix, so the
        // order in which they finish does not matter.
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetWordNotesDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadWordNotes);

        url = Common.GetGradeWordNotesDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadGradeWordNotes);

        url = Common.GetPhraseNotesDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadPhraseNotes);

        url = Common.GetOralNotesDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadOralNotes);

        url = Common.GetReadingNotesDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadReadingNotes);

        url = Common.GetJokeNotesDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadJokeNotes);

        url = Common.GetNovelNotesDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadNovelNotes);

        url = Common.GetGrammarNotesDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadGrammarNotes);
    }

    /// <summary>
    /// A server note never replaces a local one; a key is written only while its pref is empty.
    /// Quotes, braces and brackets are stripped, and the fields before "note" are split on ','. For
    /// degreeindex 2, word cat and note "a\nb", the key is WordNote2cat and the escaped \n becomes
    /// a real line break.
    /// </summary>
    private void DownloadWordNotes(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                string temp = matches[i].Value.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
                string[] temp1s = temp.Substring(0, temp.IndexOf("note")).Split(new char[] { ',' });
                int degreeIndex = int.Parse(temp1s[0].Split(new char[] { ':' })[1]);
                string word = temp1s[1].Split(new char[] { ':' })[1];
                string noteValue = temp.Substring(temp.IndexOf("note")).Split(new char[] { ':' })[1].Replace("\\n", "\n").Replace("\\t", "\t");
                string key = "WordNote" + degreeIndex + word;
                string localNote = PlayerPrefs.GetString(key);
                if (localNote == string.Empty)
                {
                    PlayerPrefs.SetString(key, noteValue);
                }
            }
        }
    }

    /// <summary>
    /// Textbook notes parse the fields before "note" as pairs and store under "WordNote" +
    /// degreeindex + textbook + grade + term + word, again only when no local note exists.
    /// </summary>
    private void DownloadGradeWordNotes(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                string temp = matches[i].Value.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
                Dictionary<string, string> temp1s = Common.GetDictionaryFromJson(temp.Substring(0, temp.IndexOf("note")));
                int degreeindex = int.Parse(temp1s["degreeindex"]);
                string textbook = temp1s["textbook"];
                int grade = int.Parse(temp1s["grade"]);
                int term = int.Parse(temp1s["term"]);
                string word = temp1s["word"];
                string noteValue = temp.Substring(temp.IndexOf("note")).Split(new char[] { ':' })[1].Replace("\\n", "\n").Replace("\\t", "\t");
                string key = "WordNote" + degreeindex + textbook + grade + term + word;
                string localNote = PlayerPrefs.GetString(key);
                if (localNote == string.Empty)
                {
                    PlayerPrefs.SetString(key, noteValue);
                }
            }
        }
    }

    /// <summary>
    /// Phrase notes add 200 to the degree index, so degree 1 and phrase p use the key
    /// "PhraseNote201" + p.
    /// </summary>
    private void DownloadPhraseNotes(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                string temp = matches[i].Value.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
                string[] temp1s = temp.Substring(0, temp.IndexOf("note")).Split(new char[] { ',' });
                int degreeIndex = int.Parse(temp1s[0].Split(new char[] { ':' })[1]) + 200;
                string word = temp1s[1].Split(new char[] { ':' })[1];
                string noteValue = temp.Substring(temp.IndexOf("note")).Split(new char[] { ':' })[1].Replace("\\n", "\n").Replace("\\t", "\t");
                string key = "PhraseNote" + degreeIndex + word;
                string localNote = PlayerPrefs.GetString(key);
                if (localNote == string.Empty)
                {
                    PlayerPrefs.SetString(key, noteValue);
                }
            }
        }
    }

    /// <summary>
    /// Oral notes are keyed by degree index only.
    /// </summary>
    private void DownloadOralNotes(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                string temp = matches[i].Value.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
                string[] temp1s = temp.Substring(0, temp.IndexOf("note")).Split(new char[] { ',' });
                int degreeIndex = int.Parse(temp1s[0].Split(new char[] { ':' })[1]);
                string noteValue = temp.Substring(temp.IndexOf("note")).Split(new char[] { ':' })[1].Replace("\\n", "\n").Replace("\\t", "\t");
                string key = "OralNote" + degreeIndex;
                string localNote = PlayerPrefs.GetString(key);
                if (localNote == string.Empty)
                {
                    PlayerPrefs.SetString(key, noteValue);
                }
            }
        }
    }

    /// <summary>
    /// Reading notes add 300 to the degree index and append the pass index, so degree 0, pass 4
    /// gives ReadingNote3004.
    /// </summary>
    private void DownloadReadingNotes(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                string temp = matches[i].Value.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
                string[] temp1s = temp.Substring(0, temp.IndexOf("note")).Split(new char[] { ',' });
                int degreeIndex = int.Parse(temp1s[0].Split(new char[] { ':' })[1]) + 300;
                int passIndex = int.Parse(temp1s[1].Split(new char[] { ':' })[1]);
                string noteValue = temp.Substring(temp.IndexOf("note")).Split(new char[] { ':' })[1].Replace("\\n", "\n").Replace("\\t", "\t");
                string key = "ReadingNote" + degreeIndex + passIndex;
                string localNote = PlayerPrefs.GetString(key);
                if (localNote == string.Empty)
                {
                    PlayerPrefs.SetString(key, noteValue);
                }
            }
        }
    }

    /// <summary>
    /// Joke notes are keyed by pass index alone.
    /// </summary>
    private void DownloadJokeNotes(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                string temp = matches[i].Value.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
                string[] temp1s = temp.Substring(0, temp.IndexOf("note")).Split(new char[] { ',' });
                int passIndex = int.Parse(temp1s[0].Split(new char[] { ':' })[1]);
                string noteValue = temp.Substring(temp.IndexOf("note")).Split(new char[] { ':' })[1].Replace("\\n", "\n").Replace("\\t", "\t");
                string key = "JokeNote" + passIndex;
                string localNote = PlayerPrefs.GetString(key);
                if (localNote == string.Empty)
                {
                    PlayerPrefs.SetString(key, noteValue);
                }
            }
        }
    }

    /// <summary>
    /// The key comes from the first field and the note from the text after the first ','. For
    /// "id:5,note:hello", the key is NovelNote5 and the note is "hello".
    /// </summary>
    private void DownloadNovelNotes(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                string temp = matches[i].Value.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
                string temp1 = temp.Substring(0, temp.IndexOf(",")).Split(new char[] { ':' })[1];
                string noteValue = temp.Substring(temp.IndexOf(",") + 1).Split(new char[] { ':' })[1].Replace("\\n", "\n").Replace("\\t", "\t");
                string key = "NovelNote" + temp1;
                string localNote = PlayerPrefs.GetString(key);
                if (localNote == string.Empty)
                {
                    PlayerPrefs.SetString(key, noteValue);
                }
            }
        }
    }

    /// <summary>
    /// Same layout as novel notes, but the key part is parsed as an int, so a non-numeric key
    /// throws.
    /// </summary>
    private void DownloadGrammarNotes(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                string temp = matches[i].Value.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
                int temp1 = int.Parse(temp.Substring(0, temp.IndexOf(",")).Split(new char[] { ':' })[1]);
                string noteValue = temp.Substring(temp.IndexOf(",") + 1).Split(new char[] { ':' })[1].Replace("\\n", "\n").Replace("\\t", "\t");
                string key = "GrammarNote" + temp1;
                string localNote = PlayerPrefs.GetString(key);
                if (localNote == string.Empty)
                {
                    PlayerPrefs.SetString(key, noteValue);
                }
            }
        }
    }

    /// <summary>
    /// 下载课程笔记
    /// </summary>
    public void DownloadCourseNotes()
    {
        // Course notes use a separate request, outside DownloadNotes.
        string userid = PlayerPrefs.GetString("UserId");
        string url = Common.GetCourseNotesDownloadUrl(userid);
        gameObject.GetComponent<Network>().GetFromWWW(url, DownloadCourseNotes);
    }

    /// <summary>
    /// Same layout as novel notes; notes are stored under "CourseNote" + first field when no local
    /// note exists.
    /// </summary>
    private void DownloadCourseNotes(WWW www)
    {
        string content = www.text.Trim();
        if (content.Contains("{") && content.Contains("}"))
        {
            Regex regex = new Regex("{[^}]*}");
            MatchCollection matches = regex.Matches(content);
            for (int i = 0; i < matches.Count; i++)
            {
                string temp = matches[i].Value.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
                string temp1 = temp.Substring(0, temp.IndexOf(",")).Split(new char[] { ':' })[1];
                string noteValue = temp.Substring(temp.IndexOf(",") + 1).Split(new char[] { ':' })[1].Replace("\\n", "\n").Replace("\\t", "\t");
                string key = "CourseNote" + temp1;
                string localNote = PlayerPrefs.GetString(key);
                if (localNote == string.Empty)
                {
                    PlayerPrefs.SetString(key, noteValue);
                }
            }
        }
    }

    /// <summary>
    /// 退出程序
    /// </summary>
    public void QuitGame()
    {
        // Reports the whole minutes played, truncated, for users with an id; sessions under a
        // minute are not reported. Application.Quit is ignored in the editor.
        DateTime currentTime = System.DateTime.Now;
        int durationInMinutes = (int)(currentTime - startTime).TotalMinutes;
        if (durationInMinutes > 0)
        {
            string userid = PlayerPrefs.GetString("UserId");
            if (userid != string.Empty)
            {
                string url = Common.GetGameDurationUrl(userid, durationInMinutes);
                gameObject.GetComponent<Network>().GetFromWWW(url, null);
            }
        }

        Application.Quit();
    }

    /// <summary>
    /// 显示退出提示信息
    /// </summary>
    public void ShowQuitTip()
    {
        // Opens the quit window: the tip text fades to 0.9 over 2 s, then to 0 over 0.5 s, and
        // only then is quitValid cleared. The second Escape therefore has about 2.5 s. The welcome
        // panel's lower image fades out at the same time.
        quitValid = true;
        welcomePanel.GetComponent<Welcome>().downImage.GetComponent<Image>().DOFade(0, 0.3f);
        quitTipText.GetComponent<Text>().text = "再按一次退出程序";
        Common.SetFontSize(quitTipText, 0.7f);
        Common.ResetTextAlpha(quitTipText.GetComponent<Text>(), 1);
        quitTipText.SetActive(true);

        quitTipText.GetComponent<Text>().DOFade(0.9f, 2).SetEase(Ease.OutSine).OnComplete(() =>
        {
            quitTipText.GetComponent<Text>().DOFade(0, 0.5f).OnComplete(() =>
            {
                quitValid = false;
            });
        });
    }

    /// <summary>
    /// Forwards a finished share to the share selection panel.
    /// </summary>
    public void CallbackOnShare()
    {
        shareSelectPanel.GetComponent<ShareSelect>().CallbackOnShare();
    }

    /// <summary>
    /// Forwards a successful purchase to the VIP registration panel.
    /// </summary>
    public void CallbackOnIAP()
    {
        vipRegisterPanel.GetComponent<VIPRegister>().OnIAP_Succeed();
    }

    /// <summary>
    /// Forwards a successful purchase restore to the VIP registration panel.
    /// </summary>
    public void CallbackOnIAPRestore()
    {
        vipRegisterPanel.GetComponent<VIPRegister>().OnIAPRestore_Succeed();
    }

    /// <summary>
    /// Appends each product string, but the price always comes from the first one: its third
    /// tab-separated field, parsed as a float. "id\tname\t6.0" stores 6.0 in Price and passes it to
    /// the price panel.
    /// </summary>
    public void ShowProductList(string s)
    {
        products.Add(s);
        float price = float.Parse(products[0].Split(new char[] { '\t' })[2]);
        PlayerPrefs.SetFloat("Price", price);
        vipRegisterPanel.GetComponent<VIPRegister>().pricePanel1.GetComponent<PricePanel1>().ResetTexts(price);
    }

    /// <summary>
    /// 调整录音控件在游戏界面中的位置
    /// </summary>
    public void AdjustRecordControlsPosition()
    {
        // Needs the recorded positions and otherwise returns without showing anything. Each
        // control starts just off-screen at its target height, the recorder controls half their
        // width beyond the right edge and word search half its width beyond the left edge, and is
        // tweened to its target over Common.durationGameControlsInAnimation.
        if (originPositionsRecord.Count == 0)
        {
            return;
        }

        recorderButton.SetActive(true);
        recordPlayButton.SetActive(true);
        wordSearchButton.SetActive(true);
        SetRecorderAlpha();

        Vector2 position;
        Vector2 targetPosition;
        float recorderButtonWidth;
        if (IsDisplayWithNightMode())
        {
            // Record Audio
            position = originPositionsRecord[0];
            // On night-mode screens every target is raised by a quarter of the screen height,
            // using integer division; on a 1920-pixel-tall screen that is 480 pixels.
            targetPosition = new Vector2(position.x, position.y + Screen.height / 4);
            recorderButtonWidth = recorderButton.GetComponent<RectTransform>().rect.width;
            recorderButton.transform.position = new Vector2(Screen.width + recorderButtonWidth / 2, targetPosition.y);
            recorderButton.GetComponent<RectTransform>().DOMove(targetPosition, Common.durationGameControlsInAnimation);

            // Record Icon
            position = originPositionsRecord[2];
            targetPosition = new Vector2(position.x, position.y + Screen.height / 4);
            // The icon starts from the record button's width, which is still held in
            // recorderButtonWidth at this point.
            recorderImage.transform.position = new Vector2(Screen.width + recorderButtonWidth / 2, targetPosition.y);
            recorderImage.GetComponent<RectTransform>().DOMove(targetPosition, Common.durationGameControlsInAnimation);

            // Record Rewind
            position = originPositionsRecord[1];
            targetPosition = new Vector2(position.x, position.y + Screen.height / 4);
            recorderButtonWidth = recordPlayButton.GetComponent<RectTransform>().rect.width;
            recordPlayButton.transform.position = new Vector2(Screen.width + recorderButtonWidth / 2, targetPosition.y);
            recordPlayButton.GetComponent<RectTransform>().DOMove(targetPosition, Common.durationGameControlsInAnimation);

            // WordSearch
            position = originPositionWordSearchButton;
            recorderButtonWidth = wordSearchButton.GetComponent<RectTransform>().rect.width;
            targetPosition = new Vector2(position.x, position.y + Screen.height / 4);
            wordSearchButton.transform.position = new Vector2(-recorderButtonWidth / 2, targetPosition.y);
            wordSearchButton.GetComponent<RectTransform>().DOMove(targetPosition, Common.durationGameControlsInAnimation);
        }
        else
        {
            // Record Audio
            targetPosition = originPositionsRecord[0];
            // On other screens the controls go to their stored positions unchanged.
            recorderButtonWidth = recorderButton.GetComponent<RectTransform>().rect.width;
            recorderButton.transform.position = new Vector2(Screen.width + recorderButtonWidth / 2, targetPosition.y);
            recorderButton.GetComponent<RectTransform>().DOMove(targetPosition, Common.durationGameControlsInAnimation);

            // Record Icon
            targetPosition = originPositionsRecord[2];
            recorderImage.transform.position = new Vector2(Screen.width + recorderButtonWidth / 2, targetPosition.y);
            recorderImage.GetComponent<RectTransform>().DOMove(targetPosition, Common.durationGameControlsInAnimation);

            // Record Rewind
            targetPosition = originPositionsRecord[1];
            recorderButtonWidth = recordPlayButton.GetComponent<RectTransform>().rect.width;
            recordPlayButton.transform.position = new Vector2(Screen.width + recorderButtonWidth / 2, targetPosition.y);
            recordPlayButton.GetComponent<RectTransform>().DOMove(targetPosition, Common.durationGameControlsInAnimation);

            // WordSearch
            targetPosition = originPositionWordSearchButton;
            recorderButtonWidth = wordSearchButton.GetComponent<RectTransform>().rect.width;
            wordSearchButton.transform.position = new Vector2(-recorderButtonWidth / 2, targetPosition.y);
            wordSearchButton.GetComponent<RectTransform>().DOMove(targetPosition, Common.durationGameControlsInAnimation);
        }
    }

    /// <summary>
    /// 根据夜间模式和文本色设置录音控件的可见度
    /// </summary>
    public void SetRecorderAlpha()
    {
        // Dims only when a night-mode screen is showing and the NightMode pref is 1: button texts
        // to 0.6 alpha and the record icon to 0.5. Every other case restores full opacity.
        int nightMode = PlayerPrefs.GetInt("NightMode");
        if (IsDisplayWithNightMode() && nightMode == 1)
        {
            Common.ResetTextAlpha(recorderButton.GetComponentInChildren<Text>(), 0.6f);
            Common.ResetTextAlpha(recordPlayButton.GetComponentInChildren<Text>(), 0.6f);
            Common.ResetTextAlpha(wordSearchButton.GetComponentInChildren<Text>(), 0.6f);
            Common.ResetAlpha(recorderImage, 0.5f);
        }
        else
        {
            Common.ResetTextAlpha(recorderButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(recordPlayButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(wordSearchButton.GetComponentInChildren<Text>(), 1);
            Common.ResetAlpha(recorderImage, 1);
        }
    }

    /// <summary>
    /// 逐渐隐藏录音控件
    /// </summary>
    public void FadeOutRecorder()
    {
        // Each control deactivates only when its own 0.5 s text fade completes; the record icon is
        // not faded here.
        recorderButton.GetComponentInChildren<Text>().DOFade(0, 0.5f).OnComplete(() =>
        {
            recorderButton.SetActive(false);
        });

        recordPlayButton.GetComponentInChildren<Text>().DOFade(0, 0.5f).OnComplete(() =>
        {
            recordPlayButton.SetActive(false);
        });

        wordSearchButton.GetComponentInChildren<Text>().DOFade(0, 0.5f).OnComplete(() =>
        {
            wordSearchButton.SetActive(false);
        });
    }

    /// <summary>
    /// Screens using the reading-style layout. AdjustRecordControlsPosition and SetRecorderAlpha
    /// both check it, so adding a screen here changes control height and dimming together.
    /// </summary>
    private bool IsDisplayWithNightMode()
    {
        if (display == "Course"
            || display == "ListeningExam"
            || display == "ListeningExercise"
            || display == "GrammarDetail"
            || display == "GrammarGame"
            || display == "Reading"
            || display == "NovelReading"
            || display == "Note"
            || display == "WordDetail")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Takes effect at once: alpha goes to 0 and the overlay is disabled, with no fade.
    /// </summary>
    public void BrightenBackground()
    {
        Common.ResetAlpha(bgImage, 0);
        bgImage.SetActive(false);
    }

    /// <summary>
    /// Activates the overlay and fades it to 0.38 over 0.3 s, starting from its current alpha,
    /// which BrightenBackground leaves at 0.
    /// </summary>
    public void DarkenBackground()
    {
        bgImage.SetActive(true);
        bgImage.GetComponent<Image>().DOFade(0.38f, 0.3f);
    }

    /// <summary>
    /// Same as the default darkening, but fades to the given alpha.
    /// </summary>
    public void DarkenBackground(float alpha)
    {
        bgImage.SetActive(true);
        bgImage.GetComponent<Image>().DOFade(alpha, 0.3f);
    }
}
