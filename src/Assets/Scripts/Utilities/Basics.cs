/*
 * Moves two cubes back and forth forever with DOTween: cubeA uses the DOMove shortcut, cubeB the
 * generic DOTween.To getter and setter, both relative and yoyo-looped.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Basics : MonoBehaviour
{
	public Transform cubeA;
	public Transform cubeB;
	
	// Start is called before the first frame update
	void Start()
	{
            
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly); 
		cubeA.DOMove(new Vector3(-2f, 2, 0f), 1f)
			.SetRelative()
			.SetLoops(-1, LoopType.Yoyo);
			
		DOTween.To(
				() => cubeB.position,
				x => cubeB.position = x,
				new Vector3(-2f, 2, 0f), 
				1f)
			.SetRelative()
			.SetLoops(-1, LoopType.Yoyo);
	}
}
