using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {
	// Make sure this variable is correctly assigned
	// (if you're using the object accompanying the example scene)
	public Transform target;
	
	void Start() {

		// Create a sequence to tween position, rotation and scale together, in a loop
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(target.DOMoveY(2, 1)); // Tween position on Y axis
		mySequence.Join(target.DORotate(new Vector3(0,135), 1)); // Rotate at the same time
		mySequence.Append(target.DOScaleY(.2f, 1)); // Scale on Y
		// Duration() is read after both Appends, so it is 2 seconds here; inserting earlier would
		// give a shorter X move.
		mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative()); // Move on X for the whole sequence
		// Four yoyo loops end back on the starting state.
		mySequence.SetLoops(4, LoopType.Yoyo);

	}
}
