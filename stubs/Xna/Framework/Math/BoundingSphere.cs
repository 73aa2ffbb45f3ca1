// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.BoundingSphere), written from the game's callers.
using System;
using System.Collections.Generic;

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

        /// <summary>Centre of the points' bounding box, radius to the farthest point.</summary>
        public static BoundingSphere CreateFromPoints(IEnumerable<Vector3> points)
        {
            List<Vector3> list = new List<Vector3>(points);
            if (list.Count == 0)
            {
                throw new ArgumentException("points is empty", "points");
            }
            BoundingBox box = BoundingBox.CreateFromPoints(list);
            Vector3 center = (box.Min + box.Max) * 0.5f;
            float radiusSquared = 0f;
            foreach (Vector3 p in list)
            {
                radiusSquared = Math.Max(radiusSquared, Vector3.DistanceSquared(center, p));
            }
            return new BoundingSphere(center, (float)Math.Sqrt(radiusSquared));
        }

        public ContainmentType Contains(Vector3 point)
        {
            return Vector3.DistanceSquared(point, Center) <= Radius * Radius ? ContainmentType.Contains : ContainmentType.Disjoint;
        }

        public ContainmentType Contains(BoundingSphere sphere)
        {
            float distance = Vector3.Distance(Center, sphere.Center);
            if (distance > Radius + sphere.Radius)
            {
                return ContainmentType.Disjoint;
            }
            if (distance <= Radius - sphere.Radius)
            {
                return ContainmentType.Contains;
            }
            return ContainmentType.Intersects;
        }

        public bool Intersects(BoundingSphere sphere)
        {
            float r = Radius + sphere.Radius;
            return Vector3.DistanceSquared(Center, sphere.Center) <= r * r;
        }

        public bool Intersects(BoundingBox box)
        {
            return box.Intersects(this);
        }

        /// <summary>Centre transformed; radius scaled by the largest row length.</summary>
        public BoundingSphere Transform(Matrix matrix)
        {
            float scale = Math.Max(matrix.Right.LengthSquared(), Math.Max(matrix.Up.LengthSquared(), matrix.Backward.LengthSquared()));
            return new BoundingSphere(Vector3.Transform(Center, matrix), Radius * (float)Math.Sqrt(scale));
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
