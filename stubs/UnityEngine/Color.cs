// Stand-in for Unity's Color (float rgba).

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        public override bool Equals(object other)
        {
            if (!(other is Color))
                return false;
            Color y = (Color)other;
            // Uses == on each component, so a NaN component makes a color unequal to itself.
            // Unity's Color.Equals compares with float.Equals, where NaN equals NaN.
            return r == y.r && g == y.g && b == y.b && a == y.a;
        }
        public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }
}
