/*
 * Holds the app's shared constants, lookup tables and stateless helpers as static members, so
 * every scene reads the same values without needing an instance. Tables such as degrees, the
 * textbook lists, the symbol arrays and the course titles drive the mapping helpers, where a mode
 * index is reduced to a degree position with % 100 and the hundreds digit selects the game family.
 * Settings and progress are read from PlayerPrefs keys, and the progress-string builders flatten
 * those keys into '.', '-' and '$' separated text for upload. Every builder for the /wordcrush/
 * paths takes its host from GetServerAddress, which branches on GetClient. Several helpers read
 * the static gameManager, so it must be assigned before they run.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
/// <summary>
/// Every member shown is static, so callers reach them through the type name, as the class itself
/// does with Common.IsPhoneUser; the MonoBehaviour base adds nothing that these members use.
/// </summary>
public class Common : MonoBehaviour {
	/// <summary>
	/// Shared scene controller read by GetSceneName, GetTypeName, GetModeName, GetNovelNames,
	/// GetChapterNames, GetReadingMaxIndexesString, GetFontText and the Play...Audio methods. It is
	/// null until assigned elsewhere, and those methods then throw, except the audio ones, which
	/// catch the exception and play nothing.
	/// </summary>
	public static GameManager gameManager;
	/// <summary>
	/// Platform codes that IsEditor, IsAndroid and IsIPhone compare against GetClient;
	/// GetServerAddress, GetDeviceId, GetIPAddress1, OpenWebView, Rate and the ad bridges choose
	/// their branch from those checks.
	/// </summary>
	public static int clientEditor = -1;
	public static int clientAndroid = 10;
	public static int clientIphone = 11;
	/// <summary>
	/// Position in this list is the degree index. GetDegreeName(int) returns the same name for n,
	/// n+100 up to n+600, and the MaxLevel, ListeningMaxLevel, PhraseMaxLevel and symbol progress
	/// keys are built from that position, so inserting or reordering entries would make saved keys
	/// point at another degree. Example: "TOEFL" sits at 7, so its word progress key is MaxLevel7
	/// and its listening key ListeningMaxLevel107.
	/// </summary>
	public static List<string> degrees = new List<string>(){"Junior","High","L4","L6","PGEE","SAT","IELTS","TOEFL","GRE","GMAT",
		"Primary","TEM4","TEM8","BEC","TOEIC","NCE"};
	public static float studioLogoDuration = 2;
	/// <summary>
	/// Threshold read by GetPanelCount: a level whose longest word is shorter than 6 letters uses 2
	/// panels, a longest word of 6 or more uses 3.
	/// </summary>
	public static int wordLengthToSeperate = 6;
	public static int levelButtonCountByRow = 5;
	public static int newWordOptionButtonCountByRow = 1;
	public static int currentDegree = 0;
	public static int minutesToShowInterstitialAd = 3;
	public const string NORECORD = "norecord";
	public static float durationPanelFade = 0.7f;
	public static float durationUnitTranslationAnimation = 0.02f;
	public static float durationButtonMove = 1;
	public static float wordTransparent = 0.6f;
	public static float durationGameControlsInAnimation = 0.8f;
	public static float durationScrollViewIn = 0.43f;
	public static int originalScore = 2000;
	public static string screenshotName = "screenshot.png";
	public static int pentagramCount = 20;
	public static int letterTextCount = 20;
	/// <summary>
	/// Column positions inside a word row (a string[]). GetPhonogram reads indexOfPhonogram, while
	/// GetTranslation and IsWordInWords read column 0 and GetTranslation reads columns 1 and 2 by
	/// literal number, so the row layout must keep word, phonogram and translation in these places.
	/// </summary>
	public static int indexOfWord = 0;
	public static int indexOfPhonogram = 1;
	public static int indexOfTranslation = 2;
	public static int indexOfLevel = 4;
	public static int indexOfFrequent = 5;
	public static int indexOfSplitValid = 6;
	/// <summary>
	/// Column positions for a phrase row, a separate row layout, which is why indexOfPhrase and
	/// indexOfWord can both be 0.
	/// </summary>
	public static int indexOfPhrase = 0;
	public static int indexOfPhraseTranslation = 1;
	public static int indexOfPhraseSentence = 2;
	public static int indexOfPhraseSentenceTranslation = 3;
	public static int indexOfPhraseLevel = 4;
	public static float delayOnBlinkingPartWordImage = 5f;
	public static int maxLevelToReturnLevelChoose = 250;
	public static int downloadAndioLevelCountPlus = 2;
	public static int newWordsLevelLockedFrom = 2;
	public static int countLevelJoke = 109;
	public static int countNewWordsOptionButtons = 200;
	public static int countNewOralsOptionButtons = 200;
	public static int countSymbolWordButtons = 200;
	public static int countNoteOptionButtons = 8;
	public static int countRankingItems = 50;
	public static int countCompetitionRankingItems = 50;
	public static int countMyWordsItems = 200;
	public static int countMyOralsItems = 200;
	public static int intervalHeartbeat = 60;
	public static int intervalCheckVIP = 960;
	public static int countCompetitionLevels = 5;
	public static int idleWordCountOfCompetition = 2;
	public static int countListeningOptionButton = 6;
	public static int countSymbolAccentOptionButton = 5;
	public static int countPhraseOptionButton = 6;
	public static int countOptinoNewWordsGame = 4;
	public static int countListeningOptinoNewWordsGame = 4;
	public static int countSymbolOptinoNewWordsGame = 4;
	public static int countPhraseOptinoNewWordsGame = 3;
	public static int countOralOptinoNewWordsGame = 4;
	public static int lengthSection = 2000;
	public static int rateBonus = 2000;
	public static int shareBonus = 2000;
	public static int videoBonus = 2000;
	public static int freeBonus = 1000;
	public static int competitionBonus = 2000;
	public static int countDownFreeBonusSeconds = 179;
	public static int vipBonus = 20000;
	public static int longestVipBonus = 300000;
	public static int bannerAdExChangeInterval = 30;
	public static int readingFontSize = 55;
	public static float widthReturnButtonUnit = 9.5f;
	/// <summary>
	/// Primary and secondary stress marks as used in phonetic transcriptions; each is a single
	/// character distinct from the ASCII apostrophe, so text must use these exact characters to
	/// match.
	/// </summary>
	public static string accent0 = "ˈ"; 
	public static string accent1 = "ˌ";
	/// <summary>
	/// Colour strings in #RRGGBBAA form; the night variant keeps the same red and changes only the
	/// alpha byte.
	/// </summary>
	public static string redColorString = "#fe1122ff";
	public static string redColorStringNight = "#fe1122dd";
	public static float transparentAlpha = 0.667f;
	public static Color colorPartYellow = new Color (1f, 0.792f, 0f, 1f);
	public static Color colorPartWord = new Color (1f, 0.966f, 0.803f, 1f);
	public static Color colorGray = new Color (0.784313738f, 0.784313738f, 0.784313738f, 1f);
	public static Color colorDefaultText = new Color (0.196078435f, 0.196078435f, 0.196078435f, 1f);
	public static Color colorWordImage = new Color (0.2745098f, 0.5058824f, 0.972549f, 1f);
	public static Color colorWordDegree = new Color (0.9019608f, 1f, 1f, 1f);
	public static Color colorNight = new Color(0.1019608f,0.1019608f,0.1019608f,1);
	public static Color colorReadingBG = new Color(0.9529412f,0.9490196f,0.9686275f,1);
	public static Color colorTextBlack = new Color(0.1960784f,0.1960784f,0.1960784f,1);
	public static Color colorTextWhite = new Color(0.5882353f,0.5882353f,0.5882353f,1);
	public static Color colorTextPink = new Color(0.7215686f,0.3607843f,0.4901961f,1);
	public static Color colorTextGreen = new Color(0,1,0,1);

	/// <summary>
	/// Hosts returned by GetServerAddress: the first for Android, the second for iPhone and the
	/// editor.
	/// </summary>
	public static string serverAddress0 = "203.0.113.10";
	public static string serverAddress1 = "server.example";
	/// <summary>
	/// Matches an id that ends in U followed by exactly six digits, with a word boundary before the
	/// U: "U123456" matches, "XU123456" does not because X and U form one word, and "U1234567" does
	/// not because $ must follow the sixth digit.
	/// </summary>
	public static Regex regexGuestId1 = new Regex(@"\bU\d{6}$");
	/// <summary>
	/// The local part may hold only ASCII letters, digits and CJK ideographs from U+4E00 to U+9FA5,
	/// so an address with a dot, underscore or plus before the @ is rejected; the domain needs at
	/// least one dot-separated label after its first.
	/// </summary>
	public static Regex regexEmail =new 
			Regex (@"^[A-Za-z0-9\u4e00-\u9fa5]+@[a-zA-Z0-9_-]+(\.[a-zA-Z0-9_-]+)+$");
	/// <summary>
	/// Accepts 11-digit strings beginning 13x, 15x or 18x, where the third digit after 15 may not
	/// be 4: "15512345678" passes and "15412345678" fails.
	/// </summary>
	public static Regex regexPhone =new Regex (@"^((13[0-9])|(15[^4,\D])|(18[0,0-9]))\d{8}$");
	/// <summary>
	/// Exactly fifteen digits and nothing else; GetFormattedUserName masks names that match it.
	/// </summary>
	public static Regex regexDeviceId = new Regex (@"^\d{15}$"); 
	/// <summary>
	/// Runs of ASCII letters between word boundaries; an apostrophe splits "don't" into the matches
	/// "don" and "t", and digits or accented letters are never part of a match.
	/// </summary>
	public static Regex regexWord =new Regex(@"\b[a-zA-Z]+\b");
	public static List<string> urlsToLocateIP = new List<string>(){
		"https://haoip.cn/","http://www.whatismyip.com.tw/","http://www.52ip.cn/"};
	/// <summary>
	/// Channel codes. GetChannel reports 100 plus a code's position, so "as" gives "100" and the
	/// last entry, at position 16, gives "116"; new codes have to be appended to keep the numbers
	/// of existing ones.
	/// </summary>
	public static List<string> channels = new List<string>(){
		"as","bd","al","tx","36","hw","op","vv","mz","jl","st","sm","lx","tt","ku","az","xm"};
	/// <summary>
	/// Word lists searched with List.Contains, which is exact and case-sensitive: "The" is not
	/// found through "the", and capitalised forms are matched only where they are listed, as in
	/// wordsExcluded2.
	/// </summary>
	public static List<string> wordsExcluded1 = new List<string>(){
		"in","the","this","he","is","him","she","her","his","they",
		"these","those","is","am","was","are","were","my","me","of",
		"you","your","it","its","to","at","no","we","our","for",
		"and","then","but"
	};
	public static List<string> wordsExcluded2 = new List<string>(){
		"I","I'm","They","Don't"
	};
	/// <summary>
	/// Differs from wordsExcluded1 by adding "been" and "that" and leaving out "but".
	/// </summary>
	public static List<string> wordsExcluded = new List<string>(){
		"in","the","this","he","is","him","she","her","his","they",
		"these","those","is","am","was","are","were","my","me","of",
		"you","your","it","its","to","at","no","we","our","for","been","that",
		"and","then"
	};
	/// <summary>
	/// Group keys in the same order as the arrays added in GetAllSymbols and GetDictSymbolNames;
	/// GetDictSymbolNames pairs symbolNames[i] with the i-th array, and GetSymbolOptionName and
	/// GetSymbolOptionItems switch on these same keys.
	/// </summary>
	public static string[] symbolNames = new string[]{"dyy", "cyy", "syy", "qfy", "zfy","qtfy"};
	/// <summary>
	/// Each entry is one symbol in brackets or two variants joined by '/', such as "[u]/[ʊ]". The
	/// helpers split on '/' and drop the first and last character of each part, so every part must
	/// keep both of its brackets.
	/// </summary>
	public static string[] dyys = new string[]{"[u]/[ʊ]","[ʌ]","[e]/[ɛ]","[ɔ]/[ɒ]","[æ]","[i]/[ɪ]","[ə]"};
	public static string[] cyys = new string[]{"[u:]/[ʊ:]","[ɑ:]","[i:]/[ɪ:]","[ə:]/[ɜ:]","[ɔ:]"};
	public static string[] syys = new string[]{"[ei]/[eɪ]","[ai]/[aɪ]","[ɔi]/[ɔɪ]","[əʊ]/[oʊ]","[au]/[aʊ]","[iə]/[ɪə]","[eə]/[ɛə]","[uə]"};
	public static string[] qfys = new string[]{"[p]","[t]","[k]","[f]","[θ]","[s]","[ts]","[tr]","[ʃ]", "[tʃ]"};
	public static string[] zfys = new string[]{"[b]","[d]","[g]","[v]","[ð]","[z]","[dz]","[dr]","[ʒ]", "[dʒ]"};
	public static string[] qtfys = new string[]{"[m]","[n]","[ŋ]","[h]","[l]","[r]","[j]", "[w]"};
	/// <summary>
	/// Entries are code-startGrade. GetGradeStartFrom returns the number after '-', and the grade
	/// progress builders loop over these lists, so adding a textbook adds fields to the uploaded
	/// strings.
	/// </summary>
	public static List<string> textbooksPrimary = new List<string>(){"rj-3","rjxqd-1","yl-3","wys-1","bsd-1","bj-1","hj-3","jk-3","gz-3","jj-3","xs-3","mj-3"};
	public static List<string> textbooksJunior = new List<string>(){"rj-7","ra-7","hj-7","yl-7","lj-6"};
	public static List<string> textbooksHigh = new List<string>(){"rj-1","nj-1","wys-1","bsd-1"};
	public static List<string> textbooksNCE = new List<string>(){"nce-1"};
	public static List<int> recordTimes = new List<int>(){5,10,20,30,60,120};
	public static List<int> courseTimeSteps = new List<int>(){2,5,10};
	public static List<int> courseSentenceSteps = new List<int>(){1,2,3};
	/// <summary>
	/// Size labels whose positions 0 to 2 select the row in GetEnglishFontSize and the value in
	/// GetTranslationFontSize.
	/// </summary>
	public static List<string> fontSizes = new List<string>(){"小","中","大"};
	public static List<string> playModes = new List<string>(){"仅播放本节","循环播放本节","自动播放下节"};
	/// <summary>
	/// Font names whose positions 0 to 6 select gameManager.fontText0 to fontText6 in GetFontText
	/// and the column in GetEnglishFontSize; a name is matched only when spelled exactly as here.
	/// </summary>
	public static List<string> fonts = new List<string>(){"Times New Roman","Segoe Script","Comic Sans MS","Consolas",
		"Courier New","Arail","Verdana"};
	/// <summary>
	/// This and the next six arrays are what GetCourses returns for the keys Oral8000, Oral10Days,
	/// OralUSA, OralTravel, OralBusiness, ListeningClassic and ListeningVOASlow.
	/// </summary>
	public static string[] oral8000Courses = new string[]{"在家中","享受余暇时间","请医生看病","恋爱结婚","在工作单位","打电话","日期与时间","见面分手","随意谈话","提醒忠告","表白道谢","商谈",
		"请求帮助","吐露真情","各种问题","高兴时","生气不满","悲伤失望","喜欢讨厌","担心惦念","怀疑","为难","不感兴趣","害羞","吃惊","祝福恭喜","吊唁","节日",
		"国外旅游时短句","在街上","购物","在外用餐","旅行","遇到麻烦","商业交谈","叙述事情","请求回函","谨至问候","谚语与惯用语"};
	public static string[] oral10DaysCourses = new string[]{"第 1 天","第 2 天","第 3 天","第 4 天","第 5 天","第 6 天","第 7 天","第 8 天","第 9 天","第 10 天"};
	public static string[] oralUSACourses = new string[]{"Linden Street 林登大街46号 ACT I","Linden Street 林登大街46号 ACT II",
		"Linden Street 林登大街46号 ACT III","The Blind Date 介绍会面 ACT I","The Blind Date 介绍会面 ACT II",
		"The Blind Date 介绍会面 ACT III","Grandpas Trunk 祖父的行李箱 ACT I","Grandpas Trunk 祖父的行李箱 ACT II",
		"Grandpas Trunk 祖父的行李箱 ACT III","A Piece of Cake ACT I","A Piece of Cake ACT II","A Piece of Cake ACT III",
		"The Right Magic ACT I","The Right Magic ACT II","The Right Magic ACT III","Thanksgiving ACT I","Thanksgiving ACT II",
		"Thanksgiving ACT III","Mans Best Friend ACT I","Mans Best Friend ACT II","Mans Best Friend ACT III","You're Going to Be Fine ACT I",
		"You're Going to Be Fine ACT II","You're Going to Be Fine ACT III","It's Up to You ACT I","It's Up to You ACT II","It's Up to You ACT III",
		"Smell the Flowers ACT I","Smell the Flowers ACT II","Smell the Flowers ACT III","A Place of Our Own ACT I","A Place of Our Own ACT II",
		"A Place of Our Own ACT III","You're Tops ACT I","You're Tops ACT II","You're Tops ACT III","A Real Stewart ACT I","A Real Stewart ACT II",
		"A Real Stewart ACT III","Playing Games 做游戏 ACT I","Playing Games 做游戏 ACT II","Playing Games 做游戏 ACT III","Second Honeymoon 二度蜜月 ACT I",
		"Second Honeymoon 二度蜜月 ACT II","Second Honeymoon 二度蜜月 ACT III","Full of Surprises 意外惊喜 ACT I","Full of Surprises 意外惊喜 ACT II",
		"Full of Surprises 意外惊喜 ACT III","Photo Finish 大功告成 ACT I","Photo Finish 大功告成 ACT II","Photo Finish 大功告成 ACT III",
		"Making a Difference 当仁不让 ACT I","Making a Difference 当仁不让 ACT II","Making a Difference 当仁不让 ACT III","I Do 我愿意 ACT I",
		"I Do 我愿意 ACT II","I Do 我愿意 ACT III","Quality Time 黄金时间 ACT I","Quality Time 黄金时间 ACT II","Quality Time 黄金时间 ACT III",
		"A Big Fish in a Little Pond 小池塘里的大鱼 ACT I","A Big Fish in a Little Pond 小池塘里的大鱼 ACT II","A Big Fish in a Little Pond 小池塘里的大鱼 ACT III",
		"Career Choices 职业选择 ACT I","Career Choices 职业选择 ACT II","Career Choices 职业选择 ACT III","The Community Center 社区中心 ACT I",
		"The Community Center 社区中心 ACT II","The Community Center 社区中心 ACT III","Parting Friends 饯行聚会 ACT I",
		"Parting Friends 饯行聚会 ACT II","Parting Friends 饯行聚会 ACT III","Country Music 乡间之音 ACT I",
		"Country Music 乡间之音 ACT II","Country Music 乡间之音 ACT III","Opening Night 展览开幕之夜 ACT I",
		"Opening Night 展览开幕之夜 ACT II","Opening Night 展览开幕之夜 ACT III"};
	public static string[] oralTravelCourses = new string[]{"旅馆预定01","旅馆预定02","旅馆预定03",
		"旅馆预定04","旅馆预定05","旅馆预定06","入住宾馆01","入住宾馆02","入住宾馆03","入住宾馆04","入住宾馆05",
		"催醒电话01","催醒电话02","催醒电话03","催醒电话04","催醒电话05","催醒电话06",
		"旅游咨询01","旅游咨询02","旅游咨询03","旅游咨询04","旅游咨询5","旅游咨询06",
		"推荐旅馆01","推荐旅馆02","推荐旅馆03","推荐旅馆04","推荐旅馆05","推荐旅馆06",
		"房间服务01","房间服务02","房间服务03","房间服务04","房间服务05","房间服务06",
		"房间有蟑螂01","房间有蟑螂02","房间有蟑螂03","房间有蟑螂04","房间有蟑螂05","房间有蟑螂06",
		"旅馆健身设备01","旅馆健身设备02","旅馆健身设备03","旅馆健身设备04","旅馆健身设备05",
		"旅馆设施01","旅馆设施02","旅馆设施03","旅馆设施04","旅馆设施05",
		"复印文件01","复印文件02","复印文件03","复印文件04","复印文件05",
		"医疗急救01","医疗急救02","医疗急救03","医疗急救04","医疗急救05",
		"网络连接01","网络连接02","网络连接03","网络连接04","网络连接05",
		"客房的小冰箱01","客房的小冰箱02","客房的小冰箱03","客房的小冰箱04","客房的小冰箱05",
		"旅馆的游泳池01","旅馆的游泳池02","旅馆的游泳池03","旅馆的游泳池04","旅馆的游泳池05",
		"旅馆的打的01","旅馆的打的02","旅馆的打的03","旅馆的打的04","旅馆的打的05","旅馆的打的06",
		"结帐离去01","结帐离去02","结帐离去03","结帐离去04","结帐离去05","结帐离去06"};
	public static string[] oralBusinessCourses = new string[]{"怎样表达愿望","怎样请求回复","怎样表达希望合作","怎样处理问题","怎样缓解矛盾",
		"怎样向客户介绍办公环境","怎样嘘寒问暖","怎样提出日程安排","怎样谈论日程安排","怎样介绍工厂状况",
		"怎样介绍自己的姓名","怎样介绍他人","怎样介绍服务","怎样开场","怎样应答介绍","怎样开始洽谈","怎样介绍出口业务","怎样介绍业务范围",
		"怎样强调公司经验","怎样介绍公司在本领域的重要地位","怎样介绍电子产品","怎样介绍自行车","怎样介绍服饰","怎样介绍皮包","怎样介绍产品市场",
		"怎样打电话找人","怎样连接内线电话","怎样为客户留言","怎样要求留言","怎样坚持要求通话","怎样和老板一起出差","怎样表示还有事情未处理完",
		"怎样提出建议","怎样指出出差的重要性","怎样处理出差后事宜","怎样通知改为股份有限公司","怎样保证热忱服务","怎么宣布解散公司",
		"怎样告知公司的名字","怎样改组","怎样询问最低价","怎样询价","怎样表达心情","怎样根据数量询价","怎样询问特价"};
	public static string[] listeningClassicCourses = new string[]{"Life Is to Be Whole","Home","Too Dear for the Whistle","Youth","On Punctuality","Work and Pleasure","April Days","Man and Nature",
		"Who Moved My Cheese?","The Smile","Love","Hope Is the Thing with Feathers","The Story of Life","Night","Ladys First","A Better Tomorrow","The Watch","True Nobility",
		"A Mother’s Letter to the World","A to Z","Successful English Learning","Science and Art","Tactics for Job-hunt Success","Ambition","To -","Learn to Live in the Present Moment",
		"The Telephone","Courage","The Gift of Love","Be an Optimist","On Lying","My Heart’s in the Highlands","The Road to Success","Eyes Can Speak","Relish the Moment","On Motes and Beams",
		"A Leap in Thought","Our Family Creed","Mother’s Day and Father’s Day","Expressing One’s Individuality","If","True and False Simplicity","Last Letters Home from an American Soldier Who Died in Iraq",
		"Jimmy Carter’s Nobel Lecture (Ⅰ)","Jimmy Carter’s Nobel Lecture (Ⅱ)","A Visit to an American Court","The Man and the Opportunity","The Daffodils","Man Will Prevail","An October Sunrise",
		"The Art of Living","The American Character","The Pleasure of Reading","A Knack of Wal-Mart’s Success","Gettysburg Address","The Love of Beauty","The Road Not Taken","On Leadership",
		"Address to the Millennium Summit","Napoleon to Josephine","Questions Asked in an Interview","What I Have Lived for","Cars","The Lover and the Beloved","Human Life Like a Poem",
		"Benjamin Franklin","Perseverance","Paris: a Romantic Capital","Eulogy for a Dog","The Reward of Solitary Life","Life Is a Game","Globalization","Self-control","The Four Freedoms",
		"A Psalm of Life","Conservatism of the English People","You Are What You Do","April Fool’s Day","Bill Gates’ Speech to Qinghua University(Ⅰ)","Bill Gates’ Speech to Qinghua University(Ⅱ)",
		"Love Your Life","Privacy as Border","Of Studies","The Urgency","The Happy Door","Success Is a Choice","Living in Big Cities","Speech Given by Colin Lucas at Bejing University",
		"O Captain! My Captain!","The Strenuous Life","On the Fear of Death","On the Instability of Human Glory","A Message to Garcia","Autumn","Tribute to Diana, Princess of Wales",
		"Tips for Getting Promoted","The Other Side of the Olympics","Liberty Is Order","We Were Dear to Each Other","Born to Win"};
	public static string[] listeningVOASlowCourses = new string[]{"美国千禧一代谨慎消费","美国开始搜集移民的社交媒体信息","哈里波特展览在大英图书馆开展","川普统治下的白宫再添人事变动",
		"谷歌解雇了发表反多元化备忘录的工程师","美国军舰撞击油轮，10名水手失踪","日食很美，被人盖过风头就不美啦","美国最大单注彩票开出7.59亿美元奖金","日本无惧于机器人取代人类工作",
		"电脑程序是否能帮助师生们?","无电池手机通过无线电信号获取电能","伦敦大本钟静音四年","戴森公司计划在2020年前推出电动汽车","喀麦隆学校开学但是很多孩子没有上学",
		"克林顿取消竞选活动竟因疾病？","经济数据改善，但一些美国人感觉被落下","有中国参与的英国核电站重获批准","未知黑洞增添新信息","不友善之词会伤害大脑","赛跑者直面德克萨斯泥浆",
		"新的流感疫苗接种方式不用打针","为何要避免使用公共USB充电区","巴西球星内马尔将离开巴萨?","与铁达尼号主演共进晚宴机会即将拍卖","球员云集的勇士队和骑士队开打总决赛",
		"威斯康星州人对大政府政策持怀疑态度","英国首相大选失利后谋求组建少数政府","秘鲁和印尼在线公开其渔业信息","波多黎各投票成为美国第51个州","研究发现全球近三分之一人口超重",
		"洛杉矶市允许居民耕种未开垦土地","蔬果可以降低血压","人体器官再生某天可能成为现实","已删除照片可能还在你的手机上","你能“击败急冻侠”吗?"};
	/// <summary>
	/// Paper titles returned by GetListeningExercisePapers. Empty titles still hold their
	/// positions, and GetListeningExerciseMaxIndexesString writes a value for every position, empty
	/// ones included, so removing one would shift every later ListeningExercise key.
	/// </summary>
	public static string[] listeningExerciseJuniorPapers = new string[]{"电话答录机留言","采访学校生活","租房","露营","圣诞礼物","衣服款式","","","日程安排","影碟租赁","眼镜促销广告","","家庭活动","家庭关系","女儿的第一次约会","东京迷路","音乐电台节目","约翰的汉堡店",
		"生日快乐","","预定酒店","","广播室寻人","单身约会","学生的家庭信息","聚会邀请","派对时间","打电话","野餐准备","儿童读物","影片租赁店","父亲节礼物","市区观光","零食","感冒用药建议","社交网站","零花钱","自我介绍","订机票","航班旅行","繁忙的一天","你来自哪里"};
	public static string[] listeningExerciseMiddlePapers = new string[]{"学生信用卡","健康生活方式","和家人一起徒步旅行","UFO的故事","匿名戒酒会","学习用品","烘培饼干","早餐食谱","旅馆服务","汽车出租","","大学主修课程与学位","","大学课本","大学舍友","电脑销售和维修","晚餐时间","驾驶执照","救援和紧急呼叫电话",
		"锻炼计划","英语语言中心","园艺展览","租房","超市购物","以前见过面不是吗？","公共浴池","发廊理发","休闲娱乐活动","医疗咨询","纽约之旅","","亲子教育","个人安全","","地毯清洗电台广告","运动鞋","家庭琐事","影院电话广告","自动售货机","场外市场","","交通违章通知单","","假期计划","周末活动","世界杯足球","计算机程序员面试"};
	public static string[] listeningExerciseSeniorPapers = new string[]{"出门72小时紧急装备","使用免费电话","二手汽车交易","大学学位","财务问题","网上赚钱","癌症治疗","车祸事故","汽车维修","交友困难","离婚律师","驾照路考",
		"游玩动物园","托人照看宠物","花店买花","","黑色星期五","","葬礼和吊唁","家具家纺店","","家庭防盗报警器和安全系统","入住宾馆","",
		"狩猎之旅","","职场求职","大自然的秘密","电影评论","秃头问题","","","视频租赁商店","","安全系统","退货","夏令营","乘出租车旅行","电话营销","理想女友","拖吊服务","游戏节目","旅游广告","电子游戏机","询问电影院有关的信息"};
	public static string[] listeningPrettyFourCourses = new string[]{"Happiness","The English Character","Exercise","Olympic Games","All Ever Really Needed to Know I Learned in Kind","Come as You Are","An Irish Wedding","Challenges of School","Building Bridges","Struggling in America","Comments on the American Dream","Medicine for a Broken Heart",
		"Leisure and Boredom","To Do or Not to Do? The Answer Is a Click-Away","About Streaking","Love and Learning","Being a Whole","The Beatles","The American Obsession: Fast Food","Every Living Person Has Problems","Modern American University","English as a Crazy Language","Oh, babies!","Butterfly’s Wings",
		"Difference Between Cultures","Friendship","Encouragement","How to Grow Old","Free to Soar","Weakness or Strength","April Showers Bring May Flowers","Truancy in Universities — an Analysis","My Perfect Wife","Ode to Cigarettes","Types of University Students","The History of Thanksgiving Day",
		"Christmas Carols","Taking Children to College","The Wind","Feather in the Wind","Problems and Opportunities","Is There a Backward Language","Paper Still Has Weight","What Happened to Sunday?","Old Couple at McDonald’s","Let Go Love","Dating with My Mother","The Road to Happiness",
		"Vancouver: a World—Famous Port City","How to Win Friends and Influence People","Stress","Companionship of Books","I Want to Know","The Origin of the Refrigerators","The Shadowland of Dreams","The Power of Beauty","Examination — a Necessary Evil","Building Your Own House","The Success Personality","Encouragement Can Work Miracles",
		"The Two Drives in Man","Education and Schooling","You Can Have Entertainment at No Cost","Versatile Man","If I Were a Boy Again","Information is Power","Did The Earth Move for You?","Dissatisfactions at Work","Funeral Sermon for Mammy Caroline Barr","Funeral Sermon for Mammy Caroline Barr","Money","What is a Typical American Film?",
		"The Child’s Guardian Angel","Things Aren’t Always What They Seem","The Angler","War","Born to Win","Children’s Hours at Home","No More Heroes?","How to Avoid Foolish Opinions","Beautiful Smile and Love","Computer Addiction","Salaries","Volunteers",
		"Tourism","Work and Play","The Story of Sissa","Advice to a Young Man","A Conversation between Mr. and Mrs. Bennet","University Life under Strain","Chinese Americans","Paradox of Our Times","This I Believe","The Importance of Sound",
		"Hotter or Colder ?","People with Disabilities","Will Man Conquer Space?","Computers: Are They Easier to Use ?","The Importance of Developing Attitudes","Pop Stars"};
	/// <summary>
	/// Exam titles may carry "\r\n" to break over two lines when shown. GetListeningExamPapers
	/// returns these arrays by degree key, and an array's length sets how many values
	/// GetListeningExamMaxIndexesString writes for that degree.
	/// </summary>
	public static string[] listeningExamPapersHigh = new string[]{"2014年高考英语听力\r\n(上海卷 Section A)","2014年高考英语听力\r\n(上海卷 Section B)","2014年高考英语听力\r\n(上海卷 Section C)","2014年高考英语听力(北京卷)","2014年高考英语听力(湖北卷)","2014年高考英语听力(湖南卷)","2014年高考英语听力(全国卷)","2013年高考英语听力(上海卷)","2013年高考英语听力(湖北卷)","2013年高考英语听力(重庆卷)","2013年高考英语听力(湖南卷)"};
	public static string[] listeningExamPapersL4 = new string[]{"2017年6月英语四级听力真题\r\n（第1套 Section A）","2017年6月英语四级听力真题\r\n（第1套 Section B）","2017年6月英语四级听力真题\r\n（第1套 Section C）",
		"2016年12月英语四级听力真题\r\n（第1套 Section A）","2016年12月英语四级听力真题\r\n（第1套 Section B）","2016年12月英语四级听力真题\r\n（第1套 Section C）","2016年6月英语四级听力真题\r\n（第1套 Section A）","2016年6月英语四级听力真题\r\n（第1套 Section B）","2016年6月英语四级听力真题\r\n（第1套 Section C）","2015年6月英语四级听力真题\r\n（第1套 Section A）",
		"2015年6月英语四级听力真题\r\n（第1套 Section B）","2015年6月英语四级听力真题\r\n（第1套 Section C）","2015年6月英语四级听力真题\r\n（第2套 Section A）","2015年6月英语四级听力真题\r\n（第2套 Section B）","2015年6月英语四级听力真题\r\n（第2套 Section C）","2015年6月英语四级听力真题\r\n（第3套 Section A）","2015年6月英语四级听力真题\r\n（第3套 Section B）","2015年6月英语四级听力真题\r\n（第3套 Section C）","2015年12月英语四级听力真题\r\n（第1套 Section A）","2015年12月英语四级听力真题\r\n（第1套 Section B）","2015年12月英语四级听力真题\r\n（第1套 Section C）"};
	public static string[] listeningExamPapersL6 = new string[]{"2017年12月英语六级听力真题\r\n（第1套 Section A）","2017年12月英语六级听力真题\r\n（第1套 Section B）","2017年12月英语六级听力真题\r\n（第1套 Section A）","2017年6月英语六级听力真题\r\n（第1套 Section A）","2017年6月英语六级听力真题\r\n（第1套 Section B）","2017年6月英语六级听力真题\r\n（第1套 Section C）","2016年12月英语六级听力真题\r\n（第1套 Section A）","2016年12月英语六级听力真题\r\n（第1套 Section B）","2016年12月英语六级听力真题\r\n（第1套 Section C）","2016年12月英语六级听力真题\r\n（第2套 Section A）",
		"2016年12月英语六级听力真题\r\n（第2套 Section B）","2016年12月英语六级听力真题\r\n（第2套 Section C）","2016年6月英语六级听力真题\r\n（第1套 Section A）","2016年6月英语六级听力真题\r\n（第1套 Section B）","2016年6月英语六级听力真题\r\n（第1套 Section C）","2016年6月英语六级听力真题\r\n（第2套 Section A）","2016年6月英语六级听力真题\r\n（第2套 Section B）","2016年6月英语六级听力真题\r\n（第2套 Section C）","2016年6月英语六级听力真题\r\n（第3套 Section A）","2016年6月英语六级听力真题\r\n（第3套 Section B）","2016年6月英语六级听力真题\r\n（第3套 Section C）","2015年6月英语六级听力真题\r\n（第1套 Section A）","2015年6月英语六级听力真题\r\n（第1套 Section B）","2015年6月英语六级听力真题\r\n（第1套 Section C）"};
	public static string[] listeningExamPaperBEC = new string[]{"BEC初级真题-1","BEC初级真题-2","BEC初级真题-3","BEC初级真题-4","BEC初级真题-5","BEC初级真题-6",
		"BEC初级真题-7","BEC初级真题-8","BEC初级真题-9","BEC初级真题-10","BEC初级真题-11","BEC初级真题-12"};
	public static string[] listeningExamPaperTEM4 = new string[]{"2017年英语专业四级听力真题\r\n 对话1","2017年英语专业四级听力真题\r\n 对话2","2017年英语专业四级听力真题\r\n 演讲","2017年英语专业四级听力真题\r\n 听写",
		"2016年英语专业四级听力真题 对话1","2016年英语专业四级听力真题\r\n 对话2","2016年英语专业四级听力真题\r\n 演讲","2016年英语专业四级听力真题\r\n 听写","2015年英语专业四级听力真题\r\n 对话1","2015年英语专业四级听力真题\r\n 对话2","2015年英语专业四级听力真题\r\n 演讲","2015年英语专业四级听力真题\r\n 听写"};
	public static string[] listeningExamPaperTEM8 = new string[]{"2017年英语专业八级听力真题\r\n Interview 1","2017年英语专业八级听力真题\r\n Interview 2",
		"2017年英语专业八级听力真题\r\n Mini-lecture 1","2017年英语专业八级听力真题\r\n Mini-lecture 2","2017年英语专业八级听力真题\r\n Mini-lecture 3","2016年英语专业八级听力真题\r\n Interview 1",
		"2016年英语专业八级听力真题\r\n Interview 2","2016年英语专业八级听力真题\r\n Mini-lecture 1","2016年英语专业八级听力真题\r\n Mini-lecture 2"};
	public static string[] listeningExamPapersIELTS = new string[]{"剑桥雅思12真题听力-32","剑桥雅思12真题听力-31","剑桥雅思12真题听力-30","剑桥雅思12真题听力-29","剑桥雅思12真题听力-28","剑桥雅思12真题听力-27","剑桥雅思12真题听力-26","剑桥雅思12真题听力-25","剑桥雅思12真题听力-24","剑桥雅思12真题听力-23",
		"剑桥雅思12真题听力-22","剑桥雅思12真题听力-21","剑桥雅思12真题听力-20","剑桥雅思12真题听力-19","剑桥雅思12真题听力-18","剑桥雅思12真题听力-17","剑桥雅思12真题听力-16","剑桥雅思12真题听力-15","剑桥雅思12真题听力-14","剑桥雅思12真题听力-13","剑桥雅思12真题听力-12","剑桥雅思12真题听力-11","剑桥雅思12真题听力-10","剑桥雅思12真题听力-9","剑桥雅思12真题听力-8","剑桥雅思12真题听力-7","剑桥雅思12真题听力-6","剑桥雅思12真题听力-5","剑桥雅思12真题听力-4","剑桥雅思12真题听力-3","剑桥雅思12真题听力-2","剑桥雅思12真题听力-1","剑桥雅思11真题听力-32","剑桥雅思11真题听力-31","剑桥雅思11真题听力-30","剑桥雅思11真题听力-29",
		"剑桥雅思11真题听力-28","剑桥雅思11真题听力-27","剑桥雅思11真题听力-26","剑桥雅思11真题听力-25","剑桥雅思11真题听力-24","剑桥雅思11真题听力-23","剑桥雅思11真题听力-22","剑桥雅思11真题听力-21","剑桥雅思11真题听力-20","剑桥雅思11真题听力-19","剑桥雅思11真题听力-18","剑桥雅思11真题听力-17","剑桥雅思11真题听力-16","剑桥雅思11真题听力-15","剑桥雅思11真题听力-14","剑桥雅思11真题听力-13","剑桥雅思11真题听力-12","剑桥雅思11真题听力-11","剑桥雅思11真题听力-10","剑桥雅思11真题听力-9","剑桥雅思11真题听力-8","剑桥雅思11真题听力-7","剑桥雅思11真题听力-6","剑桥雅思11真题听力-5","剑桥雅思11真题听力-4","剑桥雅思11真题听力-3",
		"剑桥雅思11真题听力-2","剑桥雅思11真题听力-1","剑桥雅思10真题听力-55","剑桥雅思10真题听力-54","剑桥雅思10真题听力-53","剑桥雅思10真题听力-52","剑桥雅思10真题听力-51","剑桥雅思10真题听力-50","剑桥雅思10真题听力-49","剑桥雅思10真题听力-48","剑桥雅思10真题听力-47","剑桥雅思10真题听力-46","剑桥雅思10真题听力-45","剑桥雅思10真题听力-44","剑桥雅思10真题听力-43","剑桥雅思10真题听力-42","剑桥雅思10真题听力-41","剑桥雅思10真题听力-40","剑桥雅思10真题听力-39","剑桥雅思10真题听力-38","剑桥雅思10真题听力-37","剑桥雅思10真题听力-36","剑桥雅思10真题听力-35","剑桥雅思10真题听力-34","剑桥雅思10真题听力-33","剑桥雅思10真题听力-32",
		"剑桥雅思10真题听力-31","剑桥雅思10真题听力-30","剑桥雅思10真题听力-29","剑桥雅思10真题听力-28","剑桥雅思10真题听力-27","剑桥雅思10真题听力-26","剑桥雅思10真题听力-25","剑桥雅思10真题听力-24","剑桥雅思10真题听力-23","剑桥雅思10真题听力-22","剑桥雅思10真题听力-21","剑桥雅思10真题听力-20","剑桥雅思10真题听力-19","剑桥雅思10真题听力-18","剑桥雅思10真题听力-17","剑桥雅思10真题听力-16","剑桥雅思10真题听力-15","剑桥雅思10真题听力-14","剑桥雅思10真题听力-13","剑桥雅思10真题听力-12","剑桥雅思10真题听力-11","剑桥雅思10真题听力-10","剑桥雅思10真题听力-9","剑桥雅思10真题听力-8","剑桥雅思10真题听力-7","剑桥雅思10真题听力-6","剑桥雅思10真题听力-5","剑桥雅思10真题听力-4","剑桥雅思10真题听力-3","剑桥雅思10真题听力-2","剑桥雅思10真题听力-1"};
	public static string[] listeningExamPapersTOEFL = new string[]{"社区活动","保险的历史","外太空模拟实验","参观国家公园","太空服","舞蹈俱乐部","婴儿实验","托马斯·杰弗逊与蒙蒂塞洛","种树预算","四风农场","美国咖啡","摄影的艺术",
		"扎卡里·泰勒总统","气球旅行","地球内部","声音","交通与邮政","宇航员的工作","工作本","如何提高睡眠质量","私家车的影响","热气杀虫","论文","格兰特·伍德",
		"建筑样本","幻日","乡村医学实践项目","课程安排","史前人类","鱼与水","产品商标","招收空乘人员","气候变化","注意事项","莫利水壶","害羞",
		"不会飞的海雀","长石介绍","国家黄石公园","选择宿舍","变温动物和恒温动物","通讯","表的历史","鱼中的电","古典芭蕾","化石燃料","参加陶瓷工作室","嗜睡",
		"全球定位系统","非洲草鼠","国会助理的职能","预测地震的三种方法","路易斯·韦伯","直立人","短故事","海洋与气温","恐怖漫画","木结构","寻找旧加拿大街","关于树的研究",
		"硬币收藏","黄蜂","美国农民的变革","蜘蛛的生存方式","杂志的诞生史","民俗文化","女性研究课程","弗兰克·劳埃德·赖特","小型企业","夏克式简约家居","天然气水合物","卡里布淘金热",
		"美国大平原","情绪的传染性","编纂字典","褪黑素","可替代能源","查理斯·苏黎","袋鼠","筹钱","希伦·包尔斯","青蛙","肥皂的历史","龙卷风的成因","语言的发展",
		"关于学习中心的时间调整","FM的历史","20世纪列车","密西西比文化","志愿者注意事项","谷物","美国内战中的女性","身体疾病中的心理因素"};
	/// <summary>
	/// Degree keys walked by GetListeningExamMaxIndexesString and
	/// GetListeningExerciseMaxIndexesString; their order is the order of the '$'-separated groups
	/// in the uploaded strings.
	/// </summary>
	public static string[] degreesListeningExam = new string[]{"Junior","High","L4","L6","IELTS","TOEFL"};
	public static string[] degreesListeningExercise = new string[]{"Junior","Middle","Senior"};
	/// <summary>
	/// Flattens the six symbol arrays into bare symbols, one per variant, in array order: "[u]/[ʊ]"
	/// yields "u" then "ʊ", and "[ʌ]" yields "ʌ". A new list is built on every call, so callers may
	/// change it freely.
	/// </summary>
	public static List<string> GetAllSymbols()
	{
		List<string[]> items = new List<string[]>();
		items.Add (dyys);
		items.Add (cyys);
		items.Add (syys);
		items.Add (qfys);
		items.Add (zfys);
		items.Add (qtfys);
		List<string> symbols = new List<string> ();
		for (int i = 0; i < items.Count; i++) {
			var itemsStrings = items [i];
			for (int j = 0; j < itemsStrings.Length; j++) {
				// Splitting first lets each variant keep its own pair of brackets to strip.
				var array = itemsStrings [j].Split ('/');
				for (int k = 0; k < array.Length; k++) {
					// Substring(1, Length - 2) removes exactly the opening and closing bracket; a
					// part shorter than two characters would make the length negative and throw.
					symbols.Add (array [k].Substring (1, array [k].Length - 2));
				}
			}
		}
		return symbols;
	}
	/// <summary>
	/// Filters by character count, not by sound: "u:" has length 2 because of the colon, so long
	/// vowels land here together with two-letter symbols such as "ei" or "ts".
	/// </summary>
	public static List<string> GetSymbolsLength2()
	{
		List<string> all = GetAllSymbols ();
		List<string> length2Symbols = new List<string> ();
		for (int i = 0; i < all.Count; i++) {
			if (all [i].Length == 2) {
				length2Symbols.Add (all[i]);
			}
		}
		return length2Symbols;
	}
	/// <summary>
	/// Keeps one-character symbols such as "ʌ", "p" or "ŋ"; "ɪ:" and "dʒ" are left out by their
	/// length.
	/// </summary>
	public static List<string> GetSymbolsLength1()
	{
		List<string> all = GetAllSymbols ();
		List<string> length1Symbols = new List<string> ();
		for (int i = 0; i < all.Count; i++) {
			if (all [i].Length == 1) {
				length1Symbols.Add (all[i]);
			}
		}
		return length1Symbols;
	}
	/// <summary>
	/// Strips brackets the same way as GetAllSymbols but only over dyys, so both variants of a pair
	/// come back, for example "e" and "ɛ".
	/// </summary>
	public static List<string> GetSingleVowels()
	{
		List<string> vowels = new List<string> ();
		for (int i = 0; i < dyys.Length; i++) {
			var array = dyys [i].Split ('/');
			for (int j = 0; j < array.Length; j++) {
				vowels.Add (array [j].Substring (1, array [j].Length - 2));
			}
		}
		return vowels;
	}
	/// <summary>
	/// Expects two bracketed parts joined by '|'. en 0 takes the second part and any other value
	/// the first; then the brackets are dropped and only text before the first comma is kept.
	/// Example: "[x]|[y,z]" with en 0 gives "[y,z]", then "y,z", then "y". Text without '|' throws
	/// for en 0 because there is no second part.
	/// </summary>
	public static string GetFinalPhonogram(string rawPhonogram,int en)
	{
		string phonogram = string.Empty;
		if (en == 0) {
			phonogram = rawPhonogram.Split ('|') [1];
		} else {
			phonogram = rawPhonogram.Split ('|') [0];
		}
		phonogram = phonogram.Substring (1, phonogram.Length - 2);
		if (phonogram.Contains (",")) {
			phonogram = phonogram.Substring (0, phonogram.IndexOf (","));
		}
		return phonogram;
	}
	/// <summary>
	/// Builds a lookup from each symbol to its alternative spelling: "u" maps to "ʊ" and "ʊ" back
	/// to "u", while an entry without '/' such as "ʌ" maps to itself. The ContainsKey guards keep
	/// the first mapping when a symbol appears again, so duplicates never throw; only the first two
	/// variants of an entry are used.
	/// </summary>
	public static Dictionary<string,string> GetDictSameSymbols()
	{
		Dictionary<string,string> dictSameSymbols = new Dictionary<string,string> ();
		List<string> allItems = new List<string> ();
		allItems.AddRange (dyys);
		allItems.AddRange (cyys);
		allItems.AddRange (syys);
		allItems.AddRange (qfys);
		allItems.AddRange (zfys);
		allItems.AddRange (qtfys);
		for (int i = 0; i < allItems.Count; i++) {
			string item = allItems [i];
			// Single-variant entries are stripped here and skip the split below.
			if (!item.Contains ("/")) {
				item = item.Substring (1, item.Length - 2);
				if (!dictSameSymbols.ContainsKey (item)) {
					dictSameSymbols.Add (item, item);
				}
				continue;
			}
			string[] arrays = allItems [i].Split ('/');
			string s1 = arrays [0].Substring (1, arrays [0].Length - 2);
			string s2 = arrays [1].Substring (1, arrays [1].Length - 2);
			if (!dictSameSymbols.ContainsKey (s1)) {
				dictSameSymbols.Add (s1, s2);
			}
			if (!dictSameSymbols.ContainsKey (s2)) {
				dictSameSymbols.Add (s2, s1);
			}
		}
		return dictSameSymbols;
	}
	/// <summary>
	/// Maps every bare symbol to its group key plus the position of its entry: "ʌ" is entry 1 of
	/// dyys and becomes "dyy1", and both "u" and "ʊ" become "dyy0" because they share an entry.
	/// Dictionary.Add is used, so a symbol listed in two places would throw ArgumentException.
	/// </summary>
	public static Dictionary<string,string> GetDictSymbolNames()
	{
		Dictionary<string,string> dictResult = new Dictionary<string,string> ();
		List<string[]> items = new List<string[]>();
		items.Add (dyys);
		items.Add (cyys);
		items.Add (syys);
		items.Add (qfys);
		items.Add (zfys);
		items.Add (qtfys);
		for (int i = 0; i < items.Count; i++) {
			var currentItemsArray = items [i];
			for (int j = 0; j < currentItemsArray.Length; j++) {
				var array = currentItemsArray [j].Split('/');//[i] represent an array of symbols
				for (int k = 0; k < array.Length; k++) {
					string currentSymbol = array [k].Substring (1, array [k].Length - 2);//except []
					dictResult.Add (currentSymbol,symbolNames[i] + j.ToString());
				}
			}
		}
		return dictResult;
	}
	/// <summary>
	/// Each check calls GetClient, which returns a single code, so at most one branch can match; a
	/// code matching none of the three returns null.
	/// </summary>
	public static string GetServerAddress()
	{
		if (IsAndroid ()) {
			return serverAddress0;
		}
		if (IsIPhone () || IsEditor()) {
			return serverAddress1;
		}
		return null;//only in devolopping stage injust for no warning
	}	
	/// <summary>
	/// Delegates to regexGuestId1; Regex.IsMatch throws ArgumentNullException when userId is null.
	/// </summary>
	public static bool IsGuestUser(string userId)
	{
		return regexGuestId1.IsMatch (userId);
	}
	/// <summary>
	/// A missing UserId key reads as the empty string, so this is false before any logon and after
	/// the id has been cleared to "".
	/// </summary>
	public static bool HasId()
	{
		string userId = PlayerPrefs.GetString("UserId");
		return userId != string.Empty;
	}
	public static bool IsEmailUser(string userId){
		return regexEmail.IsMatch (userId);
	}
	public static bool IsPhoneUser(string userId){
		return regexPhone.IsMatch (userId);
	}
	/// <summary>
	/// Matches the code before '-' exactly and parses the number after it: "rj" gives 3 in
	/// textbooksPrimary and 7 in textbooksJunior. With no match the result is -1; an entry without
	/// '-' that matches would throw on parts[1].
	/// </summary>
	public static int GetGradeStartFrom(List<string> textbooks,string textbook)
	{
		for (int i = 0; i < textbooks.Count; i++) {
			string[] parts = textbooks [i].Split ('-');
			if (parts [0] == textbook) {
				return int.Parse(parts [1]);
			}
		}
		return -1;
	}
	/// <summary>
	/// Same exact match on the code before '-' as GetGradeStartFrom, without parsing the grade.
	/// </summary>
	public static bool IsTextbookContained(List<string> textbooks,string textbook)
	{
		for (int i = 0; i < textbooks.Count; i++) {
			if (textbooks [i].Split ('-') [0] == textbook) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Turns a textbook code into its display name. Every code used in the four textbook lists has
	/// a case here; any other code gives the empty string.
	/// </summary>
	public static string GetTextBookName(string textbook)
	{
		string textbookName = string.Empty;
		switch (textbook) {
		case "rj":
			textbookName = "人教版";
			break;
		case "ra":
			textbookName = "仁爱版";
			break;
		case "rjxqd":
			textbookName = "人教版新起点";
			break;
		case "yl":
			textbookName = "译林版";
			break;
		case "wys":
			textbookName = "外研社版";
			break;
		case "bsd":
			textbookName = "北师大版";
			break;
		case "bj":
			textbookName = "北京版";
			break;
		case "hj":
			textbookName = "沪教版";
			break;
		case "jk":
			textbookName = "教科版";
			break;
		case "gz":
			textbookName = "广州版";
			break;
		case "jj":
			textbookName = "冀教版";
			break;
		case "xs":
			textbookName = "湘少版";
			break;
		case "mj":
			textbookName = "闽教版";
			break;
		case "lj":
			textbookName = "鲁教版";
			break;
		case "nj":
			textbookName = "牛津版";
			break;
		case "nce":
			textbookName = "新概念英语";
			break;

		}
		return textbookName;
	}
	/// <summary>
	/// Returns the static list itself, so a caller that changes it changes it for every later
	/// caller; degrees other than these four return null.
	/// </summary>
	public static List<string> GetTextbooks(string degree)
	{
		if (degree == "Primary") {
			return textbooksPrimary;
		}
		if (degree == "Junior") {
			return textbooksJunior;
		}
		if (degree == "High") {
			return textbooksHigh;
		}
		if (degree == "NCE") {
			return textbooksNCE;
		}
		return null;
	}
	/// <summary>
	/// Uses StartsWith on the whole entry, so the first entry beginning with the argument wins:
	/// "rj" finds "rj-3" at 0 before "rjxqd-1" at 1, and "rjxqd" finds 1. Returns -1 when nothing
	/// matches. List order therefore decides which entry a shared prefix finds.
	/// </summary>
	public static int GetPrimaryTextbookIndex(string textbook)
	{
		for (int i = 0; i < textbooksPrimary.Count; i++) {
			if (textbooksPrimary [i].StartsWith (textbook)) {
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Same prefix search over textbooksJunior.
	/// </summary>
	public static int GetJuniorTextbookIndex(string textbook)
	{
		for (int i = 0; i < textbooksJunior.Count; i++) {
			if (textbooksJunior [i].StartsWith (textbook)) {
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Same prefix search over textbooksHigh.
	/// </summary>
	public static int GetHighTextbookIndex(string textbook)
	{
		for (int i = 0; i < textbooksHigh.Count; i++) {
			if (textbooksHigh [i].StartsWith (textbook)) {
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Keys are compared exactly and case-sensitively; any key other than the seven here returns
	/// null, "ListeningEconomist" included.
	/// </summary>
	public static string[] GetCourses(string type)
	{
		if (type == "Oral8000") {
			return oral8000Courses;
		}
		if (type == "OralUSA") {
			return oralUSACourses;
		}
		if (type == "OralTravel") {
			return oralTravelCourses;
		}
		if (type == "OralBusiness") {
			return oralBusinessCourses;
		}
		if (type == "Oral10Days") {
			return oral10DaysCourses;
		}
		if (type == "ListeningClassic") {
			return listeningClassicCourses;
		}
		if (type == "ListeningVOASlow") {
			return listeningVOASlowCourses;
		}
		return null;
	}
	/// <summary>
	/// Display name for a group key from symbolNames; unknown keys give the empty string.
	/// </summary>
	public static string GetSymbolOptionName(string option)
	{
		string name = string.Empty;
		switch (option) {
		case "dyy":
			name = "单元音-短元音";
			break;
		case "cyy":
			name = "单元音-长元音";
			break;
		case "syy":
			name = "双元音";
			break;
		case "qfy":
			name = "清辅音";
			break;
		case "zfy":
			name = "浊辅音";
			break;
		case "qtfy":
			name = "其他辅音";
			break;
		}
		return name;
	}
	/// <summary>
	/// Returns the static array itself, not a copy, so writing into the result changes the table;
	/// unknown keys give null.
	/// </summary>
	public static string[] GetSymbolOptionItems(string option)
	{
		switch (option) {
		case "dyy":
			return dyys;
		case "cyy":
			return cyys;
		case "syy":
			return syys;
		case "qfy":
			return qfys;
		case "zfy":
			return zfys;
		case "qtfy":
			return qtfys;
		}
		return null;
	}
	/// <summary>
	/// Unknown course types give the empty string.
	/// </summary>
	public static string GetCourseName(string type)
	{
		string name = string.Empty;
		switch (type) {
		case "Oral8000":
			name = "口语8000句";
			break;
		case "OralUSA":
			name = "走遍美国原声";
			break;
		case "OralTravel":
			name = "旅游英语口语";
			break;
		case "OralBusiness":
			name = "商务英语口语";
			break;
		case "Oral10Days":
			name = "十天1000句口语";
			break;
		case "ListeningClassic":
			name = "经典美文朗读100篇";
			break;
		case "ListeningVOASlow":
			name = "VOA慢速新闻";
			break;
		case "ListeningEconomist":
			name = "经济学人";
			break;
		}
		return name;
	}
	/// <summary>
	/// Covers BEC, TEM4 and TEM8 besides the keys in degreesListeningExam; other keys give the
	/// empty string.
	/// </summary>
	public static string GetListeningExamName(string degree)
	{
		string name = string.Empty;
		switch (degree) {
		case "Junior":
			name = "中考听力真题闯关";
			break;
		case "High":
			name = "高考听力真题闯关";
			break;
		case "L4":
			name = "四级听力真题闯关";
			break;
		case "L6":
			name = "六级听力真题闯关";
			break;
		case "BEC":
			name = "BEC听力真题";
			break;
		case "TEM4":
			name = "专四听力真题闯关";
			break;
		case "TEM8":
			name = "专八听力真题闯关";
			break;
		case "IELTS":
			name = "雅思听力真题";
			break;
		case "TOEFL":
			name = "托福听力真题";
			break;
		}
		return name;
	}
	/// <summary>
	/// Returns the static paper array for a degree key; unknown keys give null, which
	/// GetListeningExamMaxIndexesString turns into an empty group.
	/// </summary>
	public static string[] GetListeningExamPapers(string degree)
	{
		switch (degree) {
		case "Junior":
			return listeningExamPapersHigh;
		case "High":
			return listeningExamPapersHigh;
		case "L4":
			return listeningExamPapersL4;
		case "L6":
			return listeningExamPapersL6;
		case "BEC":
			return listeningExamPaperBEC;
		case "TEM4":
			return listeningExamPaperTEM4;
		case "TEM8":
			return listeningExamPaperTEM8;
		case "IELTS":
			return listeningExamPapersIELTS;
		case "TOEFL":
			return listeningExamPapersTOEFL;
		}
		return null;
	}
	/// <summary>
	/// Unknown levels give the empty string.
	/// </summary>
	public static string GetListeningExerciseName(string degree)
	{
		string name = string.Empty;
		switch (degree) {
		case "Junior":
			name = "初级听力练习";
			break;
		case "Middle":
			name = "中级听力练习";
			break;
		case "Senior":
			name = "高级听力练习";
			break;
		}
		return name;
	}
	/// <summary>
	/// Unknown levels give null, which GetListeningExerciseMaxIndexesString handles as an empty
	/// group.
	/// </summary>
	public static string[] GetListeningExercisePapers(string degree)
	{
		switch (degree) {
		case "Junior":
			return listeningExerciseJuniorPapers;
		case "Middle":
			return listeningExerciseMiddlePapers;
		case "Senior":
			return listeningExerciseSeniorPapers;
		}
		return null;
	}
	/// <summary>
	/// Reports 100 plus the stored code's position in channels: "tx" at position 3 gives "103". A
	/// code not in the list makes IndexOf return -1 and gives "99", and so does an unset Channel
	/// key.
	/// </summary>
	public static string GetChannel()
	{
		string rawChannelInfo = PlayerPrefs.GetString ("Channel");
		string channel = (100 + channels.IndexOf (rawChannelInfo)).ToString ();
		return channel;
	}
	public static int GetCountLevelOnInit()
	{
		int countLevel = 100;
		return countLevel;
	}
	/// <summary>
	/// Inserts a space before every character, walking from the end so that positions still to be
	/// visited are not shifted by earlier inserts, then trims the leading space: "abc" becomes "ab
	/// c", "a b c", " a b c" and finally "a b c".
	/// </summary>
	public static string GetInsertBlacksString(string s)
	{
		StringBuilder stringBuilder = new StringBuilder (s);
		for (int i = s.Length - 1; i >= 0; i--) {
			stringBuilder.Insert (i, " ");
		}
		return stringBuilder.ToString ().Trim ();
	}
	/// <summary>
	/// ASCII letters only; accented or full-width letters return false, unlike char.IsLetter.
	/// </summary>
	public static bool IsLetter(char c)
	{
		if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z')) {
			return true;
		} else {
			return false;
		}
	}
	/// <summary>
	/// Example: a longest word of 5 letters gives 2 panels, one of 6 gives 3.
	/// </summary>
	public static int GetPanelCount(int maxLengthByLevel)
	{
		int panelCount;
		if (maxLengthByLevel < wordLengthToSeperate) {
			panelCount = 2;
		} else {
			panelCount = 3;
		}
		return panelCount;
	}
	/// <summary>
	/// Lengths are counted in UTF-16 code units; an empty list gives 0.
	/// </summary>
	public static int GetMaxWordLength(List<string> words)
	{
		int result = 0;
		foreach(string word in words)
		{
			if (word.Length > result) {
				result = word.Length;
			}
		}
		return result;
	}
	/// <summary>
	/// Up to 15 letters the limit stays 5; above that it is one third plus one with integer
	/// division: 16 gives 6, 20 gives 7 and 30 gives 11.
	/// </summary>
	public static int GetMaxWordLengthInButton(int wordLength)
	{
		int maxLengthInButton = 5;
		if (wordLength > 15) {
			maxLengthInButton = wordLength / 3 + 1;
		}
		return maxLengthInButton;
	}
	//generate sequence that contains all integers between 0 and max
	//and each integer is only appear once
	public static List<int> GenerateRandomSequence(int max)
	{	
		List<int> randomSequence = new List<int> ();
		// Random.Range with int arguments excludes the upper bound, hence max + 1 so that max
		// itself can be drawn. Rejection sampling means the last missing values can take many
		// draws; a negative max returns an empty list at once.
		while (randomSequence.Count < max + 1) {
			int rndNumber = UnityEngine.Random.Range (0, max + 1);
			if (randomSequence.Contains (rndNumber)) {
				continue;
			}
			randomSequence.Add (rndNumber);
		}
		return randomSequence;
	}
	//for order
	public static List<int> GetOrderSequence(int max)
	{
		// max 3 gives 0, 1, 2, 3, that is max + 1 items.
		List<int> sequence = new List<int> ();
		for (int i = 0; i <= max; i++) {
			sequence.Add (i);
		}
		return sequence;
	}
	public static List<int> GetRandomSequence(List<int> lastSequence,int max)
	{
		// Draws whole permutations until none of its positions holds the same value as
		// lastSequence at that position: with last 0, 1, 2 the result is 1, 2, 0 or 2, 0, 1.
		// lastSequence must have at least max + 1 items or the index comparison throws.
		while (true) {
			List<int> randomSequence;
			bool repeated = false;
			randomSequence = GenerateRandomSequence (max);
			for(int i = 0; i< randomSequence.Count;i++)
			{
				if(randomSequence[i] == lastSequence[i])
				{
					repeated = true;
					break;
				}
			}
			if (!repeated) {
				return randomSequence;
			}
		}
	}
	//generate int list that contains 'count' abstract elements between 0 and max 
	public static List<int> GenerateRandomNumbers(int max,int count)
	{
		List<int> result = new List<int> ();
		// Values are distinct and lie in 0 to max, so count must not exceed max + 1; past that no
		// further value can be added and the loop does not end.
		while (result.Count < count) {
			int rndNumber = UnityEngine.Random.Range (0, max + 1);
			if (result.Contains (rndNumber)) {
				continue;
			}
			result.Add (rndNumber);
		}
		return result;
	}
	/// <summary>
	/// Levels below 100 use one idle word, level 100 and above use two.
	/// </summary>
	public static int GetIdleWordCountByLevel(int level)
	{
		int idleWordCount = 0;
		if (level < 100) {
			idleWordCount = 1;
		} else {
			idleWordCount = 2;
		}
		return idleWordCount;
	}
	/// <summary>
	/// Panel counts other than 2 or 3 return null.
	/// </summary>
	public static int[] GetMaxIndexToSplitWord(int panelCount)
	{
		switch (panelCount) {
		case 2:
			return new int[]{ 1 };
		case 3:
			return new int[]{ 1, 3 };
		}
		return null;
	}
	/// <summary>
	/// Joins the pieces with no separator, undoing a split: "app" and "le" give "apple".
	/// </summary>
	public static string GetMergedWord(List<string> splitedWord)
	{
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < splitedWord.Count; i++) {
			sb.Append (splitedWord [i]);
		}
		return sb.ToString ();
	}
	//get current subset words		
	public static List<string> GetIdleWords(int idleWordCount,List<string> currentSubsetWordsMiddle,List<string> wordsTotal)
	{
		// Makes decoy words by taking a random word from currentSubsetWordsMiddle and deleting one
		// random character, keeping the result only if wordsTotal does not list it: "house"
		// without 'u' gives "hose", which is rejected when wordsTotal has it. The same decoy can
		// be added twice, and after 10,000 passes the loop stops with what it has, so the list can
		// be shorter than idleWordCount.
		List<string> idleWords = new List<string> ();
		string idleWord;
		int count = 0;
		while (true) {
			count++;
			if (idleWords.Count == idleWordCount) {
				break;
			}
			idleWord = currentSubsetWordsMiddle [UnityEngine.Random.Range (0, currentSubsetWordsMiddle.Count - 1)];
			idleWord = idleWord.Remove (UnityEngine.Random.Range (0, idleWord.Length), 1);
			//wordsTotal contains only true words
			if (!wordsTotal.Contains (idleWord)) {
				idleWords.Add (idleWord);
			}
			if (count > 10000) {
				break;
			}
		}
		return idleWords;
	}
	public static bool IsChinese()
	{
		//system language is chinese
		bool isChinese = true;
		// Tests the name of the SystemLanguage enum value, so Chinese, ChineseSimplified and
		// ChineseTraditional all count.
		string language = Application.systemLanguage.ToString();
		if (!language.Contains ("Chinese")) {
			isChinese = false;
		}
		return isChinese;
	}
	/// <summary>
	/// Returns the first position whose value is greater than number, or the last position if none
	/// is: with recordTimes 5, 10, 20, 30, 60, 120, 12 gives 2, 5 gives 1 because the test is
	/// strict, and 500 gives 5. An empty list gives -1.
	/// </summary>
	public static int GetIndexInSequence(int number,List<int> list)
	{
		for (int i = 0; i < list.Count; i++) {
			if (number < list[i]) {
				return i;
			}
		}
		return list.Count - 1;
	}
	/// <summary>
	/// The search starts from 0, so an empty dictionary or one with only negative keys gives 0.
	/// </summary>
	public static int GetMaxKeyFromDict(Dictionary<int,float> dict)
	{
		int max = 0;
		foreach (KeyValuePair<int,float> pair in dict) {
			if (pair.Key > max) {
				max = pair.Key;
			}
		}
		return max;
	}
	public static bool IsEnglish()
	{
		bool isEnglish = true;
		// Only the English enum value has "English" in its name, so this is a single-language
		// test.
		string language = Application.systemLanguage.ToString();
		if (!language.Contains ("English")) {
			isEnglish = false;
		}
		return isEnglish;
	}
	/// <summary>
	/// ASCII range only; IsUppercase below is the same test for capitals.
	/// </summary>
	public static bool IsLowercase(Char c)
	{
		if (c <= 'z' && c >= 'a') {
			return true;
		} else {
			return false;
		}
	}
	public static bool IsUppercase(Char c)
	{
		if (c <= 'Z' && c >= 'A') {
			return true;
		} else {
			return false;
		}
	}
	/// <summary>
	/// Reads gameManager.scene and, for Symbol, gameManager.symbolType. A Symbol scene with any
	/// other symbolType, and any scene not listed, gives the empty string. SymbolNewWords and
	/// SymbolGameNewWords share one label through the stacked case.
	/// </summary>
	public static string GetSceneName()
	{
		string result = string.Empty;
		switch (gameManager.scene) {
		case "Word":
			result = "单  词";
			break;
		case "Listening":
			result = "听  力";
			break;
		case "Phrase":
			result = "短  语";
			break;
		case "Oral":
			result = "口  语";
			break;
		case "Reading":
			result = "阅读理解";
			break;
		case "Symbol":
			if (gameManager.symbolType == "Game") {
				result = "音  标";
			}
			if (gameManager.symbolType == "Accent") {
				result = "重  音";
			}
			break;
		case "Novel":
			result = "世界名著";
			break;
		case "Joke":
			result = "双语幽默笑话";
			break;
		case "ReadingNewWords":
			result = "阅读理解生词";
			break;
		case "JokeNewWords":
			result = "幽默笑话生词";
			break;
		case "SymbolNewWords":
		case "SymbolGameNewWords":
			result = "音标生词";
			break;
		case "WordNewWords":
			result = "单词生词";
			break;
		case "ListeningNewWords":
			result = "听力生词";
			break;
		case "PhraseNewWords":
			result = "短语生词";
			break;
		case "OralWordNewWords":
			result = "口语生句";
			break;
		}
		return result;
	}
	/// <summary>
	/// Gives the same labels as GetSceneName for the five base types but takes the type as an
	/// argument; only the Symbol case still reads gameManager.symbolType.
	/// </summary>
	public static string GetTypeName(string type)
	{
		string typeName = string.Empty;
		switch (type) {
		case "Word":
			typeName = "单  词";
			break;
		case "Listening":
			typeName = "听  力";
			break;
		case "Phrase":
			typeName = "短  语";
			break;
		case "Oral":
			typeName = "口  语";
			break;
		case "Symbol":
			if (gameManager.symbolType == "Game") {
				typeName = "音  标";
			}
			if (gameManager.symbolType == "Accent") {
				typeName = "重  音";
			}
			break;
		}
		return typeName;
	}
	/// <summary>
	/// 0 gives one label and any other value the other, matching the en argument of
	/// GetFinalPhonogram.
	/// </summary>
	public static string GetPhonogramCountryType(int en)
	{
		return  en == 0 ? "美音" : "英音";
	}
	/// <summary>
	/// Linear search on column 0; the first matching row wins and a missing word gives the empty
	/// string.
	/// </summary>
	public static string GetPhonogram(string word,List<string[]> words)
	{
		string phonogram = string.Empty;
		for (int i = 0; i < words.Count; i++) {
			var info = words [i];
			if (info [0] == word) {
				phonogram = info [indexOfPhonogram];
				break;
			}
		}
		return phonogram;
	}
	public static string GetThirdLogonName(string type)
	{
		string result = string.Empty;
		if (type == "QQ") {
			result = "QQ";
		}
		if (type == "WX") {
			result = "微信";
		}
		return result;
	}
	/// <summary>
	/// Unknown types give the empty string.
	/// </summary>
	public static string GetNewWordsName(string type)
	{
		string result = string.Empty;
		switch (type) {
		case "WordNewWords":
			result = "单词生词本";
			break;
		case "ListeningNewWords":
			result = "听力生词本";
			break;
		case "OralNewWords":
			result = "口语生句本";
			break;
		case "PhraseNewWords":
			result =  "短语生词本";
			break;
		case "ReadingNewWords":
			result = "阅读理解生词本";
			break;
		case "SymbolNewWords":
			result = "音标生词本";
			break;
		}
		return result;
	}
	public static string GetNoteName(string type)
	{
		string result = string.Empty;
		switch (type) {
		case "Word":
			result =  "单词笔记";
			break;
		case "Listening":
			result = "听力笔记";
			break;
		case "Oral":
			result = "口语笔记";
			break;
		case "Phrase":
			result = "短语笔记";
			break;
		case "Reading":
			result = "阅读笔记";
			break;
		case "Symbol":
			result = "音标笔记";
			break;
		}
		return result;
	}
	/// <summary>
	/// Unknown or empty types fall to the default, which is the same label as Common.
	/// </summary>
	public static string GetUserTypeName(string type)
	{
		string result = string.Empty;
		switch(type)
		{
		case "VIP":
			result = "会员";
			break;
		case "Common":
			result = "普通";
			break;
		case "Guest":
			result = "游客";
			break;
		default:
			result = "普通";
			break;
		}
		return result;
	}
	public static string GetModeName(int modeIndex)
	{
		// Scene names are tested first with Contains, so any listening exam or exercise scene gets
		// the listening label whatever modeIndex is, and a scene such as JokeNewWords, which
		// contains "Joke", gets that label.
		if (gameManager.scene.Contains ("ListeningExam") || gameManager.scene.Contains ("ListeningExercise")) {
			return "听力";
		}
		if (gameManager.scene.Contains ("Course")) {
			return "课程";
		}
		if (gameManager.scene.Contains ("Novel")) {
			return "名著";
		}
		if (gameManager.scene.Contains ("Joke")) {
			return "笑话";
		}
		// Each case group n, n+100 up to n+600 gives the label of the degree at degrees[n]: 206
		// gives the label for IELTS. Values outside the listed cases, such as 700 or 16, return
		// null.
		string result = null;
		switch (modeIndex) {
		case 0:
		case 100:
		case 200:
		case 300:
		case 400:
		case 500:
		case 600:
			result = "初  中";
			break;
		case 1:
		case 101:
		case 201:
		case 301:
		case 401:
		case 501:
		case 601:
			result = "高  中";
			break;
		case 2:
		case 102:
		case 202:
		case 302:
		case 402:
		case 502:
		case 602:
			result = "四  级";
			break;
		case 3:
		case 103:
		case 203:
		case 303:
		case 403:
		case 503:
		case 603:
			result = "六  级";
			break;
		case 4:
		case 104:
		case 204:
		case 304:
		case 404:
		case 504:
		case 604:
			result = "考  研";
			break;
		case 5:
		case 105:
		case 205:
		case 305:
		case 405:
		case 505:
		case 605:
			result = "SAT";
			break;
		case 6:
		case 106:
		case 206:
		case 306:
		case 406:
		case 506:
		case 606:
			result = "雅  思";
			break;
		case 7:
		case 107:
		case 207:
		case 307:
		case 407:
		case 507:
		case 607:
			result = "托  福";
			break;
		case 8:
		case 108:
		case 208:
		case 308:
		case 408:
		case 508:
		case 608:
			result = "GRE";
			break;
		case 9:
		case 109:
		case 209:
		case 309:
		case 409:
		case 509:
		case 609:
			result = "GMAT";
			break;
		case 10:
		case 110:
		case 210:
		case 310:
		case 410:
		case 510:
		case 610:
			result = "小  学";
			break;
		case 11:
		case 111:
		case 211:
		case 311:
		case 411:
		case 511:
		case 611:
			result = "专  四";
			break;
		case 12:
		case 112:
		case 212:
		case 312:
		case 412:
		case 512:
		case 612:
			result = "专  八";
			break;
		case 13:
		case 113:
		case 213:
		case 313:
		case 413:
		case 513:
		case 613:
			result = "BEC";
			break;
		case 14:
		case 114:
		case 214:
		case 314:
		case 414:
		case 514:
		case 614:
			result = "托  业";
			break;
		case 15:
		case 115:
		case 215:
		case 315:
		case 415:
		case 515:
		case 615:
			result = "新概念";
			break;
		}
		return result;
	}
	public static string GetDegreeName(int degreeIndex)
	{
		// Returns degrees[degreeIndex % 100] for every listed case, written out as a switch: 107
		// gives "TOEFL" and 610 gives "Primary". Inputs not in the case list, such as 700 or 16,
		// give null, and GetTextFileName then returns its prefix alone.
		string result = null;
		switch (degreeIndex) {
		case 0:
		case 100:
		case 200:
		case 300:
		case 400:
		case 500:
		case 600:
			result = "Junior";
			break;
		case 1:
		case 101:
		case 201:
		case 301:
		case 401:
		case 501:
		case 601:
			result = "High";
			break;
		case 2:
		case 102:
		case 202:
		case 302:
		case 402:
		case 502:
		case 602:
			result = "L4";
			break;
		case 3:
		case 103:
		case 203:
		case 303:
		case 403:
		case 503:
		case 603:
			result = "L6";
			break;
		case 4:
		case 104:
		case 204:
		case 304:
		case 404:
		case 504:
		case 604:
			result = "PGEE";
			break;
		case 5:
		case 105:
		case 205:
		case 305:
		case 405:
		case 505:
		case 605:
			result = "SAT";
			break;
		case 6:
		case 106:
		case 206:
		case 306:
		case 406:
		case 506:
		case 606:
			result = "IELTS";
			break;
		case 7:
		case 107:
		case 207:
		case 307:
		case 407:
		case 507:
		case 607:
			result = "TOEFL";
			break;
		case 8:
		case 108:
		case 208:
		case 308:
		case 408:
		case 508:
		case 608:
			result = "GRE";
			break;
		case 9:
		case 109:
		case 209:
		case 309:
		case 409:
		case 509:
		case 609:
			result = "GMAT";
			break;
		case 10:
		case 110:
		case 210:
		case 310:
		case 410:
		case 510:
		case 610:
			result = "Primary";
			break;
		case 11:
		case 111:
		case 211:
		case 311:
		case 411:
		case 511:
		case 611:
			result = "TEM4";
			break;
		case 12:
		case 112:
		case 212:
		case 312:
		case 412:
		case 512:
		case 612:
			result = "TEM8";
			break;
		case 13:
		case 113:
		case 213:
		case 313:
		case 413:
		case 513:
		case 613:
			result = "BEC";
			break;
		case 14:
		case 114:
		case 214:
		case 314:
		case 414:
		case 514:
		case 614:
			result = "TOEIC";
			break;
		case 15:
		case 115:
		case 215:
		case 315:
		case 415:
		case 515:
		case 615:
			result = "NCE";
			break;
		}
		return result;
	}
	public static string GetDegreeName(string degree)
	{
		// Takes a degree key rather than an index and returns its label; "College" has a label
		// here although it is not in degrees. Unknown keys give the empty string.
		string result = string.Empty;
		switch (degree) {
		case "Primary":
			result = "小学";
			break;
		case "Junior":
			result = "初中";
			break;
		case "High":
			result = "高中";
			break;
		case "College":
			result = "大学";
			break;
		}
		return result;
	}
	public static string GetGradeName(int grade)
	{
		// Grades 1 to 9 only; other values give the empty string.
		string gradeName = string.Empty;
		switch (grade) {
		case 1:
			gradeName = "一年级";
			break;
		case 2:
			gradeName = "二年级";
			break;
		case 3:
			gradeName = "三年级";
			break;
		case 4:
			gradeName = "四年级";
			break;
		case 5:
			gradeName = "五年级";
			break;
		case 6:
			gradeName = "六年级";
			break;
		case 7:
			gradeName = "七年级";
			break;
		case 8:
			gradeName = "八年级";
			break;
		case 9:
			gradeName = "九年级";
			break;
		}
		return gradeName;
	}
	public static string GetTermName(int term)
	{
		// Only 0 and 1 are named; the grade progress keys in GetGradeMaxLevelsString also end in 0
		// or 1 after the grade digit.
		string termName = string.Empty;
		switch (term) {
		case 0:
			termName = "上册";
			break;
		case 1:
			termName = "下册";
			break;
		}
		return termName;
	}
	public static string GetHighGradePartName(string textbook,int i)
	{
		// i is zero-based and shown one-based. Where the label switches between the two prefixes
		// depends on the textbook: rj switches after i 4, wys after 5, bsd after 6, and nj always
		// uses its own prefix. Example: rj with i 5 gives the second prefix and the number 6.
		// Unknown textbooks give the empty string.
		string partName = string.Empty;
		if (textbook == "rj" && i <= 4) {
			partName = "必修 "+(i +1).ToString();
		}
		if (textbook == "rj" && i > 4) {
			partName = "选修 "+(i +1).ToString();
		}
		if (textbook == "nj") {
			partName = "模块 "+(i +1).ToString();
		}
		if (textbook == "wys" && i <= 5) {
			partName = "必修 "+(i +1).ToString();
		}
		if (textbook == "wys" && i > 5) {
			partName = "选修 "+(i +1).ToString();
		}
		if (textbook == "bsd" && i <= 6) {
			partName = "必修 "+(i +1).ToString();
		}
		if (textbook == "bsd" && i > 6) {
			partName = "选修 "+(i +1).ToString();
		}
		return partName;
	}
	public static string GetNCEGradePartName(int term)
	{
		// Books 1 to 4, matching the nce01 to nce04 progress keys; other values give the empty
		// string.
		string name = string.Empty;
		if(term == 1)
		{
			name = "第一册";
		}
		if (term == 2) {
			name = "第二册";
		}
		if (term == 3) {
			name = "第三册";
		}
		if (term == 4) {
			name = "第四册";
		}
		return name;
	}
	public static string GetExamName(int degreeIndex)
	{
		// Unlike GetModeName and GetDegreeName(int) it lists only the offsets 0 to 300, so 406 or
		// 615 give null.
		string result = null;
		switch (degreeIndex) {
		case 0:
		case 100:
		case 200:
		case 300:
			result = "中考";
			break;
		case 1:
		case 101:
		case 201:
		case 301:
			result = "高考";
			break;
		case 2:
		case 102:
		case 202:
		case 302:
			result = "英语四级考试";
			break;
		case 3:
		case 103:
		case 203:
		case 303:
			result = "英语六级考试";
			break;
		case 4:
		case 104:
		case 204:
		case 304:
			result =  "考研";
			break;
		case 5:
		case 105:
		case 205:
		case 305:
			result =  "SAT";
			break;
		case 6:
		case 106:
		case 206:
		case 306:
			result =  "雅思";
			break;
		case 7:
		case 107:
		case 207:
		case 307:
			result =  "托福";
			break;
		case 8:
		case 108:
		case 208:
		case 308:
			result =  "GRE";
			break;
		case 9:
		case 109:
		case 209:
		case 309:
			result =  "GMAT";
			break;
		case 10:
		case 110:
		case 210:
		case 310:
			result = "小学";
			break;
		case 11:
		case 111:
		case 211:
		case 311:
			result = "专四";
			break;
		case 12:
		case 112:
		case 212:
		case 312:
			result =  "专八";
			break;
		case 13:
		case 113:
		case 213:
		case 313:
			result = "BEC";
			break;
		case 14:
		case 114:
		case 214:
		case 314:
			result =  "托业";
			break;
		case 15:
		case 115:
		case 215:
		case 315:
			result =  "新概念";
			break;
		}
		return result;
	}
	public static float GetPrice(int goodIndex)
	{
		// Prices is a '|'-separated list indexed by goodIndex: with "6|30|68", index 1 gives 30
		// and index 3 gives 0. An empty stored string splits into one empty part, so index 0 then
		// reaches float.Parse("") and throws; a negative index throws as well.
		string[] prices = PlayerPrefs.GetString ("Prices").Split ('|');
		if (goodIndex > prices.Length - 1) {
			return 0;
		}
		return float.Parse (prices [goodIndex]);
	}
	public static string GetTextFileName(string newWordsSelect,int modeIndex)
	{
		// Joins a prefix with GetDegreeName(int): ("Word", 102) gives "ProdWordL4". Selections
		// other than Word and Listening give the empty string.
		string textFileName = string.Empty;
		if (newWordsSelect == "Word") {
			textFileName = "ProdWord" + GetDegreeName(modeIndex);
		}
		if (newWordsSelect == "Listening") {
			textFileName = "ProdListening" + GetDegreeName(modeIndex);
		}
		return textFileName;
	}
	public static string GetPropotionByWordLength(int degreeIndex)
	{
		// Takes the raw position 0 to 15 without % 100, so 102 gives the empty string. Only Junior
		// and Primary (positions 0 and 10) and positions 1 to 4 have a ratio; the rest give the
		// empty string.
		string result = string.Empty;
		switch (degreeIndex) {
		case 0:
			result = "3:2";
			break;
		case 1:
			result = "1:4";
			break;
		case 2:
			result = "1:4";
			break;
		case 3:
			result = "1:4";
			break;
		case 4:
			result = "1:4";
			break;
		case 5:
			result = string.Empty;
			break;
		case 6:
			result = string.Empty;
			break;
		case 7:
			result = string.Empty;
			break;
		case 8:
			result = string.Empty;
			break;
		case 9:
			result = string.Empty;
			break;
		case 10:
			result = "3:2";
			break;
		case 11:
			result = string.Empty;
			break;
		case 12:
			result = string.Empty;
			break;
		case 13:
			result = string.Empty;
			break;
		case 14:
			result = string.Empty;
			break;
		case 15:
			result = string.Empty;
			break;
		}
		return result;
	}
	public static string GetMedalName(string medalType)
	{
		// Unknown medal types give null, not the empty string.
		string result = null;
		switch (medalType) {
		case "Gold":
			result = "黄金";
			break;
		case "Silver":
			result = "白银";
			break;
		case "Copper":
			result = "青铜";
			break;
		}
		return result;
	}
	public static string GetUserName()
	{
		// Falls back to UserId when no nickname is stored. Past 12 characters, '+' becomes a space
		// and the first 12 characters get "..." appended: "abcdefghijklmn" shows as
		// "abcdefghijkl...". Names of 12 characters or fewer come back unchanged, '+' included.
		string userId = PlayerPrefs.GetString ("UserId");
		string nickname = PlayerPrefs.GetString ("Nickname");
		string userName = nickname == string.Empty ? userId : nickname;
		if (userName.Length > 12) {
			userName = userName.Replace ("+", " ").Substring (0, 12) + "...";
		}
		return userName;
	}
	public static int[] GetOralRowColCount(int currentLevel)
	{
		// Rows then columns: up to level 100 gives 4 by 2, up to 200 gives 5 by 2, and higher
		// levels give 5 by 3.
		int[] rowColCount = null;
		if (currentLevel <= 100) {
			rowColCount = new int[]{ 4, 2 };
		} else if(currentLevel <= 200) {
			rowColCount = new int[]{ 5, 2 };
		} else {
			rowColCount = new int[]{ 5, 3 };
		}
		return rowColCount;
	}
	public static int GetDefinedOptionWordsCountByIndex(int level,int index)
	{
		// The option-word count rises by one per index, starting at 1 up to level 100 and at 2
		// above it. Only the top tier has index 3, so index 3 at level 150 gives 0, as does any
		// index not listed.
		int count = 0;
		if (level <= 100) {
			switch (index) {
			case 0:
				count = 1;
				break;
			case 1:
				count = 2;
				break;
			case 2:
				count = 3;
				break;
			}
		} else if (level <= 200) {
			switch (index) {
			case 0:
				count = 2;
				break;
			case 1:
				count = 3;
				break;
			case 2:
				count = 4;
				break;
			}
		} else {
			switch (index) {
			case 0:
				count = 2;
				break;
			case 1:
				count = 3;
				break;
			case 2:
				count = 4;
				break;
			case 3:
				count = 5;
				break;
			}
		}
		return count;
	}
	public static int GetNewScoreUnit(int modeIndex)
	{
		// Works on the degree position modeIndex % 100. Positions 0, 1, 10 and 15 keep 10; those
		// equality tests come before the < 4 branch, which is what keeps 10 and 15 from being
		// tripled. Positions 2 and 3 give 20 and all others 30. Example: 102 has position 2 and
		// gives 20, while 107 gives 30.
		int newScoreUnit = 10;
		int realIndex = modeIndex % 100;
		if (realIndex < 2 || realIndex == 10 || realIndex == 15) {
			newScoreUnit = newScoreUnit;
		} else if (realIndex < 4) {
			newScoreUnit = newScoreUnit * 2;
		} else {
			newScoreUnit = newScoreUnit * 3;
		}
		return newScoreUnit;
	}
	public static int GetListeningNewScoreUnit(int modeIndex)
	{
		// Same tiers as GetNewScoreUnit on a base of 5, so 5, 10 or 15.
		int newScoreUnit = 5;
		int realIndex = modeIndex % 100;
		if (realIndex < 2 || realIndex == 10 || realIndex == 15) {
			newScoreUnit = newScoreUnit;
		} else if (realIndex < 4) {
			newScoreUnit = newScoreUnit * 2;
		} else {
			newScoreUnit = newScoreUnit * 3;
		}
		return newScoreUnit;
	}
	public static int GetReadingNewScore(int modeIndex)
	{
		// Positions 0, 1 and 10 give 500, 2 and 3 give 700, 4 to 7 give 900, and the rest, 15
		// included, give 1000.
		int newScore = 0;
		int realIndex = modeIndex % 100;
		if (realIndex < 2 || realIndex == 10) {
			newScore = 500;
		} else if (realIndex < 4) {
			newScore = 700;
		} else if (realIndex < 8) {
			newScore = 900;
		} else {
			newScore = 1000;
		}
		return newScore;
	}
	public static int GetReadingNewScoreOnWrongSelect(int modeIndex)
	{
		// Positions 0 and 1 give -50, 2 to 5 give -100 and anything else -150; position 10
		// therefore falls to -150.
		int newScoreOnWrongSelect = 0;
		int realIndex = modeIndex % 100;
		if (realIndex < 2) {
			newScoreOnWrongSelect = -50;
		}
		else if (realIndex < 6) {
			newScoreOnWrongSelect = -100;
		}
		else if (realIndex < 8) {
			newScoreOnWrongSelect = -150;
		}
		else {
			newScoreOnWrongSelect = -150;
		}
		return newScoreOnWrongSelect;
	}
	public static int GetListeningExerciseNewScore(string degree)
	{
		// Unknown degree keys give 0.
		int newScore = 0;
		if (degree == "Junior") {
			newScore = 1000;
		}
		if (degree == "Middle") {
			newScore = 1500;
		}
		if (degree == "Senior") {
			newScore = 2000;
		}
		return newScore;
	}
	public static int GetListeningExerciseNewScoreOnWrongSelect(string degree)
	{
		// Unknown degree keys give 0, so the penalty is skipped for them.
		int newScore = 0;
		if (degree == "Junior") {
			newScore = -100;
		}
		if (degree == "Middle") {
			newScore = -150;
		}
		if (degree == "Senior") {
			newScore = -200;
		}
		return newScore;
	}
	public static int GetListeningExamNewScore(string degree)
	{
		// Keys other than these six give 0.
		int newScore = 0;
		if (degree == "Junior") {
			newScore = 1000;
		}
		if (degree == "High") {
			newScore = 1000;
		}
		if (degree == "L4") {
			newScore = 1500;
		}
		if (degree == "L6") {
			newScore = 2000;
		}
		if (degree == "TEM4") {
			newScore = 3000;
		}
		if (degree == "TEM8") {
			newScore = 4000;
		}
		return newScore;
	}
	public static int GetListeningExamNewScoreOnWrongSelect(string degree)
	{
		// Keys other than these six give 0.
		int newScore = 0;
		if (degree == "Junior") {
			newScore = -100;
		}
		if (degree == "High") {
			newScore = -100;
		}
		if (degree == "L4") {
			newScore = -150;
		}
		if (degree == "L6") {
			newScore = -200;
		}
		if (degree == "TEM4") {
			newScore = -300;
		}
		if (degree == "TEM8") {
			newScore = -400;
		}
		return newScore;
	}
	public static void SetFontSize(GameObject gameObject)
	{
		// The font size is half the RectTransform height, truncated: a height of 90 gives 45.
		// GetComponentInChildren looks at the object itself first, so a Text on the object wins
		// over its children; a missing RectTransform or Text throws.
		RectTransform rt = gameObject.GetComponent<RectTransform>();
		float height = rt.rect.height;
		int fontSize = (int)(height * 0.5f);
		Text text = gameObject.GetComponentInChildren<Text> ();
		text.fontSize = fontSize;
	}
	public static void SetFontSize(GameObject gameObject,float rate)
	{
		// Same as above with a chosen ratio: height 80 and rate 0.6 give 48.
		RectTransform rt = gameObject.GetComponent<RectTransform>();
		float height = rt.rect.height;
		int fontSize = (int)(height * rate);
		Text text = gameObject.GetComponentInChildren<Text> ();
		text.fontSize = fontSize;
	}
	public static void SetInputFieldFontSize(GameObject gameObject)
	{
		// Applies one size to every Text on the object or below it, not only the first one found.
		RectTransform rt = gameObject.GetComponent<RectTransform>();
		float height = rt.rect.height;
		int fontSize = (int)(height * 0.5f);
		Text[] texts = gameObject.GetComponentsInChildren<Text> ();
		for (int i = 0; i < texts.Length; i++) {
			texts [i].fontSize = fontSize;
		}
	}
	public static void SetInputFieldFontSize(GameObject gameObject,float rate)
	{
		// Same as above with a chosen ratio instead of one half.
		RectTransform rt = gameObject.GetComponent<RectTransform>();
		float height = rt.rect.height;
		int fontSize = (int)(height * rate);
		Text[] texts = gameObject.GetComponentsInChildren<Text> ();
		for (int i = 0; i < texts.Length; i++) {
			texts [i].fontSize = fontSize;
		}
	}
	public static void SetFontSizeByPixel(GameObject gameObject,int pixel)
	{
		// Scales a size given for a 1080-pixel-wide screen: 40 on a 720-wide screen gives 40 * 720
		// / 1080 = 26, because the integer product is divided last and the fraction is dropped.
		int fontSize = pixel * Screen.width / 1080;
		Text text = gameObject.GetComponentInChildren<Text> ();
		text.fontSize = fontSize;
	}
	public static Tweener PlayPanelFadeOutAnimation(GameObject gameObject)
	{
		// Starts fade-to-zero tweens on the panel image, every Image and button Image under it and
		// every Text, all over durationPanelFade, then returns one more tween on the root Image so
		// the caller can attach OnComplete. GetComponentsInChildren includes the root, and button
		// images are also Images, so some targets get more than one tween toward the same alpha.
		// Nothing is deactivated; only alpha reaches 0.
		float duration = durationPanelFade;
		Image panelImage = gameObject.GetComponent <Image>();
		panelImage.DOFade (0, duration);
		Image[] images = gameObject.GetComponentsInChildren<Image> ();
		for (int i = 0; i < images.Length; i++) {
			images [i].DOFade (0, duration);
		}
		Button[] buttons = gameObject.GetComponentsInChildren<Button> ();
		for (int i = 0; i < buttons.Length; i++) {
			buttons [i].GetComponent <Image>().DOFade (0, duration);
		}
		Text[] texts = gameObject.GetComponentsInChildren <Text>();
		for (int i = 0; i < texts.Length; i++) {
			texts [i].DOFade (0, duration);
		}
		return gameObject.GetComponent <Image>().DOFade (0, duration);
	}
	public static void ResetScrollPosition(GameObject scrollView)
	{
		// Requires a ScrollRect whose verticalScrollbar is assigned; the value is set just below
		// 1.
		float rate = 0.999999f;
		scrollView.GetComponent<ScrollRect> ().verticalScrollbar.value = rate;
	}
	public static Tweener PlayPanelFadeOutAnimation(GameObject gameObject,float duration)
	{
		// Same sequence as the overload above, with the duration supplied by the caller.
		Image panelImage = gameObject.GetComponent <Image>();
		panelImage.DOFade (0, duration);
		Image[] images = gameObject.GetComponentsInChildren<Image> ();
		for (int i = 0; i < images.Length; i++) {
			images [i].DOFade (0, duration);
		}
		Button[] buttons = gameObject.GetComponentsInChildren<Button> ();
		for (int i = 0; i < buttons.Length; i++) {
			buttons [i].GetComponent <Image>().DOFade (0, duration);
		}
		Text[] texts = gameObject.GetComponentsInChildren <Text>();
		for (int i = 0; i < texts.Length; i++) {
			texts [i].DOFade (0, duration);
		}
		return gameObject.GetComponent <Image>().DOFade (0, duration);
	}
	public static void ResetPanelAlpha(GameObject gameObject,float alpha)
	{
		// Sets alpha at once, without tweens, on every Image, button and Text below the object and
		// on the object itself. ResetAlpha needs an Image on each button object and on the root,
		// or reading its colour throws.
		Image[] images = gameObject.GetComponentsInChildren<Image> ();
		for (int i = 0; i < images.Length; i++) {
			ResetAlpha (images [i].gameObject,alpha);
		}
		Button[] buttons = gameObject.GetComponentsInChildren<Button> ();
		for (int i = 0; i < buttons.Length; i++) {
			ResetAlpha (buttons [i].gameObject, alpha);
		}
		Text[] texts = gameObject.GetComponentsInChildren <Text>();
		for (int i = 0; i < texts.Length; i++) {
			ResetTextAlpha (texts [i], alpha);
		}
		ResetAlpha(gameObject,alpha);
	}
	public static void ResetAlpha(GameObject gameObject,float alpha)
	{
		// Keeps the RGB of the Image and replaces only alpha; Color is a struct, so the changed
		// copy must be assigned back for it to take effect.
		Color color = gameObject.GetComponent<Image> ().color;
		Color newColor = new Color (color.r, color.g, color.b, alpha);
		gameObject.GetComponent <Image>().color = newColor;
	}
	public static void ResetTextAlpha(Text text,float alpha)
	{
		// Same alpha-only change for a Text, assigned back for the same reason.
		Color color = text.color;
		Color newColor = new Color (color.r, color.g, color.b, alpha);
		text.color = newColor;
	}
	public static void FadeInText(GameObject textObj,float duration)
	{
		// Activates, snaps alpha to 0 and only then tweens to 1, so the fade always starts from
		// invisible even if the text was left visible.
		textObj.SetActive (true);
		ResetTextAlpha (textObj.GetComponentInChildren<Text> (),0);
		textObj.GetComponentInChildren<Text> ().DOFade (1f,duration);
	}
	public static void FadeInButton(GameObject buttonObj,float duration)
	{
		// Same order for a button: activate, alpha 0, then tween the Image to 1.
		buttonObj.SetActive (true);
		ResetAlpha (buttonObj,0);
		buttonObj.GetComponent <Image>().DOFade (1f,duration);
	}
	public static int GetTipCost(int modeIndex)
	{
		// Works on modeIndex % 100: positions 0, 1 and 10 cost 50, positions 2, 3 and 15 cost 100,
		// and all others 200. Example: 315 has position 15 and costs 100.
		int costOnce = 0;
		int realIndex = modeIndex % 100;
		if (realIndex < 2 || realIndex == 10) {
			costOnce = 50;
		} else if (realIndex < 4 || realIndex == 15) {
			costOnce = 100;
		} else {
			costOnce = 200;
		}
		return costOnce;
	}
	public static int GetPhraseTipCost1()
	{
		// The cost rises by 30 per recorded use from a base of 50: after 3 uses the next tip costs
		// 140. The counter is only read here, so it grows only where other code writes it.
		int useCount = PlayerPrefs.GetInt ("PhraseTipCount");
		int delta = 30;
		int baseCost = 50;
		int costOnce = baseCost + delta * useCount;
		return costOnce;
	}
	public static int GetOralTipCost()
	{
		// Same formula on the OralTipCount counter.
		int useCount = PlayerPrefs.GetInt ("OralTipCount");
		int delta = 30;
		int baseCost = 50;
		int costOnce = baseCost + delta * useCount;
		return costOnce;
	}
	public static bool IsContained(string item,string[] array)
	{
		// Ordinal string equality; a null array or list throws.
		for (int i = 0; i < array.Length; i++) {
			if (array [i] == item) {
				return true;
			}
		}
		return false;
	}
	public static bool IsContained(string item,List<string> list)
	{
		for (int i = 0; i < list.Count; i++) {
			if (list [i] == item) {
				return true;
			}
		}
		return false;
	}
	public static float GetWidth(RectTransform rt)
	{
		// GetLocalCorners fills bottom-left, top-left, top-right and bottom-right, so corner 2
		// minus corner 0 is the local width; GetHight below takes the y difference the same way.
		Vector3[] corners = new Vector3[4];
		rt.GetLocalCorners (corners);
		return corners [2].x - corners [0].x;
	}
	public static float GetHight(RectTransform rt)
	{
		Vector3[] corners = new Vector3[4];
		rt.GetLocalCorners (corners);
		return corners [2].y - corners [0].y;
	}
	public static string GetTranslation(List<string[]> words,string word,bool mark)
	{
		string translation = string.Empty;
		string chinese = string.Empty;
		string phonogram = string.Empty;
		// Takes the first row whose column 0 equals word, with column 1 as phonogram and column 2
		// as translation, the same places as indexOfPhonogram and indexOfTranslation.
		foreach (var info in words) {
			if (info [0] == word) {
				//English chinese sperate with chinese comma
				chinese = info [2].Replace("，",",").Replace("；",";");
				phonogram = info [1];
				break;
			}
		}
		phonogram = GetFormattedPhonogram (phonogram);
		// With mark the two values are wrapped in rich-text colour tags; without it they are
		// plain.
		if (mark) {
			translation = string.Format ("音标：<color=#ffc700ff>{0}</color>\n翻译：<color=#ffc700ff>{1}</color>", phonogram, chinese);
		} else {
			translation = string.Format ("音标：{0}\n翻译：{1}", phonogram, chinese);
		}
		// With no phonogram, everything up to the first line break is cut, leaving only the
		// translation line; a word not in the list gives that line with an empty value.
		if (phonogram == string.Empty) {
			translation = translation.Substring (translation.IndexOf ('\n') + 1);
		}
		return translation;
	}
	public static string GetFormattedPhonogram(string phonogram)
	{
		// Empty stays empty, text without '|' comes back unchanged, and "x|y" becomes the two
		// parts each after its own label; parts beyond the second are dropped.
		if (phonogram == string.Empty) {
			return string.Empty;
		}
		if (!phonogram.Contains ("|")) {
			return phonogram;
		}
		string[] parts = phonogram.Split ('|');
		string result = string.Format ("英{0} 美{1}",parts [0],parts [1]);
		return result;
	}
	//sort words by word length in ascending order
	public static void SortWordsByLength(List<string> words)
	{
		// Insertion sort in place: an item moves left only past strictly longer words, so words of
		// equal length keep their original order. Example: "ccc", "a", "bb", "d" becomes "a", "d",
		// "bb", "ccc".
		for (int i = 1; i < words.Count; i++) {
			var item = words [i];
			int j = i;
			while (j > 0 && words [j - 1].Length > item.Length) {
				words [j] = words [j - 1];
				j--;
			}
			words[j] = item;
		}
	}
	public static string[] GetTipString()
	{
		// A new array is built on every call; the tips are returned in display order.
		return new string[]
		{
			"每个单词关卡包括3个或4个正确单词，选出正确的单词就可过关，最后的1个或者2个单词是随机生成的不完整单词（可以忽略）。",
			"每个口语关卡包括3个或4个口语句子，选出组成口语的单词就可过关。",
			"提示功能在每一关卡可使用多次，每次给出一个提示。",
			"剩余数实时显示了关卡剩余的正确单词数或口语句子数。",
			"高频单词是指在各级考试中和日常用语中经常出现的单词，每个模式的靠前的关卡属高频单词关卡，靠后的属非高频单词关卡。",
			"可以选择5个不同的在线词典（有道词典，金山词典，海词词典，必应词典和牛津词典）查看单词的详细信息，包括单词发音，翻译，例句等等",
			"雅思，托福，GRE和GMAT单词不包括初中，高中，四级和六级的单词，考研和SAT单词不包括初中和高中单词，初中单词包含小学单词。"
		};
	}
	public static string GetStarString(float onlineTime)
	{
		// The star count comes from GetUserStars(float), so there is always at least one star: 45
		// gives 2 and 1200 gives 5.
		int stars = GetUserStars (onlineTime);
		string result = string.Empty;
		for (int i = 0; i < stars; i++) {
			result += "★";
		}
		return result;
	}
	public static string GetFormattedUserName(string userName)
	{
		// Masks the last four characters of an id accepted by regexPhone or regexDeviceId:
		// "13812345678" shows as "1381234****". Other names pass through unchanged.
		string result = userName;
		if (Common.IsPhoneUser (userName)||regexDeviceId.IsMatch(userName)) {
			result = userName.Substring (0, userName.Length - 4) + "****";
		}
		return result;
	}
	public static bool IsVIP()
	{
		return PlayerPrefs.GetString ("UserType") == "VIP";
	}
	public static bool IsCloseAdChannel()
	{
		// True when the stored Channel equals a whole item of the '|'-separated ChannelsCloseAd
		// list: "tx" matches "hw|tx" but not "txx".
		string channel = PlayerPrefs.GetString ("Channel");
		string channelsCloseAd = PlayerPrefs.GetString ("ChannelsCloseAd");
		if (IsContained (channel, channelsCloseAd.Split ('|'))) {
			return true;
		}
		return false;
	}
	public static string GetDictURL(string dict,string word)
	{
		// Formats the word with GetFormattedDictWord and appends it to the page address for one of
		// six dictionary keys; an unknown key gives the empty string. The word is not escaped
		// beyond the space replacement.
		string dictWord = string.Empty;
		string url = string.Empty;
		dictWord = GetFormattedDictWord (word);//formate
		switch (dict) {
		case "youdao":
			url = "http://m.youdao.com/dict?le=eng&q=" + dictWord;
			break;
		case "jinshan":
			url = "http://wap.iciba.com/cword/" + dictWord;
			break;
		case "haici":
			url = "http://m.dict.cn/" + dictWord;
			break;
		case "bing":
			url = "http://cn.bing.com/dict/search?q=" + dictWord;
			break;
		case "oxford":
			url = "http://www.oxfordlearnersdictionaries.com/definition/english/" + dictWord + "?";
			break;
		case "cambridge":
			url = "http://dictionary.cambridge.org/dictionary/english-chinese-simplified/" + dictWord;
			break;
		}
		return url;
	}
	//format word to look up online dict
	//delete the parenthesized parts
	//if there is '/' seprate, keep only the first part
	private static string GetFormattedDictWord(string word)
	{
		// Example: "look up (sth)/look into" loses "(sth)", is cut at '/', and its trailing space
		// becomes '+', giving "look+up+".
		Regex regex = new Regex(@"\([^)]*\)");
		MatchCollection matches = regex.Matches(word);
		string result = word;
		for (int i = 0; i < matches.Count; i++) {
			result = result.Replace(matches[i].Value,string.Empty);
		}
		// The full-width slash is turned into '/' first so that the split below catches it as
		// well.
		result = result.Replace ("／","/");
		if (result.Contains ("/")) {
			result = result.Split ('/') [0];
		}
		return result.Replace(" ","+");
	}
	public static void ShowQQBannerAd()
	{
		// Skipped when CloseAd is 1. On Android it calls a method on the current Unity activity
		// through JNI, so the name must match the Java method exactly, case included. Any
		// exception, such as a missing method, is caught and dropped, and the caller sees no sign
		// of failure.
		int closeAd = PlayerPrefs.GetInt ("CloseAd");
		if (closeAd == 1) {
			return;
		}
		try
		{
			if(IsAndroid())
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("ShowQQBannerAd");
			}
		}
		catch(Exception)
		{
		}
	}
	public static void ShowAdwoBannerAd()
	{
		// Same bridge call as the banner above, without the CloseAd check.
		try
		{
			if(IsAndroid())
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("ShowAdwoBannerAd");
			}
		}
		catch(Exception)
		{
		}
	}
	public static void HideQQBannerAd()
	{
		// Hide calls run whatever CloseAd holds, so a banner shown earlier can still be removed;
		// the Java method name here starts with a lowercase letter.
		try
		{
			if(IsAndroid())
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("hideQQBannerAd");
			}
		}
		catch(Exception)
		{
		}
	}
	public static void HideAdwoBannerAd()
	{
		// Same lowercase-named hide call for the other banner.
		try
		{
			if(IsAndroid())
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("hideAdwoBannerAd");
			}
		}
		catch(Exception)
		{
		}
	}
	public static void ShowQQInterstitialAd()
	{
		// Interstitial counterpart of the first banner call, also skipped when CloseAd is 1.
		int closeAd = PlayerPrefs.GetInt ("CloseAd");
		if (closeAd == 1) {
			return;
		}
		try
		{
			if(IsAndroid())
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("ShowQQInterstitialAd");
			}
		}
		catch(Exception)
		{
		}
	}
	public static void OpenWebView(string url)
	{
		// Android goes through the activity's OpenWebview method and iPhone through IOSBridge;
		// unlike the ad calls there is no try/catch here, so a bridge failure reaches the caller.
		if (IsAndroid()) {
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("OpenWebview",url);
		}
		if (IsIPhone()) {
			IOSBridge.OpenWebview (url);
		}
	}
	public static bool IsEditor()
	{
		return (GetClient () == clientEditor);
	}
	public static bool IsAndroid()
	{
		return (GetClient () == clientAndroid);
	}
	public static bool IsIPhone()
	{
		return (GetClient () == clientIphone);
	}
	public static int GetClient()
	{
		// Returns the platform code that IsEditor, IsAndroid and IsIPhone compare against; that
		// result decides the server host, the native bridges and the device-id and IP lookups.
		int result = clientEditor;
		result = clientAndroid;
		return result;
	}
	public static Dictionary<string,string> GetDictionaryFromJson(string jsonString)
	{
		Dictionary<string,string> dict = new Dictionary<string,string> ();
		// A flat splitter rather than a JSON parser: it deletes quotes and brackets, splits on ','
		// and then each piece on ':', keeping only the first two parts. Example:
		// {"a":"1","t":"10:30"} gives a = 1 and t = 10, losing the rest of the time. Nested
		// objects flatten into the same dictionary, a repeated key throws on Add, and a piece
		// without ':' throws an index error.
		string result = jsonString.Replace ("\"", string.Empty).Replace ("{", string.Empty).Replace ("}", string.Empty).Replace ("[", string.Empty)
		                          .Replace("]",string.Empty);
		string[] arrays = result.Split (',');
		for (int i = 0; i < arrays.Length; i++) {
			// Empty pieces, such as those left between ",,", are skipped.
			if (arrays [i].Length == 0) {
				continue;
			}
			dict.Add (arrays [i].Split (':') [0], arrays [i].Split (':') [1]);
		}
		return dict;
	}
	public static int GetUserStars()
	{
		// Zero stars without a stored UserId or with OnlineTime 0; otherwise 1 to 4 by threshold,
		// topping out at 4 from 180 up, one star short of the float overload's highest tier.
		string userId = PlayerPrefs.GetString ("UserId");
		if (userId == string.Empty) {
			return 0;
		}
		int onlineTime = PlayerPrefs.GetInt ("OnlineTime");
		int stars = 0;
		if (onlineTime == 0) {
			stars = 0;
		}
		else if (onlineTime < 30) {
			stars = 1;
		}
		//1min
		else if (onlineTime < 60) {
			stars = 2;
		}
		//3mins
		else if (onlineTime < 180) {
			stars = 3;
		} else {
			stars = 4;
		}
		return stars;
	}
	public static int GetUserStars(float onlineTime)
	{
		// Never returns 0: any value below 30, zero and negatives included, gives 1, and the top
		// tier of 5 starts at 1200.
		int stars = 0;
		if (onlineTime < 30) {
			stars = 1;
		}
		//1min
		else if (onlineTime < 60) {
			stars = 2;
		}
		//3mins
		else if (onlineTime < 180) {
			stars = 3;
		}
		//20mins
		else if (onlineTime < 1200) {
			stars = 4;
		}
		else {
			stars = 5;
		}
		return stars;
	}
	public static string GetFeedbackUrl(string userId,string version,int client,string feedback,string brand)
	{
		// Builds a GET address on the host from GetServerAddress. Every value is inserted as
		// given, so text that may hold '&', '=', '#', spaces or line breaks must go through
		// GetFormattedParamInUrl first or it will split the query. channel comes from GetChannel,
		// not from a parameter.
		string action = "feedback";
		string channel = GetChannel().ToString();
		string url = string.Format("http://{0}/wordcrush/users72.php?action={1}&userid={2}&version={3}&client={4}&feedback={5}&brand={6}&channel={7}"
			,GetServerAddress(),action,userId,version,client,feedback,brand,channel);
		return url;
	}
	public static string GetBackupVIPInfoUrl(string orderId,string userId,string deviceId,string orderDate,int monthCount,int method)
	{
		// Carries order id, user, device, order date, month count and a numeric method under the
		// backupvip action of users72.php.
		string action = "backupvip";
		string url = string.Format("http://{0}/wordcrush/users72.php?action={1}&orderid={2}&userid={3}&deviceid={4}&orderdate={5}&monthcount={6}&method={7}"
			,GetServerAddress(),action,orderId,userId,deviceId,orderDate,monthCount,method);
		return url;
	}
	public static string GetParamsUrl(string name)
	{
		// Asks params.php for one named value; only the name travels in the query.
		return string.Format ("http://{0}/wordcrush/params.php?name={1}",GetServerAddress(),name);
	}
	public static string GetWordUrl(string word)
	{
		// The word is the file name in the path, not a query value: "apple" maps to
		// pronunciation/apple.mp3, so a word with a space or '/' changes the path.
		return string.Format ("http://{0}/wordcrush/pronunciation/{1}.mp3",GetServerAddress(),word);
	}
	public static string GetListeningExamUrl(string degree)
	{
		// The degree string becomes the mp3 file name in the listeningexamaudio folder.
		return string.Format ("http://{0}/wordcrush/listeningexamaudio/{1}.mp3",GetServerAddress(),degree);
	}
	public static string GetListeningExerciseUrl(string degree)
	{
		// Points at the same listeningexamaudio folder as GetListeningExamUrl, with degree as the
		// file name.
		return string.Format ("http://{0}/wordcrush/listeningexamaudio/{1}.mp3",GetServerAddress(),degree);
	}
	public static string GetCourseUrl(string courseName)
	{
		// courseName becomes the mp3 file name in courseaudio; GetAudioLocalPath adds the same
		// .mp3 suffix for a local copy.
		return string.Format ("http://{0}/wordcrush/courseaudio/{1}.mp3",GetServerAddress(),courseName);
	}
	public static string GetStatUrl(string brand)
	{
		// stat and newinstallationstat below take the same two values, channel from GetChannel and
		// the brand argument.
		string action = "stat";
		string channel = GetChannel().ToString();
		string url = string.Format("http://{0}/wordcrush/users72.php?action={1}&channel={2}&brand={3}"
			,GetServerAddress(),action,channel,brand);
		return url;
	}
	public static string GetNewInstallationStatUrl(string brand)
	{
		// Same query as GetStatUrl under the newinstallationstat action.
		string action = "newinstallationstat";
		string channel = GetChannel().ToString();
		string url = string.Format("http://{0}/wordcrush/users72.php?action={1}&channel={2}&brand={3}"
			,GetServerAddress(),action,channel,brand);
		return url;
	}
	public static string GetQQUserInfoUrl(string openId,string nickname,string ip,string version,int clienet,string deviceId)
	{
		// Format arguments are matched to placeholders by their order in the argument list, not
		// the parameter list, so nickname fills nickname and openId fills openid although openId
		// is the first parameter.
		string url = null;
		string action = "qqlogon";
		string channel = GetChannel().ToString();
		url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&nickname={2}&openid={3}&ip={4}&version={5}&channel={6}&client={7}&deviceid={8}",
			GetServerAddress(),action,nickname,openId,ip,version,channel,clienet,deviceId);
		return url;
	}
	public static string GetUpdateAreaUrl(string userId,string ip)
	{
		// Pairs a user id with an IP under the updateareabyip action.
		string action = "updateareabyip";
		return string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}&ip={3}",
				GetServerAddress(),action,userId,ip);
	}
	public static string DeleteGuestUserId(string userId)
	{
		// Only returns the deleteguestid address; building it sends nothing.
		return string.Format ("http://{0}/wordcrush/users72.php?action=deleteguestid&userid={1}",
		GetServerAddress(),userId);
	}
	// The device keeps only this hash of the password, never the password itself.
	public static string GetPasswordHash(string password)
	{
		// SHA-256 over the UTF-8 bytes, written as 64 lowercase hex characters once BitConverter's
		// dashes are removed; the same password always gives the same string.
		byte[] hash = System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(password));
		return BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
	}
	public static string GetUserInfoUrl(string action,string userId,string password,string email,string phone,string ip,string version,int client,string deviceId)
	{
		// action comes from the caller, so one builder serves several account actions with the
		// same eleven placeholders; channel is filled from GetChannel.
		return string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}&password={3}&email={4}&phone={5}&ip={6}&version={7}&channel={8}&client={9}&deviceid={10}",
			GetServerAddress(),action,userId,password,email,phone,ip,version,GetChannel().ToString(),client,deviceId);
	}
	public static string GetNicknameModifyUrl(string userId,string nickname)
	{
		// UpdateInfoAfterLogon reads nicknames back with '+' turned into spaces.
		string action = "nicknamemodify";
		return string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}&nickname={3}",
			GetServerAddress(),action,userId,nickname);
	}
	public static string GetCityUpdateUrl(string userId,string city)
	{
		// Sends the city text under cityupdate.
		string action = "cityupdate";
		return string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}&city={3}",
			GetServerAddress(),action,userId,city);
	}
	public static string GetPhoneAddUrl(string userId,string phone)
	{
		// Adds a phone value to an existing user id under phoneadd.
		string action = "phoneadd";
		return string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}&phone={3}",
			GetServerAddress(),action,userId,phone);
	}
	public static string GetEmailAddUrl(string userId,string email)
	{
		// Adds an email value to an existing user id under emailadd.
		string action = "emailadd";
		return string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}&email={3}",
			GetServerAddress(),action,userId,email);
	}
	public static string GetPasswordChangeUrl(string userId,string oldPassword,string newPassword)
	{
		// Carries the old and the new password values exactly as passed.
		string action = "passwordchange";
		return string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}&oldpassword={3}&newpassword={4}",
			GetServerAddress(),action,userId,oldPassword,newPassword);
	}
	public static string GetGuestInfoUrl()
	{
		// Takes ip from the stored IP key and version from GetVersionName instead of parameters,
		// so a guest request needs no arguments.
		string action = "guestlogon";
		string ip = PlayerPrefs.GetString("IP");
		string version = GetVersionName();
		string channel = GetChannel().ToString();
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&ip={2}&version={3}&channel={4}",
			GetServerAddress(),action,ip,version,channel);
		return url;
	}
	public static string GetEmailValidationUrl(string email)
	{
		// The address is the only value besides the action.
		string action = "sendvalidationemail";
		string url = string.Format("http://{0}/wordcrush/users72.php?action={1}&address={2}",
			GetServerAddress(),action,email);
		return url;
	}
	public static string GetAchievementInfoUrl(string userid,int score,int gold,int silver,int copper,
	                                           string maxLevels,string listeningMaxLevels,string symbolMaxLevels,
	                                           string accentMaxLevels,string grammarMaxLevels,string phraseMaxLevels,
	                                           int oralMaxLevel,string ip,string version)
	{
		// The level strings go in as given; the '.', '-' and '$' separators used by the progress
		// builders below are legal query characters and need no escaping.
		string url = null;
		string action = "submitachievement";
		url = string.Format("http://{0}/wordcrush/achievement.php?action={1}&userid={2}&score={3}&gold={4}&silver={5}&copper={6}&maxlevels={7}&listeningmaxlevels={8}&symbolmaxlevels={9}&accentmaxlevels={10}&grammarmaxlevels={11}&phrasemaxlevels={12}&oralmaxlevel={13}&ip={14}&version={15}",
			GetServerAddress(),action,userid,score,gold,silver,copper,maxLevels,listeningMaxLevels,symbolMaxLevels,accentMaxLevels,grammarMaxLevels,phraseMaxLevels,oralMaxLevel,ip,version);
		return url;
	}
	public static string GetGradeAchievementInfoUrl(string userid,string maxLevels,string listeningMaxLevels,string symbolMaxLevels,string phraseMaxLevels)
	{
		// Sends the grade level strings without score or medal counts.
		string url = null;
		string action = "submitgradeachievement";
		url = string.Format("http://{0}/wordcrush/achievement.php?action={1}&userid={2}&maxlevels={3}&listeningmaxlevels={4}&symbolmaxlevels={5}&phrasemaxlevels={6}",
			GetServerAddress(),action,userid,maxLevels,listeningMaxLevels,symbolMaxLevels,phraseMaxLevels);
		return url;
	}
	public static string GetReadingAchievementInfoUrl(string userid,int score,int gold,int silver,int copper,string maxIndexesString)
	{
		// maxIndexesString has the layout of GetReadingMaxIndexesString: '.' between levels, '$'
		// between degrees.
		string url = null;
		string action = "submitreadingachievement";
		url = string.Format("http://{0}/wordcrush/achievement.php?action={1}&userid={2}&score={3}&gold={4}&silver={5}&copper={6}&maxindexesstring={7}",
			GetServerAddress(),action,userid,score,gold,silver,copper,maxIndexesString);
		return url;
	}
	public static string GetListeningExamAchievementInfoUrl(string userid,int score,int gold,int silver,int copper,string maxIndexesString)
	{
		// Same fields as the reading submission under the listening exam action of
		// achievement.php.
		string url = null;
		string action = "submitlisteningexamachievement";
		url = string.Format("http://{0}/wordcrush/achievement.php?action={1}&userid={2}&score={3}&gold={4}&silver={5}&copper={6}&maxindexesstring={7}",
			GetServerAddress(),action,userid,score,gold,silver,copper,maxIndexesString);
		return url;
	}
	public static string GetListeningExerciseAchievementInfoUrl(string userid,int score,int gold,int silver,int copper,string maxIndexesString)
	{
		// Same fields again under the listening exercise action.
		string url = null;
		string action = "submitlisteningexerciseachievement";
		url = string.Format("http://{0}/wordcrush/achievement.php?action={1}&userid={2}&score={3}&gold={4}&silver={5}&copper={6}&maxindexesstring={7}",
			GetServerAddress(),action,userid,score,gold,silver,copper,maxIndexesString);
		return url;
	}
	//begin upload degree
	public static string GetWordCompetitionInfoUrl(int degreeIndex,string userid,double bestTime,string ip)
	{
		// bestTime is a double inserted by string.Format with no fixed precision; the word,
		// listening, symbol and phrase submissions differ only in action.
		string url = null;
		string action = "submitcompetition";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&degreeindex={2}&userid={3}&besttime={4}&ip={5}",
			GetServerAddress(),action,degreeIndex,userid,bestTime,ip);
		return url;
	}
	public static string GetListeningCompetitionInfoUrl(int degreeIndex,string userid,double bestTime,string ip)
	{
		// Listening counterpart of the word competition submission.
		string url = null;
		string action = "submitlisteningcompetition";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&degreeindex={2}&userid={3}&besttime={4}&ip={5}",
			GetServerAddress(),action,degreeIndex,userid,bestTime,ip);
		return url;
	}
	public static string GetSymbolCompetitionInfoUrl(int degreeIndex,string userid,double bestTime,string ip)
	{
		// Symbol counterpart of the word competition submission.
		string url = null;
		string action = "submitsymbolcompetition";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&degreeindex={2}&userid={3}&besttime={4}&ip={5}",
			GetServerAddress(),action,degreeIndex,userid,bestTime,ip);
		return url;
	}
	public static string GetPhraseCompetitionInfoUrl(int degreeIndex,string userid,double bestTime,string ip)
	{
		// Phrase counterpart of the word competition submission.
		string url = null;
		string action = "submitphrasecompetition";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&degreeindex={2}&userid={3}&besttime={4}&ip={5}",
			GetServerAddress(),action,degreeIndex,userid,bestTime,ip);
		return url;
	}
	public static string GetOralCompetitionInfoUrl(string userid,double bestTime,string ip)
	{
		// The oral submission has no degree index, unlike the four above.
		string url = null;
		string action = "submitoralcompetition";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&userid={2}&besttime={3}&ip={4}",
			GetServerAddress(),action,userid,bestTime,ip);
		return url;
	}
	//begin download degree ranking
	public static string GetCurrentSymbolCompetitionRankingInfoUrl(int degreeIndex,double bestTime)
	{
		// Sends a degree index and a time to competition.php under getcurrentsymbolranking.
		string url = null;
		string action = "getcurrentsymbolranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&degreeindex={2}&besttime={3}",
			GetServerAddress(),action,degreeIndex,bestTime);
		return url;
	}
	public static string GetCurrentWordCompetitionRankingInfoUrl(int degreeIndex,double bestTime)
	{
		// Word counterpart, action getcurrentranking, with the same two values.
		string url = null;
		string action = "getcurrentranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&degreeindex={2}&besttime={3}",
			GetServerAddress(),action,degreeIndex,bestTime);
		return url;
	}
	public static string GetCurrentListeningCompetitionRankingInfoUrl(int degreeIndex,double bestTime)
	{
		// Listening counterpart with the same two values.
		string url = null;
		string action = "getcurrentlisteningranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&degreeindex={2}&besttime={3}",
			GetServerAddress(),action,degreeIndex,bestTime);
		return url;
	}
	public static string GetCurrentPhraseCompetitionRankingInfoUrl(int degreeIndex,double bestTime)
	{
		// Phrase counterpart with the same two values.
		string url = null;
		string action = "getcurrentphraseranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&degreeindex={2}&besttime={3}",
			GetServerAddress(),action,degreeIndex,bestTime);
		return url;
	}
	public static string GetCurrentOralCompetitionRankingInfoUrl(double bestTime)
	{
		// Oral counterpart; only the time is sent.
		string url = null;
		string action = "getcurrentoralranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&besttime={2}",
			GetServerAddress(),action,bestTime);
		return url;
	}
	//end
	public static string GetMyWordCompetitionRankingInfoUrl(string userId,int degreeIndex,double bestTime)
	{
		// Adds the user id to the degree index and time of the current-ranking queries.
		string url = null;
		string action = "getmyranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&userid={2}&degreeindex={3}&besttime={4}",
			GetServerAddress(),action,userId,degreeIndex,bestTime);
		return url;
	}
	public static string GetMyListeningCompetitionRankingInfoUrl(string userId,int degreeIndex,double bestTime)
	{
		// Listening counterpart of the user's own word ranking query.
		string url = null;
		string action = "getmylisteningranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&userid={2}&degreeindex={3}&besttime={4}",
			GetServerAddress(),action,userId,degreeIndex,bestTime);
		return url;
	}
	public static string GetMySymbolCompetitionRankingInfoUrl(string userId,int degreeIndex,double bestTime)
	{
		// Symbol counterpart of the user's own word ranking query.
		string url = null;
		string action = "getmysymbolranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&userid={2}&degreeindex={3}&besttime={4}",
			GetServerAddress(),action,userId,degreeIndex,bestTime);
		return url;
	}
	public static string GetMyPhraseCompetitionRankingInfoUrl(string userId,int degreeIndex,double bestTime)
	{
		// Phrase counterpart of the user's own word ranking query.
		string url = null;
		string action = "getmyphraseranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&userid={2}&degreeindex={3}&besttime={4}",
			GetServerAddress(),action,userId,degreeIndex,bestTime);
		return url;
	}
	public static string GetMyOralCompetitionRankingInfoUrl(string userId,double bestTime)
	{
		// Oral counterpart, with user id and time but no degree index.
		string url = null;
		string action = "getmyoralranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&userid={2}&besttime={3}",
			GetServerAddress(),action,userId,bestTime);
		return url;
	}
	public static string GetWordCompetitionRankingInfoUrl(int degreeIndex,int start,int count)
	{
		// Pages through a ranking: start is the first entry and count the number of entries, as
		// with countCompetitionRankingItems.
		string url = null;
		string action = "getcompetitionranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&degreeindex={2}&start={3}&count={4}",
			GetServerAddress(),action,degreeIndex,start,count);
		return url;
	}
	public static string GetListeningCompetitionRankingInfoUrl(int degreeIndex,int start,int count)
	{
		// Listening page of the competition ranking.
		string url = null;
		string action = "getlisteningcompetitionranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&degreeindex={2}&start={3}&count={4}",
			GetServerAddress(),action,degreeIndex,start,count);
		return url;
	}
	public static string GetSymbolCompetitionRankingInfoUrl(int degreeIndex,int start,int count)
	{
		// Symbol page of the competition ranking.
		string url = null;
		string action = "getsymbolcompetitionranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&degreeindex={2}&start={3}&count={4}",
			GetServerAddress(),action,degreeIndex,start,count);
		return url;
	}
	public static string GetPhraseCompetitionRankingInfoUrl(int degreeIndex,int start,int count)
	{
		// Phrase page of the competition ranking.
		string url = null;
		string action = "getphrasecompetitionranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&degreeindex={2}&start={3}&count={4}",
			GetServerAddress(),action,degreeIndex,start,count);
		return url;
	}
	public static string GetOralCompetitionRankingInfoUrl(int start,int count)
	{
		// Oral page of the competition ranking, with no degree index.
		string url = null;
		string action = "getoralcompetitionranking";
		url = string.Format("http://{0}/wordcrush/competition.php?action={1}&&start={2}&count={3}",
			GetServerAddress(),action,start,count);
		return url;
	}
	public static string GetRankingInfoUrl(int start,int count)
	{
		// Pages the overall score ranking on achievement.php rather than competition.php.
		string url = null;
		string action = "getranking";
		url = string.Format("http://{0}/wordcrush/achievement.php?action={1}&start={2}&count={3}",
			GetServerAddress(),action,start,count);
		return url;
	}
	public static string GetMyRankingInfoUrl(string userId,int score)
	{
		// Uses the same action name, getmyranking, as the word competition query, but on
		// achievement.php with a score instead of a time.
		string url = null;
		string action = "getmyranking";
		url = string.Format("http://{0}/wordcrush/achievement.php?action={1}&userid={2}&score={3}",
			GetServerAddress(),action,userId,score);
		return url;
	}
	public static string GetGameDurationUrl(string userId,int gameDuration)
	{
		// Reports a duration number for a user under gameduration.
		string url = null;
		string action = "gameduration";
		url = string.Format ("http://{0}/wordcrush/achievement.php?action={1}&userid={2}&gameduration={3}",
			GetServerAddress(),action,userId,gameDuration);
		return url;
	}
	public static string GetHeartbeatUrl(string userId)
	{
		// Only a user id travels with the heartbeat action.
		string action = "heartbeat";
		string url = string.Format ("http://{0}/wordcrush/achievement.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetAchievementDownloadUrl(string userId)
	{
		// This and the download builders that follow differ only in action and all send just a
		// user id to users72.php.
		string action = "downloadachievement";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetGradeAchievementDownloadUrl(string userId)
	{
		string action = "downloadgradeachievement";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetReadingAchievementDownloadUrl(string userId)
	{
		string action = "downloadreadingachievement";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetListeningExamAchievementDownloadUrl(string userId)
	{
		string action = "downloadlisteningexamachievement";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetListeningExerciseAchievementDownloadUrl(string userId)
	{
		string action = "downloadlisteningexerciseachievement";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetNewWordsDownloadUrl(string userId)
	{
		string action = "downloadnewwords";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetNewSentencesDownloadUrl(string userId)
	{
		string action = "downloadnewsentences";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetGradeNewWordsDownloadUrl(string userId)
	{
		string action = "downloadgradenewwords";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetGradeListeningNewWordsDownloadUrl(string userId)
	{
		string action = "downloadgradelisteningnewwords";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetGradeSymbolNewWordsDownloadUrl(string userId)
	{
		string action = "downloadgradesymbolnewwords";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetGradePhraseNewWordsDownloadUrl(string userId)
	{
		string action = "downloadgradephrasenewwords";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetCompetitionDownloadUrl(string userId)
	{
		string action = "downloadcompetition";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	/// <summary>
	/// No action or user id in the query; this and GetNewSentencesSyncUrl return the same address.
	/// </summary>
	public static string GetNewWordsSyncUrl()
	{
		string url = string.Format ("http://{0}/wordcrush/newwords.php",
			GetServerAddress());
		return url;
	}
	public static string GetNewSentencesSyncUrl()
	{
		// Same address as GetNewWordsSyncUrl.
		string url = string.Format ("http://{0}/wordcrush/newwords.php",
			GetServerAddress());
		return url;
	}
	public static string GetWordNoteSyncUrl(string userId,int degreeIndex,string word,string note)
	{
		// Note text goes in as given; word and note are both free text placed in the query.
		string action = "syncwordnote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&degreeindex={3}&word={4}&note={5}",
			GetServerAddress(),action,userId,degreeIndex,word,note);
		return url;
	}
	public static string GetWordGradeNoteSyncUrl(string userId,int degreeIndex,string textbook,int grade,int term,string word,string note)
	{
		// The grade variant adds textbook, grade and term to the word note query.
		string action = "syncgradewordnote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&degreeindex={3}&textbook={4}&grade={5}&term={6}&word={7}&note={8}",
			GetServerAddress(),action,userId,degreeIndex,textbook,grade,term,word,note);
		return url;
	}
	public static string GetWordNoteUrl(string userId,int degreeIndex,string word)
	{
		// Reads one word note by user, degree index and word.
		string action = "getwordnote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&degreeindex={3}&word={4}",
			GetServerAddress(),action,userId,degreeIndex,word);
		return url;
	}
	public static string GetWordNotesDownloadUrl(string userId)
	{
		// Downloads all word notes for a user from notes.php.
		string action = "downloadwordnotes";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetGradeWordNotesDownloadUrl(string userId)
	{
		// Downloads all grade word notes for a user.
		string action = "downloadgradewordnotes";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetPhraseNoteSyncUrl(string userId,int degreeIndex,string phrase,string note)
	{
		// Phrase notes are keyed by degree index and phrase text.
		string action = "syncphrasenote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&degreeindex={3}&phrase={4}&note={5}",
			GetServerAddress(),action,userId,degreeIndex,phrase,note);
		return url;
	}
	public static string GetPhraseNoteUrl(string userId,int degreeIdex,string phrase)
	{
		// Reads one phrase note by user, degree index and phrase.
		string action = "getphrasenote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&degreeindex={3}&phrase={4}",
			GetServerAddress(),action,userId,degreeIdex,phrase);
		return url;
	}
	public static string GetPhraseNotesDownloadUrl(string userId)
	{
		// Downloads all phrase notes for a user.
		string action = "downloadphrasenotes";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetOralNoteSyncUrl(string userId,int oralIndex,string note)
	{
		// Oral notes are keyed by an index instead of text.
		string action = "syncoralnote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&oralindex={3}&note={4}",
			GetServerAddress(),action,userId,oralIndex,note);
		return url;
	}
	public static string GetOralNoteUrl(string userId,int oralIndex)
	{
		// Reads one oral note by index.
		string action = "getoralnote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&oralindex={3}",
			GetServerAddress(),action,userId,oralIndex);
		return url;
	}
	public static string GetOralNotesDownloadUrl(string userId)
	{
		// Downloads all oral notes for a user.
		string action = "downloadoralnotes";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetReadingNoteSyncUrl(string userId,int degreeIndex,int readingIndex,string note)
	{
		// Reading notes are keyed by degree index and reading index.
		string action = "syncreadingnote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&degreeindex={3}&readingindex={4}&note={5}",
			GetServerAddress(),action,userId,degreeIndex,readingIndex,note);
		return url;
	}
	public static string GetJokeNoteSyncUrl(string userId,int jokeIndex,string note)
	{
		// Joke notes are keyed by a single index.
		string action = "syncjokenote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&jokeindex={3}&note={4}",
			GetServerAddress(),action,userId,jokeIndex,note);
		return url;
	}
	public static string GetReadingNoteUrl(string userId,int degreeIndex,int readingIndex)
	{
		// Reads one reading note by degree index and reading index.
		string action = "getreadingnote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&degreeindex={3}&readingindex={4}",
			GetServerAddress(),action,userId,degreeIndex,readingIndex);
		return url;
	}
	public static string GetCourseNoteSyncUrl(string userId,string courseType,string note)
	{
		// Course notes are keyed by a course type string.
		string action = "synccoursenote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&coursetype={3}&note={4}",
			GetServerAddress(),action,userId,courseType,note);
		return url;
	}
	public static string GetCourseNoteUrl(string userId)
	{
		// Reads the course note with only a user id.
		string action = "getcoursenote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetReadingNotesDownloadUrl(string userId)
	{
		// Downloads all reading notes for a user.
		string action = "downloadreadingnotes";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetJokeNotesDownloadUrl(string userId)
	{
		// Downloads all joke notes for a user.
		string action = "downloadjokenotes";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetNovelNoteSyncUrl(string userId,string novelName,string note)
	{
		// Novel notes are keyed by the novel's name as text.
		string action = "syncnovelnote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&novelname={3}&note={4}",
			GetServerAddress(),action,userId,novelName,note);
		return url;
	}
	public static string GetNovelNoteUrl1(string userId,string novelName)
	{
		// Reads one novel note by name.
		string action = "getnovelnote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&novelname={3}",
			GetServerAddress(),action,userId,novelName);
		return url;
	}
	public static string GetNovelNotesDownloadUrl(string userId)
	{
		// Downloads all novel notes for a user.
		string action = "downloadnovelnotes";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetGrammarNoteSyncUrl(string userId,int part,string note)
	{
		// Grammar notes are keyed by a part number, the same 1 to 21 range as
		// GetGrammarMaxLevelsString.
		string action = "syncgrammarnote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&part={3}&note={4}",
			GetServerAddress(),action,userId,part,note);
		return url;
	}
	public static string GetGrammarNotesDownloadUrl(string userId)
	{
		// Downloads all grammar notes for a user.
		string action = "downloadgrammarnotes";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetGrammarNoteUrl(string userId,int part)
	{
		// Reads one grammar note by part.
		string action = "getgrammarnote";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}&part={3}",
			GetServerAddress(),action,userId,part);
		return url;
	}
	public static string GetCourseNotesDownloadUrl(string userId)
	{
		// Downloads all course notes for a user.
		string action = "downloadcoursenotes";
		string url = string.Format ("http://{0}/wordcrush/notes.php?action={1}&userid={2}",
		GetServerAddress(),action,userId);
		return url;
	}
	public static string GetUpdateDeviceIdNicknameUrl(string deviceId)
	{
		// The device id is sent in the userid field.
		string action = "updatedeviceidnickname";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&userid={2}",
			GetServerAddress(),action,deviceId);
		return url;
	}
	public static string GetVipsUrl(string userId,int isDeviceId,int client)
	{
		// isDeviceId is an int flag sent beside the id, telling the server which kind of id userid
		// holds.
		string action = "sp1";
		string url = string.Format ("http://{0}/wordcrush/ps.php?action={1}&userid={2}&isdeviceid={3}&client={4}",
			GetServerAddress(),action,userId,isDeviceId,client);
		return url;
	}
	public static string GetSyncVipUserIdUrl(string orderId,string userId,int monthCount,string deviceId,string paySelect)
	{
		// Carries order, user, month count, device, channel from GetChannel and the caller's
		// payment choice.
		string action = "syncvipuserid75";
		string channel = GetChannel ().ToString();
		string url = string.Format ("http://{0}/wordcrush/pay.php?action={1}&orderid={2}&userid={3}&monthcount={4}&deviceid={5}&channel={6}&payselect={7}",
			GetServerAddress(),action,orderId,userId,monthCount,deviceId,channel,paySelect);
		return url;
	}
	public static string GetRestoreVipsUrl(string userId,string deviceId)
	{
		// Sends both user and device ids under restorevip.
		string action = "restorevip";
		string url = string.Format ("http://{0}/wordcrush/pay.php?action={1}&userid={2}&deviceid={3}",
			GetServerAddress(),action,userId,deviceId);
		return url;
	}
	public static string GetUpdateWXOrderStatusUrl(string orderId,string deviceId,string userId,int monthCount,string channel)
	{
		// The three order-status builders here differ only in their action value; each takes
		// channel as a parameter instead of calling GetChannel.
		string action = "updatewxorderstatus95";
		string url = string.Format ("http://{0}/wordcrush/pay.php?action={1}&orderid={2}&userid={3}&deviceid={4}&monthcount={5}&channel={6}",
			GetServerAddress(),action,orderId,userId,deviceId,monthCount,channel);
		return url;
	}
	public static string GetUpdateAliOrderStatusUrl(string orderId,string deviceId,string userId,int monthCount,string channel)
	{
		// Same query as the order-status builder above with another action.
		string action = "updatealiorderstatus95";
		string url = string.Format ("http://{0}/wordcrush/pay.php?action={1}&orderid={2}&userid={3}&deviceid={4}&monthcount={5}&channel={6}",
			GetServerAddress(),action,orderId,userId,deviceId,monthCount,channel);
		return url;
	}
	public static string GetUpdateHWOrderStatusUrl(string orderId,string deviceId,string userId,int monthCount,string channel)
	{
		// Same query again with a third action.
		string action = "updatehworderstatus95";
		string url = string.Format ("http://{0}/wordcrush/pay.php?action={1}&orderid={2}&userid={3}&deviceid={4}&monthcount={5}&channel={6}",
			GetServerAddress(),action,orderId,userId,deviceId,monthCount,channel);
		return url;
	}
	public static string GetUpdateIAPOrderStatusUrl(string userId)
	{
		// Only the user id is sent to iap.php under updateiaporderstatus.
		string action = "updateiaporderstatus";
		string url = string.Format ("http://{0}/wordcrush/iap.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetDonationUrl(string userId,float amount,int client)
	{
		// amount is a float inserted by string.Format as it prints.
		string action = "donation";
		string url = string.Format ("http://{0}/wordcrush/ps.php?action={1}&userid={2}&amount={3}&client={4}",
			GetServerAddress(),action,userId,amount,client);
		return url;
	}
	public static string GetVipCheckStatusByUserIdUrl(string userId)
	{
		// Checks status by user id on pay.php.
		string action = "checkstatusbyuserid";
		string url = string.Format ("http://{0}/wordcrush/pay.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetVipCheckStatusByDeviceIdUrl1(string deviceId)
	{
		// Checks status by device id on pay.php.
		string action = "checkstatusbydeviceid";
		string url = string.Format ("http://{0}/wordcrush/pay.php?action={1}&deviceid={2}",
			GetServerAddress(),action,deviceId);
		return url;
	}
	public static string GetVipCheckRemainDaysUrl(string userId)
	{
		// Asks ps.php for remaining days by user id.
		string action = "checkremaindays";
		string url = string.Format ("http://{0}/wordcrush/ps.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetCheckVIPByDeviceIdUrl(string deviceId)
	{
		// Asks ps.php for status by device id under its own action.
		string action = "checkbydeviceid1";
		string url = string.Format ("http://{0}/wordcrush/ps.php?action={1}&deviceid={2}",
			GetServerAddress(),action,deviceId);
		return url;
	}
	public static string GetVIPRegisterUrl(string deviceId,string userId,string password,string email,string phone)
	{
		// Sends device, user, password, email and phone together as given.
		string action = "register1";
		return string.Format ("http://{0}/wordcrush/ps.php?action={1}&deviceid={2}&userid={3}&password={4}&email={5}&phone={6}",
			GetServerAddress(),action,deviceId,userId,password,email,phone);
	}
	public static string GetUpdateVIPInfoUrl(string userId)
	{
		// Requests information for one user id under getpinfo1.
		string action = "getpinfo1";
		string url = string.Format ("http://{0}/wordcrush/ps.php?action={1}&userid={2}",
			GetServerAddress(),action,userId);
		return url;
	}
	public static string GetOrdersUrl(string orderId,string userId,int goodIndex)
	{
		// Sends order id, user and the good index that GetPrice also reads.
		string action = "so";
		string url = string.Format ("http://{0}/wordcrush/ps.php?action={1}&oid={2}&userid={3}&index={4}",
			GetServerAddress(),action,orderId,userId,goodIndex);
		return url;
	}
	public static string GetUpdateOrderStatussUrl(string orderId,int status)
	{
		// status is an int sent beside the order id.
		string action = "updateostatus";
		string url = string.Format ("http://{0}/wordcrush/ps.php?action={1}&oid={2}&status={3}",
			GetServerAddress(),action,orderId,status);
		return url;
	}
	public static string GetVIPInfoUrl(string date)
	{
		// This and the following admin.php builders send an action and a date string as given.
		string action = "getpinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetVIPChannelInfoUrl(string date)
	{
		string action = "getpcinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetUsersInfoUrl(string date)
	{
		// Builds the getusersinfo address with only the action in its query.
		string action = "getusersinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}",
			GetServerAddress(),action);
		return url;
	}
	public static string GetPayErrorInfoUrl(string date)
	{
		string action = "getpayerrorinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetPayClicksUrl(string date)
	{
		string action = "getpclicksinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetDonationInfoUrl(string date)
	{
		string action = "getdinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetWXOrderInfoUrl(string date)
	{
		string action = "getwosinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetAliOrderInfoUrl(string date)
	{
		string action = "getaosinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetHWOrderInfoUrl(string date)
	{
		string action = "gethosinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetIAPOrderInfoUrl(string date)
	{
		string action = "getiosinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetFeeInfoUrl(string date)
	{
		string action = "getfinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetChannelInfoUrl(string date)
	{
		string action = "getchannelinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetBrandInfoUrl(string date)
	{
		string action = "getbrandinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetPlayTimeInfoUrl(string date)
	{
		string action = "getptinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetFeedbackInfoUrl(string date)
	{
		string action = "getfeedbackinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}

	public static string GetClickStatUrl(string buttonName)
	{
		// Records a click under a button name on users72.php.
		string action = "cs";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&bname={2}",
			GetServerAddress(),action,buttonName);
		return url;
	}

	public static string GetPlayTimeStatUrl(string scene,string mode,int seconds)
	{
		// Reports play time with scene, mode and a seconds count.
		string action = "pt";
		string url = string.Format ("http://{0}/wordcrush/users72.php?action={1}&scene={2}&mode={3}&seconds={4}",
			GetServerAddress(),action,scene,mode,seconds);
		return url;
	}
	public static string GetClickStatInfoUrl(string date)
	{
		string action = "getcsinfo";
		string url = string.Format ("http://{0}/wordcrush/admin.php?action={1}&date={2}",
			GetServerAddress(),action,date);
		return url;
	}
	public static string GetFormattedParamInUrl(string url)
	{
		// Percent-encodes reserved characters of a query value. '%' is replaced first so the '%'
		// signs added by later replacements are not encoded again: "a b&c%" becomes
		// "a%20b%26c%25". Line breaks and tabs become the two-character text \n and \t rather than
		// escapes.
		string formattedUrl = url.Replace ("%", "%25").Replace ("+","%2B").Replace (" ","%20").Replace ("/","%2F")
		.Replace ("?","%3F").Replace ("#","%23").Replace ("&","%26").Replace ("=","%3D").Replace("\n","\\n").Replace("\t","\\t");
		// Output longer than 16,000 characters is cut to its first 16,000.
		formattedUrl = formattedUrl.Length > 16000 ? formattedUrl.Substring(0,16000) : formattedUrl;
		return formattedUrl;
	}
	public static string GetIAPPrePayUrl(string userId,int monthCount,int client)
	{
		// Sends user, month count and client code to iap.php under iapprepay.
		string action = "iapprepay";
		string url = string.Format ("http://{0}/wordcrush/iap.php?action={1}&userid={2}&monthcount={3}&client={4}",
			GetServerAddress(),action,userId,monthCount,client);
		return url;
	}
	public static List<string> GetNovelNames()
	{
		// Removes "Chapters" from each key of gameManager.dictNovelModeParams and keeps each
		// result once, in the dictionary's enumeration order; keys without that word pass through
		// unchanged, so "X" and "XChapters" yield one name.
		List<string> results = new List<string> ();
		foreach (KeyValuePair<string,string> pair in gameManager.dictNovelModeParams) {
			string key = pair.Key.Replace ("Chapters",string.Empty);
			if (results.Contains (key)) {
				continue;
			} else {
				results.Add (key);
			}
		}
		return results;
	}
	public static List<string> GetChapterNames(string novelName)
	{
		// Looks up novelName + "Chapters", and a missing key throws. Full-width commas and dashes
		// become ASCII, the text is split on '#', and repeated chapter names are dropped while
		// first-seen order is kept; a trailing '#' leaves an empty last name.
		List<string> results = new List<string> ();
		string chapterInfo = gameManager.dictNovelModeParams [novelName + "Chapters"].Replace("，",",").Replace("—","-");
		string[] chapters = chapterInfo.Split ('#');
		foreach(string s in chapters)
		{
			if (results.Contains (s)) {
				continue;
			} else {
				results.Add (s);
			}
		}
		return results;
	}
	public static string GetAudioLocalPath(string name)
	{
		// Local path under persistentDataPath following the same name.mp3 pattern as the server
		// audio paths.
		string dataPath = Application.persistentDataPath + "/" + name + ".mp3";
		return dataPath;
	}
	public static void UpdateInfoAfterLogon(string result)
	{
		// Parses the logon reply with GetDictionaryFromJson and copies fields into PlayerPrefs,
		// turning the literal text "null" into empty or 0 and '+' in the nickname into spaces.
		// Every key read must be present and the numeric ones must parse, or the first failure
		// throws with the earlier prefs already written.
		Dictionary<string,string> dictInfo = GetDictionaryFromJson (result);
		PlayerPrefs.SetString ("Nickname",dictInfo["nickname"] == "null" ? string.Empty : dictInfo["nickname"].Replace("+"," "));
		PlayerPrefs.SetString ("Email",dictInfo["email"] == "null" ? string.Empty : dictInfo["email"]);
		PlayerPrefs.SetString ("Phone",dictInfo["phone"] == "null" ? string.Empty : dictInfo["phone"]);
		PlayerPrefs.SetInt ("Score", dictInfo["score"] == "null" ? 0 : int.Parse(dictInfo["score"]));
		PlayerPrefs.SetInt ("Gold", dictInfo["gold"] == "null" ? 0 : int.Parse(dictInfo["gold"]));
		PlayerPrefs.SetInt ("Silver", dictInfo["silver"] == "null" ? 0 : int.Parse(dictInfo["silver"]));
		PlayerPrefs.SetInt ("Copper", dictInfo["copper"] == "null" ? 0 : int.Parse(dictInfo["copper"]));
		PlayerPrefs.SetInt ("OnlineTime", dictInfo["onlinetime"] == "null" ? 0 : int.Parse(dictInfo["onlinetime"]));
		int valid = dictInfo ["valid"] == "null" ? 0 : int.Parse (dictInfo ["valid"]);
		string monthCount = dictInfo["monthcount"] == "null" ? "0" : dictInfo["monthcount"];
		// UserType and MonthCount change only when valid is 1; otherwise their earlier values
		// stay.
		if (valid == 1) {
			PlayerPrefs.SetString ("UserType","VIP");
			PlayerPrefs.SetString ("MonthCount",monthCount);
		}
	}
	public static void PlaySoundAudio(string soundName)
	{
		try
		{
			// Silent when Sound is 0, which is also what a missing key reads as, so Sound must be
			// set to a non-zero value first. Volume falls back to 0.5 only when SoundVolumn is
			// absent. The clip comes from Resources under Audio/, and errors such as an unset
			// gameManager are caught and dropped.
			int sound = PlayerPrefs.GetInt ("Sound");
			if (sound == 0) {
				return;
			}
			gameManager.audioManager.SetActive(true);
			AudioSource audioSource = gameManager.audioManager.GetComponent<AudioSource>();
			float volumn = PlayerPrefs.HasKey("SoundVolumn") ? PlayerPrefs.GetFloat("SoundVolumn") : 0.5f;
			audioSource.volume = volumn;
			audioSource.clip = (AudioClip)Resources.Load ("Audio/" + soundName , typeof(AudioClip));
			audioSource.Play ();
		}
		catch(Exception)
		{
			
		}
	}
	public static void PlayBackgroundMusic(string music)
	{
		try
		{
			gameManager.audioBackground.SetActive(true);
			AudioSource audioSource = gameManager.audioBackground.GetComponent<AudioSource>();
			// A stored volume of exactly 0, or a missing key, is treated as unset and becomes
			// 0.39.
			float volumn = PlayerPrefs.GetFloat("BackgroundMusicVolumn");
			if(volumn == 0)
			{
				volumn = 0.39f;
			}
			audioSource.volume = volumn;
			audioSource.clip = (AudioClip)Resources.Load ("Audio/" + music , typeof(AudioClip));
			audioSource.Play ();
		}
		catch(Exception)
		{
			
		}
	}
	public static void PlaySelectMusic(string music)
	{
		try
		{
			// The selection source always plays at volume 0.5.
			gameManager.audioMusic.SetActive(true);
			AudioSource audioSource = gameManager.audioMusic.GetComponent<AudioSource>();
			audioSource.volume = 0.5f;
			audioSource.clip = (AudioClip)Resources.Load ("Audio/" + music , typeof(AudioClip));
			audioSource.Play ();
		}
		catch(Exception)
		{
			
		}
	}
	public static void PlayCourseAudio(string coursePath)
	{
		try
		{
			// coursePath is a full Resources path, not joined with "Audio/" as in the other
			// players; a stored volume of 0 becomes 0.8.
			gameManager.audioCourse.SetActive(true);
			AudioSource audioSource = gameManager.audioCourse.GetComponent<AudioSource>();
			float volumn = PlayerPrefs.GetFloat ("CourseVolumn");
			if(volumn == 0)
			{
				volumn = 0.8f;
			}
			audioSource.volume = volumn;
			audioSource.clip = Resources.Load <AudioClip>(coursePath);
			audioSource.Play ();
		}
		catch(Exception)
		{

		}
	}
	public static string GetDeviceId()
	{
		// Android asks the activity through JNI; iPhone and other platforms give the empty string.
		// There is no try/catch, so a JNI failure reaches the caller.
		string deviceId = string.Empty;
		if (IsAndroid()) {			
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			deviceId = jo.Call<string>("getDeviceId");
		}
		if (IsIPhone()) {
			deviceId = string.Empty;
		}
		return deviceId;
	}
	public static string GetVersionName()
	{
		string version = "9.6";
		return version;
	}
	public static string GetPhoneBrand()
	{
		return string.Empty;
	}
	public static string GetIPAddress1()
	{
		// The editor uses Unity's legacy Network.player address and Android the activity's
		// getLocalIpAddress; iPhone and other platforms leave it empty.
		string ip = string.Empty;
		if (IsEditor ()) {
			ip = UnityEngine.Network.player.ipAddress;
		}
		if (IsAndroid()) {
			// get the  jar way
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			ip = jo.Call<string>("getLocalIpAddress");
		}
		if (IsIPhone()) {
		}
		return ip;
	}
	public static void Rate()
	{
		// Android calls the activity's rate method through JNI and iPhone goes through IOSBridge.
		if (IsAndroid()) {			
			// get the  jar way
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("rate");
		}
		if (IsIPhone()) {
			IOSBridge.Rate ();
		}
	}
	public static string GetMaxLevelsString()
	{
		// Joins MaxLevel0 to MaxLevel15, one per entry of degrees, with '.' and no trailing dot;
		// missing keys read 0. Example: "0.12.0..." means only High, at position 1, has reached
		// level 12.
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < degrees.Count; i++) {
			sb.Append (PlayerPrefs.GetInt ("MaxLevel" + i));
			if (i < degrees.Count - 1) {
				sb.Append (".");
			}
		}
		return sb.ToString ();
	}
	public static string GetGradeMaxLevelsString()
	{
		// Builds four '$'-separated groups: primary, junior, high and NCE. Primary and junior
		// write "a-b" term pairs per grade; high and NCE write single values. A key joins the
		// degree position, the textbook code and the grade digits: Primary rj grade 3 term 0 reads
		// MaxLevel10rj30. From the list sizes, the groups hold 12 x 6 pairs, 5 x 4 pairs, 4 x 11
		// values and 4 values.
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < textbooksPrimary.Count; i++) {
			string textbook = textbooksPrimary [i].Split ('-') [0];
			for (int j = 1; j <= 6; j++) {
				sb.Append (PlayerPrefs.GetInt ("MaxLevel" + degrees.IndexOf("Primary")+ textbook + j + "0") + "-" + PlayerPrefs.GetInt ("MaxLevel" + degrees.IndexOf("Primary") + textbook + j + "1"));
				sb.Append (".");
			}
		}
		// Drops the trailing '.' before the group separator; each group appends at least one item,
		// so there is always a character to remove.
		sb.Remove (sb.Length - 1, 1);
		sb.Append ("$");
		for (int i = 0; i < textbooksJunior.Count; i++) {
			string textbook = textbooksJunior [i].Split ('-') [0];
			for (int j = 6; j <= 9; j++) {
				// Junior grades run 6 to 9 with position 0: rj grade 7 term 1 reads MaxLevel0rj71.
				sb.Append (PlayerPrefs.GetInt ("MaxLevel" + degrees.IndexOf("Junior") + textbook + j + "0") + "-" + PlayerPrefs.GetInt ("MaxLevel" + degrees.IndexOf("Junior") + textbook + j + "1"));
				sb.Append (".");
			}
		}
		sb.Remove (sb.Length - 1, 1);
		sb.Append ("$");
		for (int i = 0; i < textbooksHigh.Count; i++) {
			string textbook = textbooksHigh [i].Split ('-') [0];
			for (int j = 1; j <= 11; j++) {
				// High keys put "0" before the part number: part 1 reads MaxLevel1rj01 and part 10
				// reads MaxLevel1rj010.
				sb.Append (PlayerPrefs.GetInt ("MaxLevel" + degrees.IndexOf("High") + textbook + "0" + j));
				sb.Append (".");
			}
		}
		sb.Remove (sb.Length - 1, 1);
		sb.Append ("$");
		for (int i = 1; i <= 4; i++) {
			// NCE keys are spelled with position 15 directly: MaxLevel15nce01 to MaxLevel15nce04.
			sb.Append (PlayerPrefs.GetInt ("MaxLevel15nce0" + i));
			sb.Append (".");
		}
		sb.Remove (sb.Length - 1, 1);
		return sb.ToString ();
	}

	public static string GetGradeListeningMaxLevelsString()
	{
		// Same layout as GetGradeMaxLevelsString under ListeningMaxLevel, with the degree position
		// plus 100: 110 for primary, 100 for junior, 101 for high and 115 for NCE.
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < textbooksPrimary.Count; i++) {
			string textbook = textbooksPrimary [i].Split ('-') [0];
			for (int j = 1; j <= 6; j++) {
				sb.Append (PlayerPrefs.GetInt ("ListeningMaxLevel" + 110 + textbook + j + "0") + "-" + PlayerPrefs.GetInt ("ListeningMaxLevel" + 110 + textbook + j + "1"));
				sb.Append (".");
			}
		}
		sb.Remove (sb.Length - 1, 1);
		sb.Append ("$");
		for (int i = 0; i < textbooksJunior.Count; i++) {
			string textbook = textbooksJunior [i].Split ('-') [0];
			for (int j = 6; j <= 9; j++) {
				sb.Append (PlayerPrefs.GetInt ("ListeningMaxLevel" + 100 + textbook + j + "0") + "-" + PlayerPrefs.GetInt ("ListeningMaxLevel" + 100 + textbook + j + "1"));
				sb.Append (".");
			}
		}
		sb.Remove (sb.Length - 1, 1);
		sb.Append ("$");
		for (int i = 0; i < textbooksHigh.Count; i++) {
			string textbook = textbooksHigh [i].Split ('-') [0];
			for (int j = 1; j <= 11; j++) {
				sb.Append (PlayerPrefs.GetInt ("ListeningMaxLevel" + 101 + textbook + "0" + j));
				sb.Append (".");
			}
		}
		sb.Remove (sb.Length - 1, 1);
		sb.Append ("$");
		for (int i = 1; i <= 4; i++) {
			sb.Append (PlayerPrefs.GetInt ("ListeningMaxLevel" + 115 + "nce0" + i));
			sb.Append (".");
		}
		sb.Remove (sb.Length - 1, 1);
		return sb.ToString ();
	}

	public static string GetGradeSymbolMaxLevelsString()
	{
		// Same layout under SymbolGameMaxLevel with offset 500: 510, 500, 501 and 515.
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < textbooksPrimary.Count; i++) {
			string textbook = textbooksPrimary [i].Split ('-') [0];
			for (int j = 1; j <= 6; j++) {
				sb.Append (PlayerPrefs.GetInt ("SymbolGameMaxLevel" + 510 + textbook + j + "0") + "-" + PlayerPrefs.GetInt ("SymbolGameMaxLevel" + 510 + textbook + j + "1"));
				sb.Append (".");
			}
		}
		sb.Remove (sb.Length - 1, 1);
		sb.Append ("$");
		for (int i = 0; i < textbooksJunior.Count; i++) {
			string textbook = textbooksJunior [i].Split ('-') [0];
			for (int j = 6; j <= 9; j++) {
				sb.Append (PlayerPrefs.GetInt ("SymbolGameMaxLevel" + 500 + textbook + j + "0") + "-" + PlayerPrefs.GetInt ("SymbolGameMaxLevel" + 500 + textbook + j + "1"));
				sb.Append (".");
			}
		}
		sb.Remove (sb.Length - 1, 1);
		sb.Append ("$");
		for (int i = 0; i < textbooksHigh.Count; i++) {
			string textbook = textbooksHigh [i].Split ('-') [0];
			for (int j = 1; j <= 11; j++) {
				sb.Append (PlayerPrefs.GetInt ("SymbolGameMaxLevel" + 501 + textbook + "0" + j));
				sb.Append (".");
			}
		}
		sb.Remove (sb.Length - 1, 1);
		sb.Append ("$");
		for (int i = 1; i <= 4; i++) {
			sb.Append (PlayerPrefs.GetInt ("SymbolGameMaxLevel" + 515 + "nce0" + i));
			sb.Append (".");
		}
		sb.Remove (sb.Length - 1, 1);
		return sb.ToString ();
	}

	public static string GetGradePhraseMaxLevelsString()
	{
		// Only the four NCE books, read from PhraseMaxLevel215nce01 to PhraseMaxLevel215nce04.
		StringBuilder sb = new StringBuilder ();
		for (int i = 1; i <= 4; i++) {
			sb.Append (PlayerPrefs.GetInt ("PhraseMaxLevel" + 215 + "nce0" + i));
			sb.Append (".");
		}
		sb.Remove (sb.Length - 1, 1);
		return sb.ToString ();
	}

	public static string GetListeningMaxLevelsString()
	{
		// Joins ListeningMaxLevel100 to ListeningMaxLevel115 with '.'.
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < degrees.Count; i++) {
			int index = 100 + i;
			sb.Append (PlayerPrefs.GetInt ("ListeningMaxLevel" + index));
			if (i < degrees.Count - 1) {
				sb.Append (".");
			}
		}
		return sb.ToString ();
	}
	public static string GetSymbolGameMaxLevelsString()
	{
		// Joins SymbolGameMaxLevel500 to SymbolGameMaxLevel515 with '.'.
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < degrees.Count; i++) {
			int index = 500 + i;
			sb.Append (PlayerPrefs.GetInt ("SymbolGameMaxLevel" + index));
			if (i < degrees.Count - 1) {
				sb.Append (".");
			}
		}
		return sb.ToString ();
	}
	public static string GetSymbolAccentMaxLevelsString()
	{
		// Joins SymbolAccentMaxLevel600 to SymbolAccentMaxLevel615 with '.'.
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < degrees.Count; i++) {
			int index = 600 + i;
			sb.Append (PlayerPrefs.GetInt ("SymbolAccentMaxLevel" + index));
			if (i < degrees.Count - 1) {
				sb.Append (".");
			}
		}
		return sb.ToString ();
	}
	public static string GetGrammarMaxLevelsString()
	{
		// Grammar parts 1 to 21, twenty-one values joined by '.'.
		StringBuilder sb = new StringBuilder ();
		for (int i = 1; i < 22; i++) {
			sb.Append (PlayerPrefs.GetInt ("GrammarMaxLevel" + i));
			sb.Append (".");
		}
		sb.Remove (sb.Length - 1, 1);
		return sb.ToString ();
	}
	public static string GetPhraseMaxLevelsString()
	{
		// Joins PhraseMaxLevel200 to PhraseMaxLevel215 with '.'.
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < degrees.Count; i++) {
			int index = 200 + i;
			sb.Append (PlayerPrefs.GetInt ("PhraseMaxLevel" + index));
			if (i < degrees.Count - 1) {
				sb.Append (".");
			}
		}
		return sb.ToString ();
	}
	public static string GetReadingMaxIndexesString()
	{
		// For degree position i, the level count comes from
		// gameManager.dictReadingingModeParams["CountLevel" + (300 + i)], which must exist. Values
		// are read from Reading + modeIndex + level, such as Reading3025 for mode 302 at level 5.
		// Levels are joined with '.' and degrees with '$'; a count of 0 leaves an empty group
		// between two '$'.
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < degrees.Count; i++) {
			int modeIndex = 300 + i;
			int count = gameManager.dictReadingingModeParams ["CountLevel" + modeIndex.ToString()];
			for (int j = 1; j <= count; j++) {
				int maxIndex = PlayerPrefs.GetInt ("Reading" + modeIndex.ToString() + j.ToString ());
				if (j < count) {
					sb.Append (maxIndex + ".");
				} else {
					sb.Append (maxIndex);
				}
			}
			if (i < degrees.Count - 1) {
				sb.Append ("$");
			}
		}
		return sb.ToString ();
	}
	public static string GetListeningExamMaxIndexesString()
	{
		// The local degrees array hides the static degrees list inside this method. Each degree
		// writes one value per paper from ListeningExam + degree + paper index, such as
		// ListeningExamL43, and groups are joined with '$'.
		string[] degrees = degreesListeningExam;
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < degrees.Length; i++) {
			var papers = GetListeningExamPapers (degrees [i]);
			// A null paper list appends '$' and skips the separator step below, so an empty group
			// still takes its place.
			if (papers == null) {
				sb.Append ("$");
				continue;
			}
			for (int j = 0; j < papers.Length; j++) {
				string key = "ListeningExam" + degrees [i] + j.ToString ();
				int maxIndex = PlayerPrefs.GetInt (key);
				if (j < papers.Length - 1) {
					sb.Append (maxIndex + ".");
				} else {
					sb.Append (maxIndex);
				}
			}
			if (i < degrees.Length - 1) {
				sb.Append ("$");
			}
		}
		return sb.ToString ();
	}
	public static string GetListeningExerciseMaxIndexesString()
	{
		// Same layout over degreesListeningExercise with ListeningExercise keys, such as
		// ListeningExerciseMiddle0.
		string[] degrees = degreesListeningExercise;
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < degrees.Length; i++) {
			var papers = GetListeningExercisePapers (degrees [i]);
			if (papers == null) {
				sb.Append ("$");
				continue;
			}
			for (int j = 0; j < papers.Length; j++) {
				string key = "ListeningExercise" + degrees [i] + j.ToString ();
				int maxIndex = PlayerPrefs.GetInt (key);
				if (j < papers.Length - 1) {
					sb.Append (maxIndex + ".");
				} else {
					sb.Append (maxIndex);
				}
			}
			if (i < degrees.Length - 1) {
				sb.Append ("$");
			}
		}
		return sb.ToString ();
	}



	
	/// <summary>
	/// Splits milliseconds into hours, minutes, seconds and tenths and leaves out leading zero
	/// units: 75,123 gives minute 1, second 15 and tenth 1, shown as 1 and 15.1 with their unit
	/// labels. Under one second only "0." plus the tenth is shown; tenths are truncated, not
	/// rounded.
	/// </summary>
	public static string GetTimeString1(double milliseconds)
	{
		string result = string.Empty;
		double hourUnit = 3600000;
		double minuteUnit = 60000;
		double secondUnit = 1000;
		int hour = (int)(milliseconds / hourUnit);
		int minute = (int)((milliseconds % hourUnit) / minuteUnit);
		int second = (int)((milliseconds % minuteUnit) / secondUnit);
		int deciSecond = ((int)(milliseconds % 1000)) / 100;
		if (hour != 0) {
			result = hour.ToString() + " 时 " + minute.ToString () + " 分 " + second.ToString() + "." + deciSecond + " 秒";
		}
		else if(minute != 0){
			result = minute.ToString () + " 分 " + second.ToString() + "." + deciSecond + " 秒";
		}else if(second != 0){
			result = second.ToString() + "." + deciSecond + " 秒";
		}
		else if(second == 0){
			result = "0." + deciSecond + "秒";
		}
		return result;
	}
	public static string GetTimeString(double milliseconds)
	{
		// Fixed-width clock text: hours only when non-zero, then two-digit minutes, two-digit
		// seconds and the three-digit millisecond remainder, all joined by ':'. Example: 75,123
		// gives "01:15:123" and 3,723,456 gives "1:02:03:456".
		double hourUnit = 3600000;
		double minuteUnit = 60000;
		double secondUnit = 1000;
		int hour = (int)(milliseconds / hourUnit);
		int minute = (int)((milliseconds % hourUnit) / minuteUnit);
		int second = (int)((milliseconds % minuteUnit) / secondUnit);
		double microSecond = (int)(milliseconds % secondUnit);
		string result = string.Format("{0}{1}{2}{3}",hour == 0 ? string.Empty : hour.ToString() + ":",minute.ToString("00") + ":",
			second.ToString("00") + ":",microSecond.ToString("000"));
		return result;
	}
	public static DateTime ParseDateTime(string name)
	{
		// A missing or empty key gives DateTime.MinValue; other text goes through DateTime.Parse
		// with the current culture and throws if it cannot be read.
		string dateTimeString = PlayerPrefs.GetString (name);
		if (dateTimeString == string.Empty) {
			return DateTime.MinValue;
		}
		return DateTime.Parse (dateTimeString);
	}
	public static string GetUserNameFromEmail(string userid)
	{
		// Text before the first '@', or the whole id when there is none.
		string userName = userid.Contains ("@") ? userid.Split ('@') [0] : userid;
		return userName;
	}
	public static void ShowMessage(GameObject messageText,string message,float rate,float duration)
	{
		// Shows the text at full alpha, holds it by tweening to 0.9 over duration, fades to 0 over
		// half a second, and then clears the text, restores alpha 1 and deactivates the object so
		// the next call starts visible.
		messageText.SetActive (true);
		Text text = messageText.GetComponent <Text> ();
		text.text = message;
		SetFontSize (messageText, rate);
		ResetTextAlpha (text, 1f);
		text.DOFade (0.9f, duration).OnComplete (() => {//needed to be 0.9,else lots of delay
			text.DOFade(0,0.5f).OnComplete(()=>{
				text.text = string.Empty;
				ResetTextAlpha (text, 1f);
				messageText.SetActive(false);
			});
		});
	}
	public static void ShowMessage(GameObject messageText,string message,Color color,int fontSize,float duration)
	{
		// Here the colour is assigned after ResetTextAlpha, so the passed colour's own alpha is
		// where the message starts; the hold tween then moves toward 0.99 before the same fade and
		// reset.
		messageText.SetActive (true);
		Text text = messageText.GetComponent <Text> ();
		text.text = message;
		SetFontSizeByPixel (messageText, fontSize);
		ResetTextAlpha (text, 1f);
		messageText.GetComponent<Text> ().color = color;
		text.DOFade (0.99f, duration).OnComplete (() => {
			text.DOFade(0,0.5f).OnComplete(()=>{
				text.text = string.Empty;
				ResetTextAlpha (text, 1f);
				messageText.SetActive(false);
			});
		});
	}
	public static string GetBestTimeString()
	{
		// Takes the smallest non-zero BestTime across degree positions, where 0 means no record:
		// with 0, 52000 and 48000 the answer is 48000. If every value is 0 the result is
		// GetTimeString(0), "00:00:000".
		float minBestTime = PlayerPrefs.GetFloat("BestTime0");;
		for (int i = 1; i < Common.degrees.Count; i++) {
			float tempTime = PlayerPrefs.GetFloat ("BestTime" + i);
			if (tempTime == 0) {
				continue;
			}
			if (minBestTime == 0 || tempTime < minBestTime) {
				minBestTime = tempTime;
			}
		}
		string timeString = Common.GetTimeString (minBestTime);
		return timeString;
	}
	public static void PlayLoadingTipAnimation(GameObject image)
	{
		// Sizes the image to a square one 4.5th of the screen width and spins it a full turn per
		// second with linear easing, looping without end; LocalAxisAdd adds each turn to the
		// current rotation.
		image.SetActive (true);
		SetControlSize (image, Screen.width / 4.5f);
		image.GetComponent<RectTransform> ().DORotate (new Vector3(0,0,-360),1, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops (-1);
	}
	public static void StopLoadingTipAnimation(GameObject image)
	{
		// Hides the image and kills every tween on its RectTransform, which ends the endless spin
		// started above.
		image.SetActive (false);
		image.GetComponent<RectTransform> ().DOKill ();
	}
	public static void SetControlSize(GameObject gameObject,float size)
	{
		// Sets width and height to the same size relative to the current anchors.
		RectTransform rt = gameObject.GetComponent<RectTransform> ();
		rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, size);
		rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, size);
	}
	public static bool ValidateUserInfo(string email,string password,GameObject messageText)
	{
		// Checks in order and stops at the first failure, writing its message to messageText: the
		// id must pass IsEmailUser or IsPhoneUser, the password must be 6 to 20 characters long,
		// and neither may contain '=', a space, '{', '}' or the lowercase words delete or drop.
		if (!Common.IsEmailUser (email) && !Common.IsPhoneUser (email)) {
			string message = "您输入的手机号或者邮箱有误,请重新核对后再输入!";
			messageText.GetComponent<Text> ().text = message;
			return false;
		}
		if (password.Length < 6) {
			string message = "密码至少需要6位数字或字母，请重新输入!";
			messageText.GetComponent<Text> ().text = message;
			return false;
		}
		if (password.Length > 20) {
			string message = "密码最多20位数字或字母，请重新输入!";
			messageText.GetComponent<Text> ().text = message;
			return false;
		}
		if (email.Contains ("=") || email.Contains (" ") || email.Contains ("delete") || email.Contains ("drop")||email.Contains("{")||email.Contains("}")) {
			string message = "您输入的用户名有误,请重新核对后再输入!";
			messageText.GetComponent<Text> ().text = message;
			return false;
		}
		if (password.Contains ("=") || password.Contains (" ") || password.Contains ("delete") || password.Contains ("drop")||password.Contains("{")||password.Contains("}")) {
			string message = "您输入的密码有误,请重新核对后再输入!";
			messageText.GetComponent<Text> ().text = message;
			return false;
		}
		return true;
	}
	private static int GetTextbookIndex(List<string> textbooks,string textbook)
	{
		// Exact match on the code before '-', unlike the StartsWith search of
		// GetPrimaryTextbookIndex: "rj" in textbooksPrimary gives 0 and "r" gives -1.
		for (int i = 0; i < textbooks.Count; i++) {
			if (textbooks [i].Split ('-') [0] == textbook) {
				return i;
			}
		}
		return -1;
	}
	public static bool IsListsEqual(List<string> list1,List<string> list2)
	{
		// Compares as multisets after sorting both lists in place, so the callers' lists come back
		// reordered: "b", "a" equals "a", "b", while "a", "a" does not equal "a", "b".
		if (list1.Count != list2.Count) {
			return false;
		}
		list1.Sort ();
		list2.Sort ();
		for (int i = 0; i < list1.Count; i++) {
			if (list1 [i] != list2 [i]) {
				return false;
			}
		}
		return true;
	}
	public static bool IsOldUser()
	{
		// True once any word degree, any listening degree or the oral mode has a max level at
		// least three above LevelLockedFrom; with that key unset the bar is 3.
		int levelLockedFrom = PlayerPrefs.GetInt ("LevelLockedFrom") + 3;
		int maxLevel;
		for (int i = 0; i < degrees.Count; i++) {
			maxLevel = PlayerPrefs.GetInt ("MaxLevel" + i);
			if (maxLevel >= levelLockedFrom) {
				return true;
			}
		}
		for (int i = 0; i < degrees.Count; i++) {
			maxLevel = PlayerPrefs.GetInt ("ListeningMaxLevel" + (i + 100));
			if (maxLevel >= levelLockedFrom) {
				return true;
			}
		}
		maxLevel = PlayerPrefs.GetInt ("OralMaxLevel");
		if (maxLevel >= levelLockedFrom) {
			return true;
		}
		return false;
	}
	public static GameObject GetFontText(string font)
	{
		// An empty name maps to the first font, while a name not in fonts gives IndexOf -1 and so
		// null.
		int index = fonts.IndexOf (font);
		if (font == string.Empty) {
			index = 0;
		}
		switch (index) {
		case 0:
			return gameManager.fontText0;
		case 1:
			return gameManager.fontText1;
		case 2:
			return gameManager.fontText2;
		case 3:
			return gameManager.fontText3;
		case 4:
			return gameManager.fontText4;
		case 5:
			return gameManager.fontText5;
		case 6:
			return gameManager.fontText6;
		}
		return null;
	}
	public static string GetEnglishColor()
	{
		// Returns RRGGBBAA without '#': NightMode 1 gives one grey and any other value another;
		// the starting value is always replaced.
		string englishColor = "888888dd";
		int night = PlayerPrefs.GetInt ("NightMode");
		if (night == 1) {
			englishColor = "999999dd";
		} else {
			englishColor = "292929dd";
		}
		return englishColor;
	}
	public static string GetTranslationFontColor()
	{
		// Same night-mode switch for the translation colour.
		string translationColor = "888888ff";
		int night = PlayerPrefs.GetInt ("NightMode");
		if (night == 1) {
			translationColor = "818181ff";
		} else {
			translationColor = "888888ff";
		}
		return translationColor;
	}
	public static string GetFormattedIndexFontColor()
	{
		// Same night-mode switch for the index colour.
		string formattedIndexColor = "9a9a9acc";
		int night = PlayerPrefs.GetInt ("NightMode");
		if (night == 1) {
			formattedIndexColor = "666666cc";
		} else {
			formattedIndexColor = "9a9a9acc";
		}
		return formattedIndexColor;
	}
	public static int GetEnglishFontSize(string font,string fontSize)
	{
		// Looks up a size by size label (row) and font (column): Consolas with the second size
		// label gives 46. An unknown font or size label gives 0.
		int result = 0;
		int index = fonts.IndexOf (font);
		int index1 = fontSizes.IndexOf(fontSize);
		if (index1 == 0) {
			switch (index) {
			case 0:
				result = 50;
				break;
			case 1:
				result = 40;
				break;
			case 2:
				result = 42;
				break;
			case 3:
				result = 40;
				break;
			case 4:
				result = 45;
				break;
			case 5:
				result = 42;
				break;
			case 6:
				result = 42;
				break;
			}
		}
		if (index1 == 1) {
			switch (index) {
			case 0:
				result = 55;
				break;
			case 1:
				result = 45;
				break;
			case 2:
				result = 49;
				break;
			case 3:
				result = 46;
				break;
			case 4:
				result = 50;
				break;
			case 5:
				result = 49;
				break;
			case 6:
				result = 49;
				break;
			}
		}
		if (index1 == 2) {
			switch (index) {
			case 0:
				result = 60;
				break;
			case 1:
				result = 49;
				break;
			case 2:
				result = 55;
				break;
			case 3:
				result = 53;
				break;
			case 4:
				result = 55;
				break;
			case 5:
				result = 55;
				break;
			case 6:
				result = 55;
				break;
			}
		}
		return result;
	}
	public static void ShowImage(GameObject image)
	{
		// Activates and fades the image to full alpha over 0.1 s.
		image.SetActive (true);
		image.GetComponent<Image> ().DOFade (1, 0.1f);
	}
	public static void HideImage(GameObject image)
	{
		// Also activates the image, fades alpha to 0 over 0.1 s and leaves it active.
		image.SetActive (true);
		image.GetComponent<Image> ().DOFade (0, 0.1f);
	}
	public static string GetNewWordsString(List<string> list)
	{
		// Sorts the caller's list in place before joining with '|', so the same set of words
		// always gives the same string; List.Sort uses the culture-aware default comparer.
		list.Sort ();
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < list.Count; i++) {
			sb.Append (list [i]);
			if (i < list.Count - 1) {
				sb.Append ('|');
			}
		}
		return sb.ToString ();
	}
	public static string GetNewSentencesString(List<int> list)
	{
		// Numeric sort, so 10 comes after 9, then the values are joined with '|'.
		list.Sort ();
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < list.Count; i++) {
			sb.Append (list [i]);
			if (i < list.Count - 1) {
				sb.Append ('|');
			}
		}
		return sb.ToString ();
	}
	public static int GetTranslationFontSize(string fontSize)
	{
		// 42, 46 or 50 for the three size labels, and 0 for anything else.
		int index = fontSizes.IndexOf (fontSize);
		int size = 0;
		if (index == 0) {
			size = 42;
		}
		if (index == 1) {
			size = 46;
		}
		if (index == 2) {
			size = 50;
		}
		return size;
	}
	public static Dictionary<int,int> GetSortedDict(Dictionary<int,int> dict)
	{
		// Copies the entries into a new dictionary in ascending key order; the input dictionary is
		// left untouched.
		List<int> list = new List<int> ();
		foreach (KeyValuePair<int,int> pair in dict) {
			list.Add (pair.Key);
		}
		list.Sort ();
		Dictionary<int,int> results = new Dictionary<int, int> ();
		for (int i = 0; i < list.Count; i++) {
			int key = list [i];
			results.Add (key, dict [key]);
		}
		return results;
	}	
	public static bool IsWordInWords(string word,List<string[]> words)
	{
		// Linear scan on column 0 of each row.
		for (int i = 0; i < words.Count; i++) {
			if (words [i] [0] == word) {
				return true;
			}
		}
		return false;
	}
	public static string GetWordUpperFirstLetter(string word)
	{
		// "apple" becomes "Apple"; an empty word throws because Substring(0, 1) needs one
		// character.
		string firstLetterUpper = word.Substring (0, 1);
		return word.Remove (0, 1).Insert (0, firstLetterUpper.ToUpper());
	}
	public static List<string> GetManagedCities()
	{
		// All seven entries also appear, spelled the same, in GetProvinceList.
		List<string> cities = new List<string> ();
		cities.Add("北京市");
		cities.Add("天津市");
		cities.Add("上海市");
		cities.Add("重庆市");
		cities.Add("香港特别行政区");
		cities.Add("澳门特别行政区");
		cities.Add("台湾省");
		return cities;
	}

	public static List<string> GetProvinceList()
	{
		// Row order matches GetCityList, so a province's position selects its row there.
		List<string> provinceList = new List<string> ();
		provinceList.Add("北京市");
		provinceList.Add("天津市");
		provinceList.Add("上海市");
		provinceList.Add("重庆市");
		provinceList.Add("河北省");
		provinceList.Add("山西省");
		provinceList.Add("内蒙古");
		provinceList.Add("辽宁省");
		provinceList.Add("吉林省");
		provinceList.Add("黑龙江省");
		provinceList.Add("江苏省");
		provinceList.Add("浙江省");
		provinceList.Add("安徽省");
		provinceList.Add("福建省");
		provinceList.Add("江西省");
		provinceList.Add("山东省");
		provinceList.Add("河南省");
		provinceList.Add("湖北省");
		provinceList.Add("湖南省");
		provinceList.Add("广东省");
		provinceList.Add("广西自治区");
		provinceList.Add("海南省");
		provinceList.Add("四川省");
		provinceList.Add("贵州省");
		provinceList.Add("云南省");
		provinceList.Add("西藏自治区");
		provinceList.Add("陕西省");
		provinceList.Add("甘肃省");
		provinceList.Add("青海省");
		provinceList.Add("宁夏回族自治区");
		provinceList.Add("新疆维吾尔自治区");
		provinceList.Add("香港特别行政区");
		provinceList.Add("澳门特别行政区");
		provinceList.Add("台湾省");
		return provinceList;
	}
	public static List<string[]> GetCityList()
	{
		// Each row lists the cities or districts of the province at the same position in
		// GetProvinceList. The list has 31 rows, so only positions 0 to 30 have one.
		List<string[]> cityAll=new List<string[]>();
		cityAll.Add(new string[] {"北京", "东城区", "西城区", "崇文区", "宣武区", "朝阳区", "丰台区", "石景山区", " 海淀区（中关村）", "门头沟区", "房山区", "通州区", "顺义区", "昌平区", "大兴区", "怀柔区", "平谷区", "密云县", "延庆县", " 其他"});
		cityAll.Add(new string[] {"和平区", "河东区", "河西区", "南开区", "红桥区", "塘沽区", "汉沽区", "大港区", "西青区", "津南区", "武清区", "蓟县", "宁河县", "静海县", "其他"});
		cityAll.Add(new string[] {"黄浦区", "卢湾区", "徐汇区", "长宁区", "静安区", "普陀区", "闸北区", "虹口区", "杨浦区", "闵行区", "宝山区", "嘉定区", "浦东新区", "金山区", "松江区", "青浦区", "南汇区", "奉贤区", "崇明县", "其他"});
		cityAll.Add(new string[] {"渝中区", "大渡口区", "江北区", "沙坪坝区", "九龙坡区", "南岸区", "北碚区", "万盛区", "双桥区", "渝北区", "巴南区", "万州区", "涪陵区", "黔江区", "长寿区", "合川市", "永川市", "江津市", "南川市", "綦江县", "潼南县", "铜梁县", "大足县", "璧山县", "垫江县", "武隆县", "丰都县", "城口县", "开县", "巫溪县", "巫山县", "奉节县", "云阳县", "忠县", "石柱土家族自治县", "彭水苗族土家族自治县", "酉阳土家族苗族自治县", "秀山土家族苗族自治县", "其他"});
		cityAll.Add(new string[] {"石家庄市", "张家口市", "承德市", "秦皇岛市", "唐山市", "廊坊市", "衡水市", "沧州市", "邢台市", "邯郸市", "保定市","其他"});
		cityAll.Add(new string[] {"太原市", "朔州市", "大同市", "长治市", "晋城市", "忻州市", "晋中市", "临汾市", "吕梁市", "运城市","其他"});
		cityAll.Add(new string[] {"呼和浩特市", "包头市", "赤峰市", "呼伦贝尔市", "鄂尔多斯市", "乌兰察布市", "巴彦淖尔市", "兴安盟", "阿拉善盟", "锡林郭勒盟","其他"});
		cityAll.Add(new string[] {"沈阳市", "朝阳市", "阜新市", "铁岭市", "抚顺市", "丹东市", "本溪市", "辽阳市", "鞍山市", "大连市", "营口市", "盘锦市", "锦州市", "葫芦岛市","其他" });
		cityAll.Add(new string[] {"长春市", "白城市", "吉林市", "四平市", "辽源市", "通化市", "白山市", "延边朝鲜族自治州","其他"});
		cityAll.Add(new string[] {"哈尔滨市", "七台河市", "黑河市", "大庆市", "齐齐哈尔市", "伊春市", "佳木斯市", "双鸭山市", "鸡西市", "大兴安岭", "牡丹江", "鹤岗市", "绥化市 ","其他"});
		cityAll.Add(new string[] {"南京市", "徐州市", "连云港市", "宿迁市", "淮安市", "盐城市", "扬州市", "泰州市", "南通市", "镇江市", "常州市", "无锡市", "苏州市","其他"});
		cityAll.Add(new string[] {"杭州市", "湖州市", "嘉兴市", "舟山市", "宁波市", "绍兴市", "衢州市", "金华市", "台州市", "温州市", "丽水市","其他"});
		cityAll.Add(new string[] {"合肥市", "宿州市", "淮北市", "亳州市", "阜阳市", "蚌埠市", "淮南市", "滁州市", "马鞍山市", "芜湖市", "铜陵市", "安庆市", "黄山市", "六安市", "巢湖市", "池州市", "宣城市","其他"});
		cityAll.Add(new string[] {"福州市", "南平市", "莆田市", "三明市", "泉州市", "厦门市", "漳州市", "龙岩市", "宁德市","其他"});
		cityAll.Add(new string[] {"南昌市", "九江市", "景德镇市", "鹰潭市", "新余市", "萍乡市", "赣州市", "上饶市", "抚州市", "宜春市", "吉安市","其他"});
		cityAll.Add(new string[] {"济南市", "聊城市", "德州市", "东营市", "淄博市", "潍坊市", "烟台市", "威海市", "青岛市", "日照市", "临沂市", "枣庄市", "济宁市", "泰安市", "莱芜市", "滨州市", "菏泽市","其他"});
		cityAll.Add(new string[] {"郑州市", "三门峡市", "洛阳市", "焦作市", "新乡市", "鹤壁市", "安阳市", "濮阳市", "开封市", "商丘市", "许昌市", "漯河市", "平顶山市", "南阳市", "信阳市", "周口市", "驻马店市","其他"});
		cityAll.Add(new string[] {"武汉市", "十堰市", "襄樊市", "荆门市", "孝感市", "黄冈市", "鄂州市", "黄石市", "咸宁市", "荆州市", "宜昌市", "随州市", "恩施土家族苗族自治州", "仙桃市", "天门市", "潜江市", "神农架林区","其他"});
		cityAll.Add(new string[] {"长沙市", "张家界市", "常德市", "益阳市", "岳阳市", "株洲市", "湘潭市", "衡阳市", "郴州市", "永州市", "邵阳市", "怀化市", "娄底市", "湘西土家族苗族自治州","其他"});
		cityAll.Add(new string[] {"广州市", "清远市市", "韶关市", "河源市", "梅州市", "潮州市", "汕头市", "揭阳市", "汕尾市", " 惠州市", "东莞市", "深圳市", "珠海市", "中山市", "江门市", "佛山市", "肇庆市", "云浮市", "阳江市", "茂名市", "湛江市", " 其他"});
		cityAll.Add(new string[] {"南宁市", "桂林市", "柳州市", "梧州市", "贵港市", "玉林市", "钦州市", "北海市", "防城港市", "崇左市", "百色市", "河池市", "来宾市", "贺州市","其他"});
		cityAll.Add(new string[] {"海口市", "三亚市","文昌","东方","通什","琼山","琼海","万宁","儋州","其他"});
		cityAll.Add(new string[] {"成都市", "广元市", "绵阳市", "德阳市", "南充市", "广安市", "遂宁市", "内江市", "乐山市", "自贡市", "泸州市", "宜宾市", "攀枝花市", "巴中市", "资阳市", "眉山市", "雅安", "阿坝藏族羌族自治州", "甘孜藏族自治州", "凉山彝族自治州县","其他"});
		cityAll.Add(new string[] {"贵阳市", "六盘水市", "遵义市", "安顺市", "毕节地区", "铜仁地区", "黔东南苗族侗族自治州", "黔南布依族苗族自治州", "黔西南布依族苗族自治州","其他"});
		cityAll.Add(new string[] {"昆明市", "曲靖市", "玉溪市", "保山市", "昭通市", "丽江市", "普洱市", "临沧市", "宁德市", "德宏傣族景颇族自治州", "怒江僳僳族自治州", "楚雄彝族自治州", "红河哈尼族彝族自治州", "文山壮族苗族自治州", "大理白族自治州", "迪庆藏族自治州", "西双版纳傣族自治州","其他"});
		cityAll.Add(new string[] {"拉萨市", "那曲地区", "昌都地区", "林芝地区", "山南地区", "日喀则地区", "阿里地区","其他"});
		cityAll.Add(new string[] {"西安市", "延安市", "铜川市", "渭南市", "咸阳市", "宝鸡市", "汉中市", "安康市", "商洛市","其他"});
		cityAll.Add(new string[] {"兰州市 ", "嘉峪关市", "金昌市", "白银市", "天水市", "武威市", "酒泉市", "张掖市", "庆阳市", "平凉市", "定西市", "陇南市", "临夏回族自治州", "甘南藏族自治州","其他"});
		cityAll.Add(new string[] {"西宁市", "海东地区", "海北藏族自治州", "黄南藏族自治州", "玉树藏族自治州", "海南藏族自治州", "果洛藏族自治州", "海西蒙古族藏族自治州","其他"});
		cityAll.Add(new string[] {"银川市", "石嘴山市", "吴忠市", "固原市", "中卫市","其他"});
		cityAll.Add(new string[] {"乌鲁木齐市", "克拉玛依市", "喀什地区", "阿克苏地区", "和田地区", "吐鲁番地区", "哈密地区", "塔城地区", "阿勒泰地区", "克孜勒苏柯尔克孜自治州", "博尔塔拉蒙古自治州", "昌吉回族自治州 伊犁哈萨克自治州", "巴音郭楞蒙古自治州", "河子市", "阿拉尔市", "五家渠市", "图木舒克市","其他"});
		return cityAll;
	}
}
