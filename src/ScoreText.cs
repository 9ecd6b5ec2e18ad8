/*
 * Counts a displayed score up from lastScore to score. PlayScoreAnimation starts a two-second
 * DOTween tween on a private counter, and Update copies that counter into the Text each frame
 * until it equals score.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class ScoreText : MonoBehaviour {
    public GameManager gameManager {get;set;}

    public int lastScore {get;set;}

    public int score {get;set;}

    private int scoreUpdating;

    public bool isInAnimation = false;

	// Use this for initialization
	void Start () {
       
    }
	
	// Update is called once per frame
	void Update () {
        if (!isInAnimation)
            return;
        // The text is written before the equality check, so the final value is shown on the frame
        // in which the counter reaches score.
        gameObject.GetComponent<Text>().text = scoreUpdating.ToString();
        if (scoreUpdating == score)
        {
            isInAnimation = false;
        }
	}

    public void PlayScoreAnimation()
    {
        isInAnimation = true;

        scoreUpdating = lastScore;
        // With lastScore 120 and score 150, the counter eases through the values in between over 2
        // seconds.
        Tweener t = DOTween.To(() => scoreUpdating, x => scoreUpdating = x, score, 2);
        t.SetEase(Ease.InOutSine);
    }

}
