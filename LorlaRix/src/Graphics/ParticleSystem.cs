using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Content;

namespace LorlaRix.Graphics
{
    /// <summary>
    /// Pooled particle emitter. Initialize must run before Update, Draw or AddParticles, because
    /// the particle array and free queue are created there.
    /// </summary>
    public class ParticleSystem
    {
        #region Fields

        //Attributes of the particle system
        protected Vector2 mOrigin = new Vector2( 0, 0 );
        /// <summary>
        /// Pool size is this count times NumParticles.Max, so with the defaults 50 effects of up to
        /// 50 particles allocate 2500 particles.
        /// </summary>
        protected int mHowManyEffects = 50; // how many effects can run at a time?

        protected string mSystemName;
        protected IntRange mNumParticles = new IntRange( 25, 50 );
        protected float mDelayTime = 0f;
        protected string mTextureFilename = "DefaultParticle.bmp";
        protected FloatRange mInitialSpeed = new FloatRange( 4, 60 );
        protected FloatRange mAcceleration = new FloatRange( 0, 0 );
        protected FloatRange mRotationSpeed = new FloatRange( -MathHelper.PiOver4, MathHelper.PiOver4 );
        protected FloatRange mLifetime = new FloatRange( 0.5f, 0.75f );
        protected FloatRange mScale = new FloatRange( 0.2f, 0.3f );
        private FloatRange mInitialOffset = new FloatRange( 0, 0 );
        private FloatRange mInitialRotation = new FloatRange( MathHelper.Pi, MathHelper.Pi );
        protected SpriteBlendMode mSpriteBlendMode = SpriteBlendMode.Additive;
        protected Color mMinColor = Color.White;
        protected Color mMaxColor = Color.White;
        
        //What texture the particles will use
        protected Texture2D mTexture;



        //Particle arrays and lists
        protected Particle[] mParticles; // the collection of particles 
        protected Queue<Particle> mFreeParticles; // the queue of free particle
        protected float mTimeSinceLastAdd; // time since last add used in AddParticles
        
        #endregion

        #region Properties
        
