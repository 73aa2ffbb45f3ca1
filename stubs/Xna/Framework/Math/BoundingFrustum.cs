// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.BoundingFrustum), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The volume seen through a view * projection matrix (row vectors, clip depth 0..1). Kept as six
    /// planes whose normals point inward: a point p is inside when Dot(normal, p) + D >= 0 for all.
    /// </summary>
    public class BoundingFrustum : IEquatable<BoundingFrustum>
    {
        private Matrix mMatrix;
        private readonly System.Numerics.Plane[] mPlanes = new System.Numerics.Plane[6];

        public BoundingFrustum(Matrix value)
        {
            Matrix = value;
        }

        public Matrix Matrix
        {
            get { return mMatrix; }
            set
            {
                mMatrix = value;
                Matrix m = value;
                // Clip coordinates are v * M, so each clip component is v dotted with a column.
                mPlanes[0] = MakePlane(m.M13, m.M23, m.M33, m.M43);                                     // near:   z >= 0
                mPlanes[1] = MakePlane(m.M14 - m.M13, m.M24 - m.M23, m.M34 - m.M33, m.M44 - m.M43);     // far:    z <= w
                mPlanes[2] = MakePlane(m.M14 + m.M11, m.M24 + m.M21, m.M34 + m.M31, m.M44 + m.M41);     // left:   x >= -w
                mPlanes[3] = MakePlane(m.M14 - m.M11, m.M24 - m.M21, m.M34 - m.M31, m.M44 - m.M41);     // right:  x <= w
                mPlanes[4] = MakePlane(m.M14 - m.M12, m.M24 - m.M22, m.M34 - m.M32, m.M44 - m.M42);     // top:    y <= w
                mPlanes[5] = MakePlane(m.M14 + m.M12, m.M24 + m.M22, m.M34 + m.M32, m.M44 + m.M42);     // bottom: y >= -w
            }
        }

        private static System.Numerics.Plane MakePlane(float a, float b, float c, float d)
        {
            return System.Numerics.Plane.Normalize(new System.Numerics.Plane(a, b, c, d));
        }

        private float SignedDistance(int plane, Vector3 point)
        {
            return System.Numerics.Plane.DotCoordinate(mPlanes[plane], point.ToNumerics());
        }

        public ContainmentType Contains(BoundingSphere sphere)
        {
            bool crossing = false;
            for (int i = 0; i < mPlanes.Length; i++)
            {
                float distance = SignedDistance(i, sphere.Center);
                if (distance < -sphere.Radius)
                {
                    return ContainmentType.Disjoint;
                }
                if (distance < sphere.Radius)
                {
                    crossing = true;
                }
            }
            return crossing ? ContainmentType.Intersects : ContainmentType.Contains;
        }

        public bool Equals(BoundingFrustum other)
        {
            return !ReferenceEquals(other, null) && mMatrix == other.mMatrix;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BoundingFrustum);
        }

        public override int GetHashCode()
        {
            return mMatrix.GetHashCode();
        }

        public override string ToString()
        {
            return "{Matrix:" + mMatrix + "}";
        }
    }
}
