using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LorlaRix.Graphics
{
    /// <summary>
    /// One texture holding equal-sized sprites in rows, numbered left to right, then top to
    /// bottom; a partial sprite at the right or bottom edge is not counted.
    /// </summary>
    public class SpriteSheet
    {
        private Texture2D mTexture;
        private int mSpriteWidth;
        private int mSpriteHeight;
        private int mColumns;
        private int mNumSprites;

        public Texture2D Texture
        {
            get { return mTexture; }
        }

        public int NumSprites
        {
            get { return mNumSprites; }
        }

        /// <summary>
        /// Where sprite index lies in the texture; e.g. with 4 columns of 32x32, index 5 is at
        /// (32, 32).
        /// </summary>
        public Rectangle SourceRectangle(int index)
        {
            return new Rectangle((index % mColumns) * mSpriteWidth, (index / mColumns) * mSpriteHeight, mSpriteWidth, mSpriteHeight);
        }
    }
}
