// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Ray), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>Position and Direction are public fields (callers normalise Direction in place).</summary>
    [Serializable]
    public struct Ray : IEquatable<Ray>
    {
        public Vector3 Position;
        public Vector3 Direction;

        /// <summary>
        /// Distance along the ray to the sphere (in units of a unit Direction): 0 when the origin is
        /// inside, null when the sphere is behind or missed.
        /// </summary>
        public float? Intersects(BoundingSphere sphere)
        {
            Vector3 toCenter = sphere.Center - Position;
            float distanceSquared = toCenter.LengthSquared();
            float radiusSquared = sphere.Radius * sphere.Radius;
            if (distanceSquared <= radiusSquared)
            {
                return 0f;
            }
            float along = Vector3.Dot(toCenter, Direction);
            if (along < 0f)
            {
                return null;
            }
            float missSquared = distanceSquared - along * along;
            if (missSquared > radiusSquared)
            {
                return null;
            }
            return along - (float)Math.Sqrt(radiusSquared - missSquared);
        }

        public static bool operator ==(Ray a, Ray b)
        {
            return a.Position == b.Position && a.Direction == b.Direction;
        }

        public static bool operator !=(Ray a, Ray b)
        {
            return !(a == b);
        }

        public bool Equals(Ray other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Ray && this == (Ray)obj;
        }

        public override int GetHashCode()
        {
            return Position.GetHashCode() ^ Direction.GetHashCode();
        }

        public override string ToString()
        {
            return "{Position:" + Position + " Direction:" + Direction + "}";
        }
    }
}
