// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Graphics.Color), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Packed 32-bit colour, A in the top byte then R, G, B (0xAARRGGBB). As in 3.1 there are byte and
    /// float constructors only and no int ones: constant ints in 0..255 bind to the byte forms, any
    /// other int to the float forms (which clamp to [0, 1]). No arithmetic operators.
    /// R, G, B, A and PackedValue are read-write so XmlSerializer can fill a Color.
    /// </summary>
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        private uint mPackedValue;

        #region Constructors

        public Color(byte r, byte g, byte b)
            : this(r, g, b, (byte)255)
        {
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            mPackedValue = Pack(r, g, b, a);
        }

        public Color(float r, float g, float b)
            : this(ToByte(r), ToByte(g), ToByte(b), (byte)255)
        {
        }

        public Color(float r, float g, float b, float a)
            : this(ToByte(r), ToByte(g), ToByte(b), ToByte(a))
        {
        }

        public Color(Vector3 vector)
            : this(vector.X, vector.Y, vector.Z)
        {
        }

        public Color(Vector4 vector)
            : this(vector.X, vector.Y, vector.Z, vector.W)
        {
        }

        /// <summary>Keeps the RGB of rgb and replaces the alpha.</summary>
        public Color(Color rgb, byte a)
            : this(rgb.R, rgb.G, rgb.B, a)
        {
        }

        private static uint Pack(byte r, byte g, byte b, byte a)
        {
            return ((uint)a << 24) | ((uint)r << 16) | ((uint)g << 8) | b;
        }

        /// <summary>Clamp to [0, 1], scale to 255 and round to nearest; NaN gives 0.</summary>
        private static byte ToByte(float value)
        {
            if (float.IsNaN(value) || value <= 0f)
            {
                return 0;
            }
            if (value >= 1f)
            {
                return 255;
            }
            return (byte)Math.Round(value * 255f);
        }

        #endregion

        #region Channels

        public byte R
        {
            get { return (byte)(mPackedValue >> 16); }
            set { mPackedValue = (mPackedValue & 0xFF00FFFFu) | ((uint)value << 16); }
        }

        public byte G
        {
            get { return (byte)(mPackedValue >> 8); }
            set { mPackedValue = (mPackedValue & 0xFFFF00FFu) | ((uint)value << 8); }
        }

        public byte B
        {
            get { return (byte)mPackedValue; }
            set { mPackedValue = (mPackedValue & 0xFFFFFF00u) | value; }
        }

        public byte A
        {
            get { return (byte)(mPackedValue >> 24); }
            set { mPackedValue = (mPackedValue & 0x00FFFFFFu) | ((uint)value << 24); }
        }

        public uint PackedValue
        {
            get { return mPackedValue; }
            set { mPackedValue = value; }
        }

        public Vector3 ToVector3()
        {
            return new Vector3(R / 255f, G / 255f, B / 255f);
        }

        public Vector4 ToVector4()
        {
            return new Vector4(R / 255f, G / 255f, B / 255f, A / 255f);
        }

        #endregion

        #region Named colours

        public static Color TransparentBlack
        {
            get { return new Color(0, 0, 0, 0); }
        }

        public static Color Black
        {
            get { return new Color(0, 0, 0); }
        }

        public static Color White
        {
            get { return new Color(255, 255, 255); }
        }

        public static Color Red
        {
            get { return new Color(255, 0, 0); }
        }

        public static Color Green
        {
            get { return new Color(0, 128, 0); }
        }

        public static Color Blue
        {
            get { return new Color(0, 0, 255); }
        }

        public static Color DarkBlue
        {
            get { return new Color(0, 0, 139); }
        }

        public static Color Gray
        {
            get { return new Color(128, 128, 128); }
        }

        public static Color Orange
        {
            get { return new Color(255, 165, 0); }
        }

        public static Color Yellow
        {
            get { return new Color(255, 255, 0); }
        }

        public static Color YellowGreen
        {
            get { return new Color(154, 205, 50); }
        }

        public static Color Magenta
        {
            get { return new Color(255, 0, 255); }
        }

        #endregion

        public static bool operator ==(Color a, Color b)
        {
            return a.mPackedValue == b.mPackedValue;
        }

        public static bool operator !=(Color a, Color b)
        {
            return a.mPackedValue != b.mPackedValue;
        }

        public bool Equals(Color other)
        {
            return mPackedValue == other.mPackedValue;
        }

        public override bool Equals(object obj)
        {
            return obj is Color && Equals((Color)obj);
        }

        public override int GetHashCode()
        {
            return mPackedValue.GetHashCode();
        }

        public override string ToString()
        {
            return "{R:" + R + " G:" + G + " B:" + B + " A:" + A + "}";
        }
    }
}
