/*
 * Plays one DOTween sequence on target: it rises while rotating, then squashes, with a relative X
 * move spanning both one-second steps, yoyoed four times.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Sequences : MonoBehaviour
{
	public Transform target;
	// Start is called before the first frame update
	void Start()
	{

		var sequence = DOTween.Sequence();
		
		sequence.Append(target.DOMoveY(2, 1f));
		sequence.Join(target.DORotate(new Vector3(0f, 135, 0f), 1f));
		sequence.Append(target.DOScaleY(0.2f, 1f));
		sequence.Insert(0f,target.DOMoveX(4, sequence.Duration()).SetRelative());
		sequence.SetLoops(4, LoopType.Yoyo);	
	}
}
