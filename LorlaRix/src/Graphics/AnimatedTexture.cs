/*
 * Steps through the frames of an animation, either as separate textures loaded by name or as
 * indices into one sprite sheet. Update advances the shared frame index by elapsed game time.
 * CurrentTexture and SourceRectangle together tell the caller what to draw for that index. For the
 * texture-list form, LoadContent must run before these properties return frames; until then they
 * fall back to the sprite sheet or to null and Rectangle.Empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace LorlaRix.Graphics
{
    public class AnimatedTexture
    {
        #region Attributes

        /// <summary>
        /// This list is set only by the frame-by-frame constructor; LoadContent uses its being null
        /// to tell the two modes apart.
        /// </summary>
        private List<string> mTextureNames;             // Texture names if we're just going frame-by-frame style loading
         
        private float mFrameDelay = 0.25f;              // Amount of time to wait between frames (in seconds)
        private SpriteSheet mSpriteSheet = null;        // Sprite sheet for the animation
        private int mCurrentIndex;                      // Current frame we're on
        private List<Texture2D> mTextures;              // Texture references
        private float mTimeSinceLastChange;             // The amount of time since our last change


        #endregion

        #region Properties

        public float FrameDelay
        {
            get { return mFrameDelay; }
        }

        public Texture2D CurrentTexture
        {
            get
            {
                // The texture list takes priority over the sprite sheet; with a list, the whole
                // texture is the source rectangle.
                if (mTextures != null)
                    return mTextures[mCurrentIndex];
                else if (mSpriteSheet != null)
                    return mSpriteSheet.Texture;

                return null;
            }
        }

        public Rectangle SourceRectangle
        {
            get
            {
                if (mTextures != null)
                    return new Rectangle(0, 0, mTextures[mCurrentIndex].Width, mTextures[mCurrentIndex].Height);
                else if (mSpriteSheet != null)
                    return mSpriteSheet.SourceRectangle(mCurrentIndex);

                return Rectangle.Empty;
            }
        }

        #endregion

        #region Content Management

        // For frame-by-frame style loading
        public AnimatedTexture(float frameDelay, params string[] textureNames)
        {
            mFrameDelay = frameDelay;
            // The names are copied into a private list, so later changes to the caller's array do
            // not affect loading.
            mTextureNames = new List<string>(textureNames.Length);
            for (int i = 0; i < textureNames.Length; ++i)
                mTextureNames.Add(textureNames[i]);

            mCurrentIndex = 0;
        }

        // For sprite sheet based animations
        public AnimatedTexture(float frameDelay, SpriteSheet spriteSheet)
        {
            mFrameDelay = frameDelay;
            mSpriteSheet = spriteSheet;
        }

        public void LoadContent()
        {
            if (mTextureNames == null)
                return;

            // The textures are loaded through the shared content manager in the order the names
            // were given, and that order becomes the frame order.
            mTextures = new List<Texture2D>(mTextureNames.Count);
            foreach (string textureName in mTextureNames)
                mTextures.Add(GameCore.mContent.Load<Texture2D>(textureName));
        }

        #endregion

        #region Common Access

        // Return true if the animation advanced at least one frame this update
        public bool Update(GameTime gameTime)
        {
            bool bAdvanced = false;

            mTimeSinceLastChange += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Several frames can be skipped in one call, and the leftover time carries over.
            // Example: with a delay of 0.25 and 0.6 s elapsed, the index moves twice and 0.1 s
            // remains. Because the comparison is strict, exactly 0.25 s does not advance yet.
            while (mTimeSinceLastChange > mFrameDelay)
            {
                mTimeSinceLastChange -= mFrameDelay;
                ++mCurrentIndex;
                bAdvanced = true;
                // The index wraps to 0 after the last texture or sprite, so the animation loops
                // forever.
                if ((mTextures != null && mCurrentIndex >= mTextures.Count) ||
                    (mSpriteSheet != null && mCurrentIndex >= mSpriteSheet.NumSprites))
                    mCurrentIndex = 0;
            }

            return bAdvanced;
        }

        #endregion
    }
}
