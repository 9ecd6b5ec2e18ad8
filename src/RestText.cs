/*
 * Shows a count after a fixed label on this object's Text component, either typed in with a short
 * DOTween animation or set at once.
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

public class RestText : MonoBehaviour {
    // Use this for initialization
    void Start ()
    {
        Common.SetFontSize(gameObject, 0.45f);
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void PlayTextAnimation(int restCount)
    {
        // Clearing the text first makes DOText type the message in from empty over 0.1 seconds,
        // instead of changing the previous text into it.
        gameObject.GetComponent<Text>().text = string.Empty;
        string messageText = string.Format("剩余：{0}",restCount);
        
        gameObject.SetActive(true);
        gameObject.GetComponent<Text>().DOText(messageText, 0.1f);
    }

    /// <summary>
    /// Sets the same label instantly, with no animation and without activating the object.
    /// </summary>
    public void UpdateText(int restCount)
    {
        gameObject.GetComponent<Text>().text = string.Format("剩余：{0}", restCount);
    }
}
