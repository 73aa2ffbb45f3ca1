/*
 * Keeps static state shared across the game: the graphics and content managers, the sprite batch,
 * camera, font, audio banks, a shared Random, the current frame time, and the fixed drawing size
 * with two safe-area rectangles. Initialize must run first, because it stores the graphics manager
 * that LoadContent and SetResolution dereference. Initialize and SetResolution both end by calling
 * UpdateSafeArea, so the safe-area corners are rebuilt whenever either one changes the size.
 * UnloadContent disposes the sprite batch that LoadContent created.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using LorlaRix.Graphics;

namespace LorlaRix
{
    public class GameCore
    {
        public static AlteredGame mGame = null;
        public static GraphicsDeviceManager mGraphics = null;
        private static GraphicsDevice mGraphicsDevice = null;
        public static GraphicsDevice GraphicsDevice
        {
            get
            {
                // A device assigned through the setter takes precedence over the manager's device,
                // and with neither set the getter returns null.
                if( mGraphicsDevice != null )
                    return mGraphicsDevice;

                if( mGraphics != null )
                    return mGraphics.GraphicsDevice;

                return null;
            }
            set
            {
                mGraphicsDevice = value;
            }
        }

        public static SpriteBatch mSpriteBatch = null;
        public static ContentManager mContent = null;
        public static Camera mCamera = null;
        public static SpriteFont mBasicFont = null;
        public static Random mRandom = new Random();

        public static AudioEngine mAudioEngine = null;
        public static SoundBank mSoundBank = null;
        public static WaveBank mWaveBank = null;

        public static GameTime mGameTime = null;

        public static LineManager mLineManager = null;

        //Make the drawing area a fixed size.
        public static int mFixedDrawingWidth = 1280;
        public static int mFixedDrawingHeight = 720;
        const float mc_fOutsideSafeAreaPerc = 0.035f;
        const float mc_fInsideSafeAreaPerc = 0.08f;
        /// <summary>
        /// Static initializers run in textual order, so these defaults use the 1280x720 size
        /// declared above, giving outside corners (44.8, 25.2) and (1235.2, 694.8) and inside
        /// corners (102.4, 57.6) and (1177.6, 662.4).
        /// </summary>
        public static Vector2 ms_oOutsideUpperLeft = new Vector2( mFixedDrawingWidth * mc_fOutsideSafeAreaPerc, mFixedDrawingHeight * mc_fOutsideSafeAreaPerc );
        public static Vector2 ms_oOutsideLowerRight = new Vector2( mFixedDrawingWidth - ms_oOutsideUpperLeft.X, mFixedDrawingHeight - ms_oOutsideUpperLeft.Y );
        public static Vector2 ms_oInsideUpperLeft = new Vector2( mFixedDrawingWidth * mc_fInsideSafeAreaPerc, mFixedDrawingHeight * mc_fInsideSafeAreaPerc );
        public static Vector2 ms_oInsideLowerRight = new Vector2( mFixedDrawingWidth - ms_oInsideUpperLeft.X, mFixedDrawingHeight - ms_oInsideUpperLeft.Y );

        //Set our initial resolution.
        public static void Initialize( GraphicsDeviceManager graphics, ContentManager content, int drawingWidth, int drawingHeight )
        {
            mGraphics = graphics;
            mContent = content;
            mFixedDrawingWidth = drawingWidth;
            mFixedDrawingHeight = drawingHeight;
            // Only the preferred back-buffer size is set here, with no ApplyChanges call as
            // SetResolution makes.
            mGraphics.PreferredBackBufferWidth = mFixedDrawingWidth;
            mGraphics.PreferredBackBufferHeight = mFixedDrawingHeight;

            UpdateSafeArea();
        }

        public static void SetResolution( int drawingWidth, int drawingHeight )
        {
            // An unchanged size skips the device reset, while a new size is applied at once and
            // the safe areas are recomputed.
            if( drawingWidth != mFixedDrawingWidth ||
                drawingHeight != mFixedDrawingHeight )
            {
                mFixedDrawingWidth = drawingWidth;
                mFixedDrawingHeight = drawingHeight;
                mGraphics.PreferredBackBufferWidth = drawingWidth;
                mGraphics.PreferredBackBufferHeight = drawingHeight;
                mGraphics.ApplyChanges();

                UpdateSafeArea();
            }
        }

        /// <summary>
        /// Each margin is a fraction of its matching dimension, and the lower-right corner mirrors
        /// the upper-left one, so each rectangle stays centered.
        /// </summary>
        private static void UpdateSafeArea()
        {
            ms_oOutsideUpperLeft = new Vector2( mFixedDrawingWidth * mc_fOutsideSafeAreaPerc, mFixedDrawingHeight * mc_fOutsideSafeAreaPerc );
            ms_oOutsideLowerRight = new Vector2( mFixedDrawingWidth - ms_oOutsideUpperLeft.X, mFixedDrawingHeight - ms_oOutsideUpperLeft.Y );
            ms_oInsideUpperLeft = new Vector2( mFixedDrawingWidth * mc_fInsideSafeAreaPerc, mFixedDrawingHeight * mc_fInsideSafeAreaPerc );
            ms_oInsideLowerRight = new Vector2( mFixedDrawingWidth - ms_oInsideUpperLeft.X, mFixedDrawingHeight - ms_oInsideUpperLeft.Y );
        }

        public static void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            mSpriteBatch = new SpriteBatch( mGraphics.GraphicsDevice );
        }

        public static void UnloadContent()
        {
            // LoadContent must have run before this, and clearing the field lets a later
            // LoadContent build a fresh batch.
            mSpriteBatch.Dispose();
            mSpriteBatch = null;
        }
    }
}
