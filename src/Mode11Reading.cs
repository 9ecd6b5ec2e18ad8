/*
 * Reading game for mode index 311 with a Gold medal. Each word, reading, question and answer
 * container, and InitWordContainers, returns or calls Mode0Reading, so all loading is inherited.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;

public class Mode11Reading : Mode0Reading {
	
	public Mode11Reading()
	{
		
	}
	
	public override int modeIndex {
		// 311 % 100 is 11, matching the other Mode11 classes.
		get {return 311;}
	}
	
	public override string medalType {
		get {return "Gold";}
	}
	
	public override List<string[]> words
	{
		get {return base.words;}
	}
	
	public override List<string> wordNames
	{
		get {return base.wordNames;}
	}
	
	public override List<string> degreeWordNames
	{
		get {return base.degreeWordNames;}
	}
	
	public override List<string> readings 
	{
		get {return base.readings;}
	}
	
	public override List<string> questionsCurrentLevel 
	{
		get {return base.questionsCurrentLevel;}
	}
	
	public override List<string> answersCurrentLevel 
	{
		get {return base.answersCurrentLevel;}
	}
	
	public override List<string> readingWordsCurrentLevel 
	{
		get {return base.readingWordsCurrentLevel;}
	}
	
	public override List<string> allReadingWordsCurrentLevel 
	{
		get {return base.allReadingWordsCurrentLevel;}
	}
	
	public override List<string> answerOptionsCurrentIndex 
	{
		get {return base.answerOptionsCurrentIndex;}
	}
	
	public override Dictionary<string, bool> dictAnswersCurrentIndex 
	{
		get {return base.dictAnswersCurrentIndex;}
	}
	
	public override void InitWordContainers() 
	{
		// Readings, questions and answers are all loaded by Mode0Reading with index 311.
		base.InitWordContainers();
	}
}
