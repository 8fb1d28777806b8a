// Stand-in for DOTween Pro's DOTweenPath (DG.Tweening, Demigiant): the path component; here it holds the waypoints.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public Color pathColor;
        public List<Vector3> wps = new List<Vector3>();
    }
}
