// Part of the Unity stand-in: Random, backed by a System.Random the host can seed.
using System;

namespace UnityEngine
{
    public static class Random
    {
        internal static System.Random generator = new System.Random(0);

        // Between 0 and 1, both included.
        public static float value { get { return (float)(generator.Next(0x1000001) / (double)0x1000000); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // Excludes max; when min > max the result lies in (max, min].
        public static int Range(int min, int max)
        {
            if (min < max) return min + generator.Next(max - min);
            if (min > max) return min - generator.Next(min - max);
            return min;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }

        // Hue, saturation and value anywhere in 0..1, alpha 1.
        public static Color ColorHSV()
        {
            float h = value * 6f;
            float s = value;
            float v = value;
            int i = Math.Min((int)h, 5);
            float f = h - i;
            float p = v * (1f - s);
            float q = v * (1f - s * f);
            float t = v * (1f - s * (1f - f));
            switch (i)
            {
                case 0: return new Color(v, t, p, 1f);
                case 1: return new Color(q, v, p, 1f);
                case 2: return new Color(p, v, t, 1f);
                case 3: return new Color(p, q, v, 1f);
                case 4: return new Color(t, p, v, 1f);
                default: return new Color(v, p, q, 1f);
            }
        }
    }
}
