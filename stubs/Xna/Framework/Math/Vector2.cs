// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Vector2), written from the game's callers.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    /// <summary>Two floats. X and Y are public fields (mutated in place and XML-serialised).</summary>
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        #region Constants

        /// <summary>
        /// XNA's UnitX and UnitY constants are not provided.
        /// </summary>
        public static Vector2 Zero
        {
            get { return new Vector2(); }
        }

        public static Vector2 One
        {
            get { return new Vector2(1f, 1f); }
        }

        #endregion

        #region Instance methods

        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y);
        }

        public float LengthSquared()
        {
            return X * X + Y * Y;
        }

        /// <summary>In place; no zero guard, so a zero vector becomes NaN as in XNA.</summary>
        public void Normalize()
        {
            float inv = 1f / (float)Math.Sqrt(X * X + Y * Y);
            X *= inv;
            Y *= inv;
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Unlike XNA, there are no Dot, Lerp, Clamp, Min, Max or static Normalize, and Transform
        /// takes only a Matrix, not a Quaternion.
        /// </summary>
        public static Vector2 Negate(Vector2 value)
        {
            return new Vector2(-value.X, -value.Y);
        }

        public static float Distance(Vector2 value1, Vector2 value2)
        {
            return (value1 - value2).Length();
        }

        /// <summary>Row vector (x, y, 0, 1) times the matrix.</summary>
        public static Vector2 Transform(Vector2 position, Matrix matrix)
        {
            return new Vector2(position.X * matrix.M11 + position.Y * matrix.M21 + matrix.M41,
                               position.X * matrix.M12 + position.Y * matrix.M22 + matrix.M42);
        }

        #endregion

        #region Operators

        /// <summary>
        /// Unlike XNA, there is no component-wise Vector2 * Vector2 or Vector2 / Vector2.
        /// </summary>
        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X + b.X, a.Y + b.Y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }

        public static Vector2 operator -(Vector2 value)
        {
            return new Vector2(-value.X, -value.Y);
        }

        public static Vector2 operator *(Vector2 value, float scale)
        {
            return new Vector2(value.X * scale, value.Y * scale);
        }

        public static Vector2 operator *(float scale, Vector2 value)
        {
            return new Vector2(value.X * scale, value.Y * scale);
        }

        public static Vector2 operator /(Vector2 value, float divider)
        {
            return new Vector2(value.X / divider, value.Y / divider);
        }

        public static bool operator ==(Vector2 a, Vector2 b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return a.X != b.X || a.Y != b.Y;
        }

        #endregion

        public bool Equals(Vector2 other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2 && this == (Vector2)obj;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode();
        }

        public override string ToString()
        {
            CultureInfo c = CultureInfo.CurrentCulture;
            return "{X:" + X.ToString(c) + " Y:" + Y.ToString(c) + "}";
        }
    }
}
