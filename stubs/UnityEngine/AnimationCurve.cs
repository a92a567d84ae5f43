// Stand-in for UnityEngine.AnimationCurve: keys joined by cubic Hermite segments.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationCurve
    {
        private readonly List<Keyframe> list = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => list.ToArray();
            set
            {
                list.Clear();
                if (value != null) list.AddRange(value);
                list.Sort((p, q) => p.time.CompareTo(q.time));
            }
        }

        /// <summary>Adds a flat key; returns its index, or -1 when a key already sits at that time.</summary>
        public int AddKey(float time, float value)
        {
            int i = 0;
            while (i < list.Count && list[i].time < time) i++;
            if (i < list.Count && list[i].time == time) return -1;
            // Unity's AddKey(time, value) computes smooth tangents for the key it adds; this stub
            // instead gives the key whatever tangents Keyframe(time, value) sets.
            list.Insert(i, new Keyframe(time, value));
            return i;
        }

        public float Evaluate(float time)
        {
            if (list.Count == 0) return 0f;
            if (time <= list[0].time) return list[0].value;
            Keyframe last = list[list.Count - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (list[i].time < time) i++;
            Keyframe k0 = list[i - 1], k1 = list[i];
            float dt = k1.time - k0.time;
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
                 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
        }
    }
}
