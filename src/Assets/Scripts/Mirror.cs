/*
 * Mirrors the object by flipping the sign of its local scale on X or Y, and keeps a flag for each
 * axis. The property setters and SetMirror methods derive the sign from the absolute scale, so
 * repeating a call with the same value changes nothing. MirrorX and MirrorY negate the current
 * scale and toggle the flag, so the flag matches the sign afterwards only if it matched before. Of
 * all these members, only SetMirrorX raises OnMirrorX.
 */
using System;
using UnityEngine;

public class Mirror : MonoBehaviour
{
    [HideInInspector] public bool isMirroredX;
    [HideInInspector] public bool isMirroredY;

    public bool IsMirroredX
    {
        get { return isMirroredX; }
        set
        {
            isMirroredX = value;
            // With scale x 2 and value true this gives -2, and setting true again keeps -2.
            int mirrorDirection = value ? -1 : 1;
            transform.localScale =
                new Vector3(Mathf.Abs(transform.localScale.x) * mirrorDirection, transform.localScale.y, transform.localScale.z);
        }
    }

    public bool IsMirroredY
    {
        get { return isMirroredY; }

        set
        {
            isMirroredY = value;
            int mirrorDirection = value ? -1 : 1;
            transform.localScale =
                new Vector3(transform.localScale.x, Mathf.Abs(transform.localScale.y) * mirrorDirection, transform.localScale.z);
        }
    }

    /// <summary>
    /// The empty default handler lets the event be raised with no subscribers and no null check;
    /// SetMirrorX passes -1 when mirroring and 1 otherwise.
    /// </summary>
    public event Action<float> OnMirrorX = a => { };

    public void MirrorX()
    {
        isMirroredX = !isMirroredX;
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }

    public void MirrorY()
    {
        isMirroredY = !isMirroredY;
        transform.localScale = new Vector3(transform.localScale.x, -transform.localScale.y, transform.localScale.z);
    }

    public void SetMirrorX(bool mirror)
    {
        isMirroredX = mirror;
        int mirrorDirection = mirror ? -1 : 1;
        transform.localScale =
            new Vector3(Mathf.Abs(transform.localScale.x) * mirrorDirection, transform.localScale.y, transform.localScale.z);
        OnMirrorX(mirrorDirection);
    }

    public void SetMirrorY(bool mirror)
    {
        isMirroredY = mirror;
        int mirrorDirection = mirror ? -1 : 1;
        transform.localScale =
            new Vector3(transform.localScale.x, Mathf.Abs(transform.localScale.y) * mirrorDirection, transform.localScale.z);
    }
}
