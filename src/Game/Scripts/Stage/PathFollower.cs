/*
 * Walks an object back along a stage path toward its start. Start finds, across every path in
 * StageManager.myPath, the node closest to the object, and keeps that path's nodes from the first
 * one up to it, reversed. Update moves toward the first remaining node using the Chronos
 * timeline's delta time and drops each node when it is reached. When no nodes are left, it raises
 * OnDeathEndRoad and then destroys itself through DestroyPathFollower, which also raises OnDeath.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//Recorre el path del stage mas cercano, desde donde lo sueltan hacia su inicio (contra los enemigos)
public class PathFollower : MonoBehaviour
{
    public float speed = 2f;

    [HideInInspector]
    public float multiplier = 1f;

    public Action OnDeath = () => { };
    public Action OnDeathEndRoad = () => { };

    List<Vector3> road;
    Chronos.Timeline time;

    void Start()
    {
        time = GetComponent<Chronos.Timeline>();
        road = new List<Vector3>();
        float nearest = Mathf.Infinity;

        foreach (List<Vector3> path in StageManager.myPath)
        {
            for (int i = 0; i < path.Count; i++)
            {
                float distance = Vector3.Distance(path[i], transform.position);
                if (distance < nearest)
                {
                    nearest = distance;
                    // If the nearest is node 2, road becomes nodes 0, 1 and 2, then 2, 1, 0 after
                    // Reverse. On a tie the first node found wins, because the comparison is
                    // strict.
                    road = path.GetRange(0, i + 1);
                }
            }
        }
        road.Reverse();
    }

    void Update()
    {
        if (road.Count == 0)
        {
            OnDeathEndRoad();
            DestroyPathFollower();
            return;
        }

        // The object keeps its own z, so only x and y follow the path.
        Vector3 target = new Vector3(road[0].x, road[0].y, transform.position.z);
        transform.position = Vector3.MoveTowards(transform.position, target, speed * multiplier * time.deltaTime);

        // MoveTowards lands exactly on the target once the step covers the remaining distance, so
        // this comparison succeeds and the node is removed.
        if (transform.position == target)
            road.RemoveAt(0);
    }

    public void DestroyPathFollower()
    {
        // Destroy only takes effect at the end of the frame, so disabling first keeps Update from
        // running again in the meantime.
        enabled = false;
        OnDeath();
        Destroy(gameObject);
    }
}
