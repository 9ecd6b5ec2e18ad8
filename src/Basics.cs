using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
	// Make sure these two variables are correctly assigned
	// (if you're using the two cube objects accompanying the example scene)
	public Transform cubeA;
	public Transform cubeB;
	
	void Start()
	{
		// For a reference to each method you see here, read this page:
		// http://demigiant.com/old/dotween/#reference
		
		// Simply set the default options.
		DOTween.Init(recycleAllByDefault:false, useSafeMode:true, logBehaviour:LogBehaviour.ErrorsOnly);
		
		// METHOD 1
		// Move cubeA by (-2,2,0) in 1 second and then set it back to its starting position,
		// going on like this forever
		// This is the simplest way to generate a simple animation
		cubeA
			.DOMove(new Vector3(-2,2,0),1)	// Tween cubeA's position by (-2,2,0) in 1 second
			.SetRelative()					// Make it relative to its starting position
			.SetLoops(-1,LoopType.Yoyo);	// Set it to loop forever (-1 means forever)
											// with a yoyo effect (going back and forth to the start)
		
		// METHOD 2
		// Manually tweens cubeB exactly like the [DoTween] command above,
		// hooking into its position directly and using its own transform
		DOTween.To(()=>{return cubeB.position;}, x=>{cubeB.position = x;}, new Vector3(-2,2,0),1)
			.SetRelative().SetLoops(-1, LoopType.Yoyo);
		
		// If you use both METHOD 1 and 2 you'll see that they are identical
	}
}
