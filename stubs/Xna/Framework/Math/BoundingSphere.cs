// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.BoundingSphere), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>Sphere. Center and Radius are public fields (callers assign Center.X and use Radius *=).</summary>
    [Serializable]
    public struct BoundingSphere : IEquatable<BoundingSphere>
    {
        public Vector3 Center;
        public float Radius;

        public BoundingSphere(Vector3 center, float radius)
        {
            Center = center;
            Radius = radius;
        }

        /// <summary>
        /// If one sphere holds the other, that one; otherwise the smallest sphere holding both,
        /// centred on the line through the two centres.
        /// </summary>
        public static BoundingSphere CreateMerged(BoundingSphere original, BoundingSphere additional)
        {
            Vector3 offset = additional.Center - original.Center;
            float distance = offset.Length();
            if (original.Radius + additional.Radius >= distance)
            {
                if (original.Radius - additional.Radius >= distance)
                {
                    return original;
                }
                if (additional.Radius - original.Radius >= distance)
                {
                    return additional;
                }
            }
            Vector3 direction = offset / distance;
            // Extent of both spheres along the line, measured from the original centre.
            float near = Math.Min(-original.Radius, distance - additional.Radius);
            float far = Math.Max(original.Radius, distance + additional.Radius);
            float radius = (far - near) * 0.5f;
            return new BoundingSphere(original.Center + direction * (near + radius), radius);
        }

        public static bool operator ==(BoundingSphere a, BoundingSphere b)
        {
            return a.Center == b.Center && a.Radius == b.Radius;
        }

        public static bool operator !=(BoundingSphere a, BoundingSphere b)
        {
            return !(a == b);
        }

        public bool Equals(BoundingSphere other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is BoundingSphere && this == (BoundingSphere)obj;
        }

        public override int GetHashCode()
        {
            return Center.GetHashCode() ^ Radius.GetHashCode();
        }

        public override string ToString()
        {
            return "{Center:" + Center + " Radius:" + Radius + "}";
        }
    }
}
