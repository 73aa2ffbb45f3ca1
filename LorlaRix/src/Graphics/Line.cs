using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LorlaRix.Graphics
{
    /// <summary>
    /// A thick segment in world space (the z = 0 plane) for LineManager. Recalc must run after
    /// the endpoints change: drawing uses p1 with the length and angle cached by Recalc, so moving
    /// both endpoints by the same offset needs no Recalc.
    /// </summary>
    public class Line
    {
        public Vector2 p1;
        public Vector2 p2;
        /// <summary>
        /// Half-width and colour used when LineManager.Draw is given a radius of 0 or less.
        /// </summary>
        public float mRadius = 1.0f;
        public Color mColor = Color.White;
        private float mLength;
        private float mAngle;

        public float Length
        {
            get { return mLength; }
        }

        /// <summary>
        /// Direction from p1 to p2 in radians, measured from +X toward +Y.
        /// </summary>
        public float Angle
        {
            get { return mAngle; }
        }

        public Line(Vector2 p1, Vector2 p2)
        {
            this.p1 = p1;
            this.p2 = p2;
            Recalc();
        }

        public Line(Vector2 p1, Vector2 p2, float radius)
            : this(p1, p2)
        {
            mRadius = radius;
        }

        /// <summary>
        /// Takes world points such as Camera.ScreenToWorldLocation gives; Z is dropped.
        /// </summary>
        public Line(Vector3 p1, Vector3 p2, float radius, Color color)
            : this(new Vector2(p1.X, p1.Y), new Vector2(p2.X, p2.Y), radius)
        {
            mColor = color;
        }

        public void Recalc()
        {
            Vector2 difference = p2 - p1;
            mLength = difference.Length();
            mAngle = (float)Math.Atan2(difference.Y, difference.X);
        }
    }
}
