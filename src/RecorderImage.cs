using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Recording indicator; Recorder shows it only while the button is held down.
/// </summary>
public class RecorderImage : MonoBehaviour {
	public GameManager gameManager;
	public Vector2 position;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
