/*
 * Plays a loot drop. StartAnimation tweens the object toward a random nearby point and schedules a
 * fade-out that unspawns it. Meanwhile Update bounces the child sprite along an animation curve
 * and scales and fades the shadow with its height. Leaving the screen before the move ends cuts
 * the move short, and OnCompleteMove then fires the completion callback.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class LootAnimation : MonoBehaviour
{
    public Action<GameObject> OnCompleteLootAnimation;
    public float timeDuration = 2.5f;
    public bool lootAnimationCompleted;
    public float spd = 10;
    public GameObject objectMove;
    public GameObject shadow;
    public Vector2 range=new Vector2(2f,5f);
    [HideInInspector]
    public float timer;
    public float delayGoOutAnimation = 10;
    public AnimationCurve animationCurve;


    private Vector3 shadowOriginalScale;
    private Color shadowColor;

    private float distanceBetweenObjectToMoveAndShadow;

    private void OnEnable()
    {
        // On re-enable, stops tweens targeting the sprite's transform and restores an opaque white
        // sprite.
        DOTween.Kill(objectMove.transform);
        objectMove.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }

    public void StartAnimation()
    {
        lootAnimationCompleted = false;

        timer = 0;
        shadowOriginalScale = shadow.transform.localScale;
        shadowColor = shadow.GetComponent<SpriteRenderer>().color;
        DOTween.Kill(objectMove.GetComponent<SpriteRenderer>());
        objectMove.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        // Fades to transparent over 0.5 s after delayGoOutAnimation seconds, then unspawns;
        // StopGoOutAnimation cancels this.
        objectMove.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 0.5f).SetDelay(delayGoOutAnimation).OnComplete(delegate 
        {
            GetComponent<UnspawnCommand>().Excecute();
        });
        

        Vector2 computedVector = new Vector2(1, 1);

        // Each axis gets its own random sign, so the target can land in any quadrant around the
        // start.
        if(UnityEngine.Random.Range(0.0f,1.0f)>0.5f)
        {
            computedVector.x = -1;
        }
        if (UnityEngine.Random.Range(0.0f, 1.0f)>0.5f)
        {
            computedVector.y = -1;
        }

        // Example: start (0,0), range (2,5), draws 1.2 and 3, signs -1 and +1 give target (-1.2,
        // 3, 0).
        Vector3 computedV=new Vector3(UnityEngine.Random.Range(0f,range.x)*computedVector.x+transform.position.x,UnityEngine.Random.Range(0f, range.y)*computedVector.y + transform.position.y,0);
        transform.DOMove(computedV, timeDuration).SetEase(Ease.OutExpo).OnComplete(OnCompleteMove);
    }

    private void Update()
    {
        // The bounce lasts timeDuration*4 timer units, which with the defaults 2.5 and spd 10 is 1
        // s. After that Update does nothing, including the off-screen check.
        if(timer>timeDuration*4)
        {
            return;
        }
        
        timer += Time.deltaTime * spd;

        // The completed flag keeps this from firing the callback again on later frames.
        if(ElementOutsideScreen.IsInside(transform.position)==false && !lootAnimationCompleted)
        {
            DOTween.Kill(transform);
            OnCompleteMove();
        }
        objectMove.transform.localPosition = new Vector3(objectMove.transform.localPosition.x, animationCurve.Evaluate(timer/ (timeDuration * 4)), objectMove.transform.localPosition.z);

        distanceBetweenObjectToMoveAndShadow = (objectMove.transform.localPosition.y- shadow.transform.localPosition.y);
        // A height of 0.5 above the shadow scales it to 1.5x and leaves 0.25 of its alpha.
        shadow.transform.localScale = shadowOriginalScale + shadowOriginalScale * (distanceBetweenObjectToMoveAndShadow);
        shadow.GetComponent<SpriteRenderer>().color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, shadowColor.a - (shadowColor.a * (distanceBetweenObjectToMoveAndShadow)*1.5f));
    }

    private void OnCompleteMove()
    {
        lootAnimationCompleted = true;

        if (OnCompleteLootAnimation != null) 
            OnCompleteLootAnimation(gameObject);
        return;
    }

    public void StopGoOutAnimation()
    {
        DOTween.Kill(objectMove.GetComponent<SpriteRenderer>());
    }

}
