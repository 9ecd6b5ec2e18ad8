/*
 * Drives a typewriter-style caption on a Text. PlayTextAnimation reveals a string over two seconds
 * and, if a game mode is active while display is Game, then starts that mode's word-image
 * blinking. FadeOut fades the caption out and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Description : MonoBehaviour 
{
    public GameManager gameManager;

    // Use this for initialization
    void Start () 
    {

    }
	
	// Update is called once per frame
	void Update () 
    {
		
	}

    public void PlayTextAnimation(string text)
    {        
        gameObject.SetActive(true);
        // The text is cleared and the alpha set back to 1 first, because a previous FadeOut leaves
        // the alpha at zero.
        gameObject.GetComponent<Text>().text = string.Empty;
        Common.ResetTextAlpha(gameObject.GetComponent<Text>(), 1f);
        Common.SetFontSize(gameObject, 0.16f);
        gameObject.GetComponent<Text>().DOText(text, 2f).OnComplete(delegate () {
            if (gameManager.mode != null && gameManager.display == "Game")
            {
                gameManager.mode.InvokeBlinkPartWordImage(Common.delayOnBlinkingPartWordImage);
            }
        });
    }

    public void FadeOut()
    {
        gameObject.GetComponent<Text>().DOFade(0f, 1f).OnComplete(delegate () { gameObject.SetActive(false); });
    }
}
