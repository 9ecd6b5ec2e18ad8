/*
 * Launches a spinning star that drifts sideways by xOffset over 1.2 s while a DOTween Sequence
 * moves it up and down, then destroys it and runs the caller's callback at the end of the
 * sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pentagram : MonoBehaviour {
	public GameManager gameManager;
	// Use this for initialization
	void Start () {
		SetSize ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void SetSize(){
		// Integer division on Screen.width, e.g. 1080 gives a 72-unit square.
		float size = Screen.width / 15;
		float size1 = size;
		RectTransform rectTransform = gameObject.GetComponent<RectTransform> ();
		rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, size);
		rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, size1);
	}
	public void Shoot(float xOffset, TweenCallback callback){
		Vector2 originalScale = new Vector2 (0.2f, 0.2f);
		Vector2 scale = new Vector2 (1f, 1f);
		gameObject.SetActive (true);
		Sequence mySequence = DOTween.Sequence();

		Vector2 originalPosition = gameObject.gameObject.transform.position;
		RectTransform rectTransform = gameObject.GetComponent<RectTransform> ();
		// A 0.6 s spin on endless loop that runs outside the sequence and ends when the object is
		// destroyed.
		rectTransform.DORotate(new Vector3(0,0,360), 0.6f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
		float lastTime = 1.2f;
		rectTransform.DOMoveX (originalPosition.x + xOffset, lastTime, false).SetEase (Ease.Linear);
		float emptyPosition = 0;
		// Random lies in [−h/5, h/5) for screen height h. For h = 1000 and random 100, the star
		// grows from 0.2 scale while rising for 0.15 s, then falls to world y 0 over 1.2 + 0.3 =
		// 1.5 s. A negative value starts at full scale and falls straight to y 0 in 1.2 s.
		float random = UnityEngine.Random.Range (-Screen.height, Screen.height) / 5f;
		if (random >= 0) {
			rectTransform.localScale = originalScale;
			float lastTime1 = 0.3f * random / (Screen.height/5);
			mySequence.Insert (0, rectTransform.DOMoveY (originalPosition.y + random, lastTime1, false).SetEase (Ease.OutSine));
			mySequence.Insert (0, rectTransform.DOScale (scale, 0.5f));
			float lastTime2 = lastTime + 2 * lastTime1;
			mySequence.Insert (lastTime1, rectTransform.DOMoveY (emptyPosition, lastTime2, false).SetEase (Ease.InSine));
			mySequence.Insert (lastTime1, rectTransform.DOScale (scale, lastTime2));
		} else {
			rectTransform.localScale = scale;
			mySequence.Insert (0, rectTransform.DOMoveY (emptyPosition, lastTime, false).SetEase (Ease.OutSine));
		}
		mySequence.OnComplete (() => {
			gameObject.SetActive(false);
			Destroy(gameObject);
		});
		mySequence.AppendCallback (callback);
	}
}
