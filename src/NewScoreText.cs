using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sizes this element from the screen width so it scales with the device.
/// </summary>
public class NewScoreText : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SetSize();	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void SetSize(){
		// Integer division happens before conversion: on a 1080-pixel-wide screen width is 216 and
		// height 48.
		float width = Screen.width / 5;
		float height = width / 4.5f;
		
		RectTransform transform = gameObject.GetComponent<RectTransform>();
		transform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
		transform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
	}
}