        /// <summary>
        /// Gets or sets the texture's drawn origin in local space.
        /// </summary>
        public Vector2 TextureOrigin
        {
            get
            {
                return mOrigin;
            }
            set
            {
                mOrigin = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the texture filename
        /// </summary>
        public string TextureFile
        {
            get
            {
                return mTextureFilename;
            }
            set
            {
                mTextureFilename = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the blend mode used when drawing the particle system.
        /// </summary>
        public SpriteBlendMode SpriteBlendMode
        {
            get
            {
                return mSpriteBlendMode;
            }
            set
            {
                mSpriteBlendMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum color of particles when they are spawned.
        /// </summary>
        public Color MinColor
        {
            get
            {
                return mMinColor;
            }
            set
            {
                mMinColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum color of particles when they are spawned.
        /// </summary>
        public Color MaxColor
        {
            get
            {
                return mMaxColor;
            }
            set
            {
                mMaxColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of live effects.
        /// </summary>
        public int HowManyEffects
        {
            get
            {
                return mHowManyEffects;
            }
            set
            {
                mHowManyEffects = value;
                // Rebuilding the pool discards every live particle.
                CreateParticlePool();
            }
        }
        
        /// <summary>
        /// Gets or sets the maximum number of particles in a given effect.
        /// </summary>
        public IntRange NumParticles
        {
            get
            {
                return mNumParticles;
            }
            set 
            { 
                mNumParticles = value;
                // Rebuilding the pool discards every live particle, and the pool is sized from the
                // new Max.
                CreateParticlePool();
            }
        }

        /// <summary>
        /// How often particles will be create by the AddParticles function
        /// </summary>
        public float DelayTime
        {
            get
            {
                return mDelayTime;
            }
            set
            {
                mDelayTime = value;
            }
        }

        /// <summary>
        /// Initial velocity of each particle when it is spawned in units per second.
        /// </summary>
        public FloatRange InitialSpeed
        {
            get
            {
                return mInitialSpeed;
            }
            set
            {
                mInitialSpeed = value;
            }
        }

        /// <summary>
        /// Velocity change of a particle in units per second squared.
        /// </summary>
        public FloatRange Acceleration
        {
            get
            {
                return mAcceleration;
            }
            set
            {
                mAcceleration = value;
            }
        }

        /// <summary>
        /// How fast the initial offset of a particle will rotate, in radians per second.
        /// </summary>
        public FloatRange RotationSpeed
        {
            get
            {
                return mRotationSpeed;
            }
            set
            {
                mRotationSpeed = value;
            }
        }

        public string SystemName { get { return mSystemName; } set { mSystemName = value; } }

        /// <summary>
        /// How long particles should live for.
        /// </summary>
        public FloatRange Lifetime { get { return mLifetime; } set { mLifetime = value; } }
        /// <summary>
        /// How large particles should be.
        /// </summary>
        public FloatRange Scale { get { return mScale; } set { mScale = value; } }

        /// <summary>
        /// Where particles should spawn around the spawn location.
        /// </summary>
        public FloatRange InitialOffset { get { return mInitialOffset; } set { mInitialOffset = value; } }

        /// <summary>
        /// Which angle particles should move towards by default.
        /// </summary>
        public FloatRange InitialRotation { get { return mInitialRotation; } set { mInitialRotation = value; } }

        ParticleSystemCoordinateSystem m_eCoordinateSystem = ParticleSystemCoordinateSystem.World;
        public ParticleSystemCoordinateSystem CoordinateSystem
        {
            get { return m_eCoordinateSystem; }
            set { m_eCoordinateSystem = value; }
        }

        ParticleSystemDepth m_eDepth = ParticleSystemDepth.Depth2D;
        public ParticleSystemDepth Depth
        {
            get { return m_eDepth; }
            set { m_eDepth = value; }
        }

        public int FreeParticleCount { get { return mFreeParticles.Count; } }
        /// <summary>
        /// Counts pooled particles that are not waiting in the free queue.
        /// </summary>
        public int ActiveParticleCount { get { return mParticles.Length - FreeParticleCount; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Blank constructor.
        /// </summary>
        public ParticleSystem()
        {
        }

        /// <summary>
        /// Initializes a new instance of ParticleSystem.
        /// </summary>
        public ParticleSystem( Game game )
        {
        }

        #endregion

        public void Initialize()
        {
            CreateParticlePool();
        }

        #region Pool Methods

        protected void CreateParticlePool()
        {
            // Allocates for the worst case so a full set of effects never runs out of particles.
            mParticles = new Particle[ mHowManyEffects * mNumParticles.Max ];

            // create the list of free particles
            mFreeParticles = new Queue<Particle>( mHowManyEffects * mNumParticles.Max );

            // initialize the list of free particles
            for( int i = 0; i < mParticles.Length; ++i )
            {
                // Only Depth2D fills a slot; any other depth leaves the slot null, and Update and
                // Draw will then fail on it.
                switch( m_eDepth )
                {
                    case ParticleSystemDepth.Depth2D:
                        mParticles[ i ] = new Particle2D();
                        break;
                }

                mFreeParticles.Enqueue( mParticles[ i ] );
            }
        }

        /// <summary>
        /// Empties the free queue and enqueues every particle once, including ones already free.
        /// </summary>
        public void FreeAllParticles()
        {
            mFreeParticles.Clear();
            for( int i = 0; i < mParticles.Length; ++i )
            {
                mParticles[ i ].FreeParticle();
                mFreeParticles.Enqueue( mParticles[ i ] );
            }
        }

        #endregion

        #region Code for Loading/Drawing

        /// <summary>
        /// Same load as LoadContent; any failure leaves the texture null instead of throwing. The
        /// previous texture is not disposed: the content manager owns it and hands the same one
        /// back for the same name.
        /// </summary>
        public void ReloadTexture( bool bFromFile )
        {
            try
            {
                mTexture = null;

                string filenameToLoad = mTextureFilename;

                // The content pipeline loads assets by name without extension, so known image
                // suffixes are removed; "Spark.png" loads as "Spark".
                if( mTextureFilename.EndsWith( ".bmp", StringComparison.CurrentCultureIgnoreCase ) ||
                    mTextureFilename.EndsWith( ".jpg", StringComparison.CurrentCultureIgnoreCase ) ||
                    mTextureFilename.EndsWith( ".png", StringComparison.CurrentCultureIgnoreCase )
                    )
                {
                    // Cut off the filename extension.
                    filenameToLoad = filenameToLoad.Substring( 0, filenameToLoad.Length - 4 );
                }

                mTexture = GameCore.mContent.Load<Texture2D>( filenameToLoad );
                // Centres the draw origin on the texture, for example 64 by 32 gives an origin of
                // 32, 16; this replaces any TextureOrigin already set.
                mOrigin.X = mTexture.Width / 2;
                mOrigin.Y = mTexture.Height / 2;
            } 
            catch( Exception )
            {
                mTexture = null;
            }
        }

        /// <summary>
        /// Throws only when no filename is set; a failed load is swallowed and leaves the texture
        /// null.
        /// </summary>
        public void LoadContent()
        {
            if( string.IsNullOrEmpty( mTextureFilename ) )
            {
                string message = "textureFilename wasn't set properly, so the particle system " +
                    "doesn't know what texture to load. Make sure your particle system's " +
                    "InitializeConstants function properly sets textureFilename.";
                throw new InvalidOperationException( message );
            }

            try
            {
                // Load the texture.
                string filenameToLoad = mTextureFilename;

                if( mTextureFilename.EndsWith( ".bmp", StringComparison.CurrentCultureIgnoreCase ) ||
                    mTextureFilename.EndsWith( ".jpg", StringComparison.CurrentCultureIgnoreCase ) ||
                    mTextureFilename.EndsWith( ".png", StringComparison.CurrentCultureIgnoreCase )
                    )
                {
                    // Cut off the filename extension.
                    filenameToLoad = filenameToLoad.Substring( 0, filenameToLoad.Length - 4 );
                }

                mTexture = GameCore.mContent.Load<Texture2D>( filenameToLoad );
                mOrigin.X = mTexture.Width / 2;
                mOrigin.Y = mTexture.Height / 2;
            }
            catch( Exception )
            {
                mTexture = null;
            }
        }

        protected void UnloadContent()
        {
            if( mTexture != null )
                mTexture.Dispose();

            mTexture = null;
        }

        /// <summary>
        /// Initializes a particle's constants. Can be overriden for more features.
        /// If overriding, make sure the user knows that this system uses a particle class
        /// that derives from LorlaRix.Graphics.Particle
        /// </summary>
        protected virtual void InitializeParticle( Particle p, Vector2 where )
        {
            // Get the random constants.
            Vector2 direction = PickRandomDirection();
            float particleSpeed = mInitialSpeed.RandomValueInRange();
            float particleAcceleration = mAcceleration.RandomValueInRange();
            float particleLifetime = mLifetime.RandomValueInRange();
            float particleScale = mScale.RandomValueInRange();
            float particleRotationSpeed = mRotationSpeed.RandomValueInRange();
            float particleOffset = mInitialOffset.RandomValueInRange();
            float initialRotation = mInitialRotation.RandomValueInRange();

            // Each channel is drawn independently between the min and max colors, so the spawned
            // color need not lie on the line between them.
            Color color = new Color( (byte)UtilityFunctions.GenerateRandomBetween( mMinColor.R, mMaxColor.R ), (byte)UtilityFunctions.GenerateRandomBetween( mMinColor.G, mMaxColor.G ), (byte)UtilityFunctions.GenerateRandomBetween( mMinColor.B, mMaxColor.B ), (byte)UtilityFunctions.GenerateRandomBetween( mMinColor.A, mMaxColor.A ) );

            // Create the particle.
            p.Initialize( where + ( particleOffset * direction ), particleSpeed * direction, particleAcceleration * direction, particleLifetime, particleScale, particleRotationSpeed, initialRotation );
            // Set after Initialize so the color is not overwritten by it.
            p.mColor = color;
        }

        /// <summary>
        /// Spawns one burst at most every DelayTime seconds; when the pool runs dry the burst is
        /// cut short without error.
        /// </summary>
        public void AddParticles( Vector2 where )
        {
            // Exit out if we're supposed to wait between the adding of particles.
            if( mTimeSinceLastAdd < mDelayTime )
                return;

            // The number of particles we want for this effect.
            int particleCount = mNumParticles.RandomValueInRange();

            // Add the particles.
            for( int i = 0; i < particleCount && mFreeParticles.Count > 0; ++i )
            {
                // Grab a particle from the freeParticles queue, and Initialize it.
                Particle p = mFreeParticles.Dequeue();
                InitializeParticle( p, where );
            }

            // Reset the time since last add.
            mTimeSinceLastAdd = 0f;
        }

        /// <summary>
        /// Angle is uniform over a full circle, and cos and sin turn it into a unit vector.
        /// </summary>
        protected virtual Vector2 PickRandomDirection()
        {
            // Pick a random direction with which to propel particles away from the specified location.
            float direction = UtilityFunctions.GenerateRandomBetween( 0, MathHelper.TwoPi );

            // Return the direction as a unit vector.
            return new Vector2( (float)Math.Cos( direction ), (float)Math.Sin( direction ) );
        }

        /// <summary>
        /// Gets the name of the system.
        /// </summary>
        /// <returns>The name of the system.</returns>
        public override string ToString()
        {
            return SystemName;
        }

        public void Update( GameTime gameTime )
        {
            // Go through all of the particles.
            for( int i = 0; i < mParticles.Length; ++i )
            {
                // Get a single particle.
                Particle p = mParticles[ i ];

                // If the particle is active, update it.
                if( p.bIsActive )
                {
                    // A particle that expires here returns to the free queue exactly once, on the
                    // frame it goes inactive.
                    p.Update( gameTime );

                    // If the particle is no longer active, enqueue it.
                    if( !p.bIsActive )
                        mFreeParticles.Enqueue( p );
                }
            }

            // Increase the time since the last AddParticles.
            mTimeSinceLastAdd += (float)gameTime.ElapsedGameTime.TotalSeconds;
        }

        /// <summary>
        /// Grows from 75% of the particle's scale at spawn to 100% at the end of its life.
        /// </summary>
        public virtual float GetParticleScale( Particle p, float normalizedLifetime )
        {
            return p.Scale * ( 0.75f + 0.25f * normalizedLifetime );
        }

        public virtual Color GetParticleColor( Particle p, float normalizedLifetime )
        {
            // Parabola that is 0 at birth and death and peaks at 1 halfway, for example 0.25 of
            // the way through gives 0.75.
            float fadeInAndOut = 4f * normalizedLifetime * ( 1f - normalizedLifetime );

            return new Color(
                             p.mColor.R,
                             p.mColor.G,
                             p.mColor.B,
                             (byte)( fadeInAndOut * p.mColor.A )
                             );
        }

        public void Draw( GameTime gameTime )
        {
            // One batch per system so its own blend mode applies; this must not be called while
            // another Begin on the shared batch is still open.
            GameCore.mSpriteBatch.Begin( mSpriteBlendMode, SpriteSortMode.Deferred, SaveStateMode.None );

            for( int i = 0; i < mParticles.Length; ++i )
            {
                // Get the current particle.
                Particle p = mParticles[ i ];

                // Skip the particle if it isn't active.
                if( !p.bIsActive )
                    continue;

                // Get the color and scale of the particle.
                float timeAlive = p.TimeSinceStart;
                // 0 at spawn and 1 at the end of the particle's lifetime.
                float normalizedLifetime = timeAlive / p.Lifetime;

                Color color = GetParticleColor( p, normalizedLifetime );
                float scale = GetParticleScale( p, normalizedLifetime );

                // Draw the particle.
                p.Draw( color, scale, mOrigin, mTexture, CoordinateSystem );
            }

            GameCore.mSpriteBatch.End();
        }

        #region Saving/Loading
        public bool SaveToFile( string filename )
        {
            Stream stream = null;

            try
            {
                // Open a file
                stream = File.Create( filename );

                // The whole public surface is written as XML, including the range structs and
                // colors.
                XmlSerializer serializer = new XmlSerializer( typeof( ParticleSystem ) );
                serializer.Serialize( stream, this );
                stream.Close();

                return true;
            }
            catch
            {
                if( stream != null )
                    stream.Close();

                return false;
            }
        }

        public bool SaveToStream( Stream stream )
        {
            if( stream == null )
                return false;

            try
            {
                XmlSerializer serializer = new XmlSerializer( typeof( ParticleSystem ) );
                serializer.Serialize( stream, this );

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a new ParticleSystem loaded from the filename.
        /// </summary>
        /// <param name="filename">The full filename including path.</param>
        /// <returns>
        /// Returns a loaded ParticleSystem or null if it failed to load.
        /// </returns>
        public static ParticleSystem LoadFromFile( string filename )
        {
            System.IO.Stream stream = null;

            try
            {
                // Lets the range setters take XML values in document order without clamping; the
                // flags are reset on both success and failure.
                IntRange.ms_bIgnoreBounds = true;
                FloatRange.ms_bIgnoreBounds = true;

                // Open a file
                stream = File.OpenRead( filename );

                XmlSerializer serializer = new XmlSerializer( typeof( ParticleSystem ) );
                XmlReaderSettings settings = new XmlReaderSettings();
                // No resolver, so the document cannot pull in external entities or DTDs.
                settings.XmlResolver = null;
                ParticleSystem ps = (ParticleSystem)serializer.Deserialize( XmlReader.Create( stream, settings ) );
                stream.Close();

                // Every failure returns null and restores the flags; the result has no pool or
                // texture until Initialize and LoadContent are called.
                IntRange.ms_bIgnoreBounds = false;
                FloatRange.ms_bIgnoreBounds = false;

                return ps;
            }
            catch
            {
                if( stream != null )
                    stream.Close();

                IntRange.ms_bIgnoreBounds = false;
                FloatRange.ms_bIgnoreBounds = false;

                return null;
            }
        }

        public static ParticleSystem LoadFromStream( Stream stream )
        {
            if( stream == null )
                return null;

            try
            {
                // Same as LoadFromFile, but the stream is left open for its owner.
                IntRange.ms_bIgnoreBounds = true;
                FloatRange.ms_bIgnoreBounds = true;

                XmlSerializer serializer = new XmlSerializer( typeof( ParticleSystem ) );
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.XmlResolver = null;
                ParticleSystem ps = (ParticleSystem)serializer.Deserialize( XmlReader.Create( stream, settings ) );

                IntRange.ms_bIgnoreBounds = false;
                FloatRange.ms_bIgnoreBounds = false;

                return ps;
            }
            catch
            {
                IntRange.ms_bIgnoreBounds = false;
                FloatRange.ms_bIgnoreBounds = false;

                return null;
            }
        }
        #endregion
        #endregion
    }
}
