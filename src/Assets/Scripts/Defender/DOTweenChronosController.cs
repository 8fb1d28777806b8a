/*
 * Keeps a DOTween path tween in step with a Chronos Timeline. While time runs forward, it records
 * the tween's elapsed time and whether the tween is active. While time runs backwards, it counts
 * nextPathPoint down each time the object comes within one unit of the previous path point. When
 * time turns forward again, it asks GameController for a new tween over the remaining points.
 */
using Chronos;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class DOTweenChronosController : MonoBehaviour
{
    public Tween tween;
    public bool isUsingTween;
    public float tweenTime;
    public bool isForward = true;
    public Timeline timeline;
    public GameController gameController;
    public List<Vector3> path;
    public int nextPathPoint;



    // Use this for initialization
    void Awake()
    {
        timeline = GetComponent<Timeline>();

    }

    // Update is called once per frame
    void Update()
    {
        if (timeline.clock.timeScale >= 0)
        {
            if (!isForward)
            {
                isForward = true;
                StartPlaying();
            }


            if (tween != null)
            {
                tweenTime = tween.Elapsed();
                isUsingTween = tween.IsActive();
            }
            else
            {
                isUsingTween = false;
            }

        }
        else
        {



            if (isForward)
            {
                // On entering rewind, the index starts one past the end, so the first point
                // checked is the last one.
                nextPathPoint = path.Count;
                isForward = false;
            }



            if (path != null)
            {
                if (tween == null || !tween.IsActive())
                {
                    if (nextPathPoint > 0)
                    {
                        if (Vector2.Distance(transform.position, path[nextPathPoint - 1]) <= 1)
                        {
                            nextPathPoint -= 1;
                        }
                    }
                }
            }
        }
    }

    private void StartPlaying()
    {
        // isUsingTween is not updated during rewind, so it still holds its value from the last
        // forward frame.
        if (isUsingTween)
        {
            if (tween == null || !tween.IsActive())
            {
                gameController.AddEnemyTweenAtPath(gameObject, path.GetRange(nextPathPoint, path.Count - nextPathPoint).ToArray());

            }
        }
    }
}
