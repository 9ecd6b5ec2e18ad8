/*
 * An abstract base for the game's play modes. It gives every property and method a virtual
 * default, so callers can use any member through a Mode reference while each subclass overrides
 * only what it needs. The properties hold per-mode state: textbook choice, current level and word,
 * per-level word, reading and question lists, symbol dictionaries, new-word collections and UI
 * object lists. Nothing here creates that state: collections and strings start null, ints at zero
 * and bools false until something assigns them. Stub methods do nothing, or return null, 0, -1 or
 * false.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// As an abstract MonoBehaviour it is usable only through a concrete subclass component, and each
/// instance keeps its own copy of every auto-property.
/// </summary>
public abstract class Mode : MonoBehaviour
{
	#region constant
	#region medal
	/// <summary>
	/// Getter-only, so it cannot be assigned from outside, and it returns null unless a subclass
	/// overrides it.
	/// </summary>
	public virtual string medalType{ 
		get{ 
			return null;
		}
	}
	#endregion

	#region game play
	/// <summary>
	/// A subclass that does not override this reports -1.
	/// </summary>
	public virtual int modeIndex{ 
		get{ 
			return -1;
		}
	}

	public virtual bool hasGrade{		
		get{ 
			return false;
		}
	}
	#endregion

	#endregion

	#region property
	#region textbook

	/// <summary>
	/// An override that redeclares one of these auto-properties with its own get and set stores a
	/// separate value, and the base storage then goes unused unless the override calls base.
	/// </summary>
	public virtual int grade{
		get;
		set;
	}

	public virtual int term{
		get;
		set;
	}

	public virtual string textbook{
		get;
		set;
	}
	#endregion

	#region game play
	public virtual string symbol{
		get;
		set;
	}

	public virtual int newScoreUnit{
		get;
		set;
	}

	public virtual int currentLevel{
		get;
		set;
	}

	public virtual bool isSplitValid{
		get;
		set;
	}

	public virtual int countFrequentLevel{
		get;
		set;
	}

	public virtual int countLevel{
		get;
		set;
	}

	public virtual int countFrequentWord{
		get;
		set;
	}

	public virtual int countWord{
		get;
		set;
	}

	/// <summary>
	/// Starts null on every Mode instance until it is assigned.
	/// </summary>
	public virtual GameManager gameManager{
		get;
		set;
	}

	public virtual string currentWord{
		get;
		set;
	}

	public virtual string currentPhonogram{
		get;
		set;
	}

	public virtual List<string> phonograms{
		get;
		set;
	}

	public virtual string lastPhrase{
		get;
		set;
	}

	public virtual string currentReading{
		get;
		set;
	}

	public virtual int currentReadingIndex{
		get;
		set;
	}

	public virtual string currentReadingEnglish{
		get;
		set;
	}

	public virtual string currentReadingTranslation{
		get;
		set;
	}

	public virtual string currentReadingQuestions{
		get;
		set;
	}

	public virtual string currentQuestion{
		get;
		set;
	}

	public virtual int currentQuestionIndex{
		get;
		set;
	}

	public virtual List<string[]> words{
		get;
		set;
	}

	public virtual List<string> readings{
		get;
		set;
	}

	public virtual List<string> wordNames{
		get;
		set;
	}

	public virtual List<string> degreeWordNames{
		get;
		set;
	}

	public virtual List<string> wordNamesCurrentLevel{
		get;
		set;
	}

	public virtual List<string> allWordNamesCurrentLevel{
		get;
		set;
	}

	public virtual List<string> wordNamesCurrentLevelPlusX{
		get;
		set;
	}

	public virtual Dictionary<string, bool> dictWordNamesCurrentLevel{
		get;
		set;
	}

	public virtual List<string> readingWordsCurrentLevel{
		get;
		set;
	}

	public virtual List<string> allReadingWordsCurrentLevel{
		get;
		set;
	}

	public virtual List<string> questionsCurrentLevel{
		get;
		set;
	}

	public virtual List<string> answersCurrentLevel{
		get;
		set;
	}

	public virtual List<string> answerOptionsCurrentIndex{
		get;
		set;
	}

	public virtual Dictionary<string, bool> dictAnswersCurrentIndex{
		get;
		set;
	}

	/// <summary>
	/// Nested list: the outer list and each inner list must both be created before positions can be
	/// filled.
	/// </summary>
	public virtual List<List<Vector2>> positions{
		get;
		set;
	}

	public virtual List<Vector2> positionsOptionButton{
		get;
		set;
	}

	public virtual Dictionary<string, string> dictSymbols{
		get;
		set;
	}

	public virtual Dictionary<string, string> dictSymbolsCurrentLevel{
		get;
		set;
	}

	public virtual List<string> allSymbolsCurrentLevel{
		get;
		set;
	}

	public virtual int idleWordCount{
		get;
		set;
	}

	public virtual int tipCount{
		get;
		set;
	}

	public virtual string correctSelectedWord{
		get;
		set;
	}

	public virtual bool isNewWord{
		get;
		set;
	}

	public virtual bool isNewWordLastWord{
		get;
		set;
	}

	public virtual bool isNoted{
		get;
		set;
	}

	public virtual bool isNotedLastWord{
		get;
		set;
	}

	public virtual int lastLevel{
		get;
		set;
	}

	/// <summary>
	/// The mode's own display string, separate from the gameManager.display that Medal and Message
	/// assign.
	/// </summary>
	public virtual string display{
		get;
		set;
	}
	#endregion

	#region new word

	public virtual List<string> newWords{
		get;
		set;
	}

	public virtual List<string> newWordsRemain{
		get;
		set;
	}

	public virtual Dictionary<string, int> dictNewWords{
		get;
		set;
	}

	public virtual Dictionary<string, bool> dictNewWordsRemain{
		get;
		set;
	}

	#endregion

	#region ui

	/// <summary>
	/// The only non-virtual property here, so every subclass uses this base implementation.
	/// </summary>
	public GameObject animationLevelButton{
		get;
		set;
	}

	public virtual List<GameObject> partWordImages{
		get;
		set;
	}

	public virtual List<GameObject> partWordButtons{
		get;
		set;
	}

	public virtual List<GameObject> optionButtons{
		get;
		set;
	}

	#endregion

	#endregion

	#region public method
	// Local
	#region UI

	public virtual void InvokeBlinkPartWordImage(float delay){
	}

	public virtual void ShakeOnWordIncorrect(){
	}
	#endregion
	#region word
	/// <summary>
	/// Overloads are independent virtual methods: overriding GetTranslation(string) leaves
	/// GetTranslation(string, bool) returning null, and the same holds for the GetPhonogram and
	/// GetFormattedQuestionText pairs.
	/// </summary>
	public virtual string GetTranslation(string word){
		
		return null;
	}

	public virtual string GetTranslation(string word, bool mark){
		
		return null;
	}

	public virtual string GetSentence(string word){
		
		return null;
	}

	public virtual string GetFormattedSentence(string sentence, string word){
		return null;
	}

	public virtual string GetSentenceTranslation(string word){
		
		return null;
	}

	public virtual string GetSentenceText(string word){
		
		return null;
	}

	public virtual string GetPhonogramAndTranslation(string word){
		return null;
	}

	public virtual string GetPhonogram(string word){
		return null;
	}

	public virtual string GetPhonogram(string word, int en){
		return null;
	}

	public virtual string[] GetWordDetail(string word){
		return null;
	}

	public virtual int IsFrequentWord(string word){
		return 0;
	}
	#endregion

	#region level

	public virtual int GetSavedPassedMaxLevel(){
		return 0;
	}

	public virtual int GetSavedLastLevel(){
		return 0;
	}

	public virtual string GetKey(){
		return null;
	}
	#endregion

	#region new word
	/// <summary>
	/// IsNewWordsUpdated, IsSavedLevelAtTheEnd, FirstAccessLevel and IsCurrentIndexComplete all
	/// return false unless overridden, so any branch that waits on true never runs for such a mode.
	/// </summary>
	public virtual bool IsNewWordsUpdated(){
		return false;
	}

	public virtual void PlayWordAudio(){
	}

	public virtual void SaveLastLevel(){
	}

	public virtual void SetNewWords(){
	}

	public virtual void SaveNewWords(){
	}

	public virtual void SyncNewWords(){
	}
	#endregion

	#region other

	public virtual bool IsSavedLevelAtTheEnd(){
		return false;
	}
	#endregion
	//===========================================================================

	public virtual void InitWordContainers(){
	}

	public virtual void InitWordContainersCurrentLevel(){
	}

	public virtual void InitParams(){
	}

	public virtual void PlayPanelInAnimation(){
	}

	public virtual void InitLayout(){
	}

	// Game Manager
	public virtual void EnterGame(int level){
	}

	public virtual void EnterLastLevel(){
	}

	/// <summary>
	/// Empty by default, so on a mode that does not override it this does nothing; Message calls it
	/// to resume play after VIP registration.
	/// </summary>
	public virtual void EnterNextLevel(){
	}

	public virtual void PlayMedalAnimation(){
	}

	public virtual void ShowLevelsCompleteMessage(){
	}

	public virtual bool FirstAccessLevel(){
		return false;
	}

	// Taken just before currentLevel advances, so that PlayMedalAnimation sees whether the level
	// passed was the furthest one reached, not a replay of the one before it.
	public bool isFirstPass;

	public virtual void PlayOptionWordAudio(float duration){
	}

	/// <summary>
	/// Like modeIndex, returns -1 when not overridden, unlike the 0 returned by the level getters
	/// above.
	/// </summary>
	public virtual int GetRemainCount(){
		return -1;
	}

	public virtual void OnPlayAudioClick(){
	}

	public virtual void OnDiskRotationCompete(){
	}

	public virtual void ClearContainers(){
	}

	public virtual void ClearOnReturn(){
	}

	//===========================================================================
	public virtual void RandomGroupNewWords(){
	}

	public virtual void ClearNewWordsContainer(){
	}

	//===========================================================================
	public virtual string GetMarkNewWordsEnglish(){
		return null;
	}
	//===========================================================================

	public virtual string GetQuestionsText(){
		return null;
	}

	public virtual string GetTranslationsText(){
		return null;
	}

	public virtual string GetFormattedQuestionText(){
		return null;
	}

	public virtual string GetFormattedQuestionText(string question){
		return null;
	}

	public virtual void EnterReadingIndex(){
	}

	public virtual bool IsCurrentIndexComplete(){
		return false;
	}

	public virtual void SetNewWordsRemain(){
	}
	#endregion


}
