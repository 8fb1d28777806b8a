// Stand-in for DOTween (DG.Tweening, Demigiant): the DO... shortcuts on engine objects, easing and paths.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static DG.Tweening.Conv;

namespace DG.Tweening
{
    /// <summary>
    /// Each enum has one member here; DOTween also has PathType.Linear, more PathMode values such
    /// as the 2D modes, and several ScrambleMode character sets.
    /// </summary>
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }
    public enum ScrambleMode { None }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 to, float d) => V(t, () => t.position, v => t.position = v, to, d);
        public static Tweener DOMoveX(this Transform t, float to, float d) => Fl(t, () => t.position.x, x => { var p = t.position; t.position = new Vector3(x, p.y, p.z); }, to, d);
        public static Tweener DOMoveY(this Transform t, float to, float d) => Fl(t, () => t.position.y, y => { var p = t.position; t.position = new Vector3(p.x, y, p.z); }, to, d);
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float d) => V(t, () => t.localPosition, v => t.localPosition = v, to, d);
        public static Tweener DOScale(this Transform t, Vector3 to, float d) => V(t, () => t.localScale, v => t.localScale = v, to, d);
        public static Tweener DOScale(this Transform t, float to, float d) => t.DOScale(new Vector3(to, to, to), d);
        public static Tweener DOScaleY(this Transform t, float to, float d) => Fl(t, () => t.localScale.y, y => { var s = t.localScale; t.localScale = new Vector3(s.x, y, s.z); }, to, d);
        /// <summary>
        /// Euler angles are lerped one component at a time, so going from 350 to 10 degrees turns
        /// 340 degrees through 180, whereas DOTween's default fast mode takes the 20-degree
        /// shortest way.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 to, float d) => V(t, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), to, d);

        public static Tweener DORotateQuaternion(this Transform t, Quaternion to, float d)
        {
            var tw = Make(t, () => new[] { t.rotation.x, t.rotation.y, t.rotation.z, t.rotation.w }, a => t.rotation = new Quaternion(a[0], a[1], a[2], a[3]), new[] { to.x, to.y, to.z, to.w }, d);
            tw.at = (f, e, x) =>
            {
                float dot = 0;
                for (int i = 0; i < 4; i++) dot += f[i] * e[i];
                var q = Lerp(f, dot < 0 ? Mul(e, -1) : e, x);
                return Mul(q, 1 / Dist(q, new float[4]));
            };
            return tw;
        }

        /// <summary>
        /// pathType and pathMode are ignored, so this stub always curves through the waypoints,
        /// while DOTween draws straight segments for PathType.Linear.
        /// </summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float d, PathType pathType, PathMode pathMode)
        {
            var tw = V(t, () => t.position, v => t.position = v, new Vector3(), d);
            Path p = null;
            tw.at = (f, e, x) => (p ??= new Path(f, path)).At(x);
            tw.len = (f, e) => (p ??= new Path(f, path)).Length;
            return tw;
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 to, float d) => V2(t, () => t.anchoredPosition, v => t.anchoredPosition = v, to, d);
        public static Tweener DOAnchorPosX(this RectTransform t, float to, float d) => Fl(t, () => t.anchoredPosition.x, x => t.anchoredPosition = new Vector2(x, t.anchoredPosition.y), to, d);

        // Random offsets that die away, one per 1/vibrato of a second; the camera ends where it was.
        public static Tweener DOShakePosition(this Camera c, float d, float strength, int vibrato, float randomness)
        {
            var t = c.transform;
            int n = Math.Max(1, (int)(vibrato * d));
            var r = new System.Random();
            var offs = new float[n][];
            // randomness is ignored and each offset is a fresh uniform pick in x and y, whereas
            // DOTween uses randomness to limit how far each shake's direction may turn.
            for (int i = 0; i < n; i++) offs[i] = new[] { (float)r.NextDouble() * 2 - 1, (float)r.NextDouble() * 2 - 1, 0f };
            var tw = V(c, () => t.localPosition, v => t.localPosition = v, t.localPosition, d);
            tw.at = (f, e, x) => x >= 1 ? f : Add(f, Mul(offs[Math.Min((int)(x * n), n - 1)], strength * (1 - x)));
            tw.ease = Ease.Linear;
            return tw;
        }

        public static Tweener DOFade(this Graphic g, float to, float d) => Alpha(g, () => g.color, c => g.color = c, to, d);
        public static Tweener DOColor(this Graphic g, Color to, float d) => Col(g, () => g.color, c => g.color = c, to, d);
        public static Tweener DOColor(this SpriteRenderer r, Color to, float d) => Col(r, () => r.color, c => r.color = c, to, d);
        public static Tweener DOFillAmount(this Image i, float to, float d) => Fl(i, () => i.fillAmount, v => i.fillAmount = v, to, d);
        public static Tweener DOValue(this Slider s, float to, float d) => Fl(s, () => s.value, v => s.value = v, to, d);
        public static Tweener DOFade(this AudioSource a, float to, float d) => Fl(a, () => a.volume, v => a.volume = v, to, d);
        public static Tweener DOFloat(this Material m, float to, string property, float d) => Fl(m, () => m.GetFloat(property), v => m.SetFloat(property, v), to, d);

        // The new text replaces the old one from the left, a character at a time.
        public static Tweener DOText(this Text t, string to, float d, bool richTextEnabled, ScrambleMode scrambleMode, string scrambleChars)
        {
            // richTextEnabled, scrambleMode and scrambleChars are ignored, so a cut can fall
            // inside a rich text tag; DOTween keeps tags whole when rich text is enabled and fills
            // unrevealed places with scramble characters.
            string old = "";
            return Make(t, () => { old = t.text ?? ""; return new[] { 0f }; }, a =>
            {
                int n = Math.Clamp((int)Math.Round(a[0] * to.Length), 0, to.Length);
                t.text = to.Substring(0, n) + (n < to.Length && old.Length > n ? old.Substring(n) : "");
            }, new[] { 1f }, d);
        }

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
        public static int DOPause(this Component c) => DOTween.Each(c, t => t.Pause());
        public static int DOPlay(this Component c) => DOTween.Each(c, t => t.Play());
    }

    static class Conv
    {
        internal static Tweener Make(object target, Func<float[]> get, Action<float[]> set, float[] end, float duration)
            => DOTween.Add(new Tweener { target = target, get = get, set = set, end = end, duration = duration });

        internal static Tweener Fl(object o, Func<float> g, Action<float> s, float to, float d) => Make(o, () => new[] { g() }, a => s(a[0]), new[] { to }, d);
        internal static Tweener V(object o, Func<Vector3> g, Action<Vector3> s, Vector3 to, float d) => Make(o, () => F(g()), a => s(new Vector3(a[0], a[1], a[2])), F(to), d);
        internal static Tweener V2(object o, Func<Vector2> g, Action<Vector2> s, Vector2 to, float d) => Make(o, () => new[] { g().x, g().y }, a => s(new Vector2(a[0], a[1])), new[] { to.x, to.y }, d);
        internal static Tweener Col(object o, Func<Color> g, Action<Color> s, Color to, float d) => Make(o, () => { var c = g(); return new[] { c.r, c.g, c.b, c.a }; }, a => s(new Color(a[0], a[1], a[2], a[3])), new[] { to.r, to.g, to.b, to.a }, d);
        internal static Tweener Alpha(object o, Func<Color> g, Action<Color> s, float to, float d) => Fl(o, () => g().a, a => { var c = g(); s(new Color(c.r, c.g, c.b, a)); }, to, d);

        internal static float[] F(Vector3 v) => new[] { v.x, v.y, v.z };

        internal static float[] Lerp(float[] a, float[] b, float t)
        {
            var r = new float[a.Length];
            for (int i = 0; i < a.Length; i++) r[i] = a[i] + (b[i] - a[i]) * t;
            return r;
        }

        internal static float[] Add(float[] a, float[] b)
        {
            var r = new float[a.Length];
            for (int i = 0; i < a.Length; i++) r[i] = a[i] + b[i];
            return r;
        }

        internal static float[] Mul(float[] a, float s)
        {
            var r = new float[a.Length];
            for (int i = 0; i < a.Length; i++) r[i] = a[i] * s;
            return r;
        }

        internal static float Dist(float[] a, float[] b)
        {
            float s = 0;
            for (int i = 0; i < a.Length; i++) s += (b[i] - a[i]) * (b[i] - a[i]);
            return MathF.Sqrt(s);
        }

        internal static float Eval(Ease e, float t)
        {
            const float s = 1.70158f;
            float u = 1 - t;
            // Any ease without its own case here runs as a straight line, while DOTween gives each
            // of its eases its own curve.
            return e switch
            {
                Ease.InQuad => t * t,
                Ease.OutQuad => 1 - u * u,
                Ease.InOutQuad => t < .5f ? 2 * t * t : 1 - 2 * u * u,
                Ease.InCubic => t * t * t,
                Ease.InOutCubic => t < .5f ? 4 * t * t * t : 1 - 4 * u * u * u,
                Ease.InQuart => t * t * t * t,
                Ease.OutExpo => t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t),
                Ease.InBack => t * t * ((s + 1) * t - s),
                Ease.OutBack => 1 - u * u * ((s + 1) * u - s),
                _ => t,
            };
        }
    }

    // A polyline through the start and the waypoints (Catmull-Rom curves sampled), walked at even speed.
    class Path
    {
        readonly List<float[]> pts = new List<float[]>();
        readonly List<float> dist = new List<float>();
        public float Length => dist[dist.Count - 1];

        public Path(float[] start, Vector3[] wps)
        {
            var c = new List<float[]> { start };
            foreach (var w in wps) c.Add(Conv.F(w));
            const int n = 10;
            Put(start);
            for (int i = 0; i < c.Count - 1; i++)
                for (int k = 1; k <= n; k++)
                    Put(CatmullRom(c[Math.Max(i - 1, 0)], c[i], c[i + 1], c[Math.Min(i + 2, c.Count - 1)], (float)k / n));
        }

        void Put(float[] q)
        {
            dist.Add(pts.Count == 0 ? 0 : dist[dist.Count - 1] + Conv.Dist(pts[pts.Count - 1], q));
            pts.Add(q);
        }

        static float[] CatmullRom(float[] p0, float[] p1, float[] p2, float[] p3, float t)
        {
            var r = new float[p1.Length];
            for (int i = 0; i < r.Length; i++)
                r[i] = .5f * (2 * p1[i] + (p2[i] - p0[i]) * t + (2 * p0[i] - 5 * p1[i] + 4 * p2[i] - p3[i]) * t * t + (3 * p1[i] - p0[i] - 3 * p2[i] + p3[i]) * t * t * t);
            return r;
        }

        public float[] At(float t)
        {
            if (pts.Count == 1) return pts[0];
            float x = t * Length;
            int i = 1;
            while (i < pts.Count - 1 && dist[i] < x) i++;
            float seg = dist[i] - dist[i - 1];
            return Conv.Lerp(pts[i - 1], pts[i], seg > 0 ? (x - dist[i - 1]) / seg : 1);
        }
    }
}
