/*
 * Holds game-wide state in static fields that any code can read and write: the players and boss,
 * score and resources, towers, factories and build slots, shared textures and effects, the
 * particle systems, the current game state, high scores and config. Init builds the seven particle
 * systems and LoadContent loads the textures. Both must run before the particle draw, update and
 * clear methods, because those call into every system and the fields are null until then. The
 * second namespace block holds enums for enemy, projectile, ownership and special-ability kinds.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using LorlaRix;
using LorlaRix.GUI;
using SwarmClasses;

namespace GameGlobals
{
    public static class Globals
    {
        public static PlayerIndex mPlayer1Index = PlayerIndex.One;

        public static Player mPlayer = null;
        public static Player mPlayer2 = null;

        public static Boss mBoss = null;

        public static float mScore = 0;
        /// <summary>
        /// Both resource values start at 100 when the class is first touched; Init and LoadContent
        /// do not reset them.
        /// </summary>
        public static float mResources = 100;
        public static float mResources2 = 100;

        public static Damageable mSpecialShieldObject = null;
        /// <summary>
        /// The tower and factory arrays stay null until some code assigns them.
        /// </summary>
        public static TowerBase[] mTowers = null;
        public static Factory[] mFactories = null;

        /// <summary>
        /// Eleven is only the starting capacity; the list grows past it as more objects are added.
        /// </summary>
        public static List<Damageable> mPlayerObjects = new List<Damageable>(11);

        /// <summary>
        /// Both vectors are static and mutable, so a write from any caller is seen by every other
        /// caller.
        /// </summary>
        public static Vector2 mGlobalVector2 = new Vector2(0,0);
        public static Vector3 mGlobalVector3 = new Vector3(0, 0, 0);

        /// <summary>
        /// Null until assigned, while both active-slot values start at 0.
        /// </summary>
        public static BuildSlot[] mBuildSlots = null;
        public static int mActiveBuildSlot = 0;
        public static int mActiveBuildSlot2 = 0;

        public static int mNumCollisionChecks = 0;

        static public bool bSoundMuted = false;
        static public bool bIsPaused = false;

        static public bool bDrawBoundingSpheres = false;
        static public int mFramesPerSecond = 0;

        /// <summary>
        /// These textures stay null until LoadContent runs.
        /// </summary>
        static public Texture2D mWhiteTexture = null;
        static public Texture2D mHealthTexture = null;
        static public Texture2D mHealthBorderTexture = null;

        /// <summary>
        /// LoadContent does not set these effects or the waterfall texture, so they stay null until
        /// other code assigns them.
        /// </summary>
        static public Effect mRefractionEffect = null;
        static public Effect mDisappearEffect = null;

        static public Texture2D mWaterfallTexture = null;

        

        static public TowerBase mClosestPlayerObject = null;
        public static TowerBase mClosestPlayerObject2 = null;

        

        /// <summary>
        /// Created only by Init; every particle method here calls into all seven, so calling one
        /// before Init throws a NullReferenceException.
        /// </summary>
        static public ExplosionParticleSystem mExplosionSystem;
        static public ExplosionSmokeParticleSystem mExplosionSmokeSystem;
        static public SmokePlumeParticleSystem mSmokePlumeSystem;
        static public LaserHitParticleSystem mLaserHitParticleSystem;
        static public ShockWaveParticleSystem mShockWaveParticleSystem;
        static public FireParticleSystem mFireParticleSystem;
        static public PoisonCloudParticleSystem mPoisonCloudParticleSystem;

        static public GameState mCurrentGameState = GameState.None;

        /// <summary>
        /// ControlResizingFader.Animate casts its animated control to Label, so the control this
        /// fader animates has to be a Label.
        /// </summary>
        static public ControlResizingFader mCountDownResizingFader = null;

        static public HighScores mHighScores = null;

        static public GameConfig mGameConfig = null;

        /// <summary>
        /// Each system is built with the shared game object and a size value, then initialized at
        /// once; calling Init again replaces all seven, and the old systems are no longer reachable
        /// through these fields.
        /// </summary>
        public static void Init()
        {
            mExplosionSystem = new ExplosionParticleSystem(GameCore.mGame, 40);
            mExplosionSystem.Initialize();

            mExplosionSmokeSystem = new ExplosionSmokeParticleSystem(GameCore.mGame, 120);
            mExplosionSmokeSystem.Initialize();

            mSmokePlumeSystem = new SmokePlumeParticleSystem(GameCore.mGame, 20);
            mSmokePlumeSystem.Initialize();

            mLaserHitParticleSystem = new LaserHitParticleSystem(GameCore.mGame, 40);
            mLaserHitParticleSystem.Initialize();

            mShockWaveParticleSystem = new ShockWaveParticleSystem(GameCore.mGame, 20);
            mShockWaveParticleSystem.Initialize();

            mFireParticleSystem = new FireParticleSystem(GameCore.mGame, 200);
            mFireParticleSystem.Initialize();

            mPoisonCloudParticleSystem = new PoisonCloudParticleSystem(GameCore.mGame, 400);
            mPoisonCloudParticleSystem.Initialize();
        }
        
        public static void LoadContent()
        {
            // The white texture is loaded first because the next line hands it to
            // Control.DefaultTexture, so both refer to the same texture object.
            mWhiteTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\1x1white");
            Control.DefaultTexture = mWhiteTexture;

            mHealthTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\healthplus");
            mHealthBorderTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\healthplusborder");
        }

        

        /// <summary>
        /// Draws with GameCore.mGameTime rather than a passed time; the draw order differs from the
        /// update and clear order, and changing it changes which systems are drawn after which.
        /// </summary>
        public static void DrawParticleSystems()
        {
            mSmokePlumeSystem.Draw(GameCore.mGameTime);
            mExplosionSmokeSystem.Draw(GameCore.mGameTime);
            mPoisonCloudParticleSystem.Draw(GameCore.mGameTime);
            mShockWaveParticleSystem.Draw(GameCore.mGameTime);
            mLaserHitParticleSystem.Draw(GameCore.mGameTime);
            mExplosionSystem.Draw(GameCore.mGameTime);
            mFireParticleSystem.Draw(GameCore.mGameTime);
        }

        /// <summary>
        /// The systems stay assigned after their particles are freed, so drawing and updating
        /// afterwards needs no second Init.
        /// </summary>
        public static void ClearParticleSystems()
        {
            mSmokePlumeSystem.FreeAllParticles();
            mExplosionSmokeSystem.FreeAllParticles();
            mLaserHitParticleSystem.FreeAllParticles();
            mExplosionSystem.FreeAllParticles();
            mShockWaveParticleSystem.FreeAllParticles();
            mFireParticleSystem.FreeAllParticles();
            mPoisonCloudParticleSystem.FreeAllParticles();
        }

        public static void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Advances all seven systems with the caller's time, unlike DrawParticleSystems, which
        /// reads GameCore.mGameTime.
        /// </summary>
        public static void UpdateParticleSystems(GameTime gameTime)
        {
            mSmokePlumeSystem.Update(gameTime);
            mExplosionSmokeSystem.Update(gameTime);
            mLaserHitParticleSystem.Update(gameTime);
            mExplosionSystem.Update(gameTime);
            mShockWaveParticleSystem.Update(gameTime);
            mFireParticleSystem.Update(gameTime);
            mPoisonCloudParticleSystem.Update(gameTime);
        }
    }
}

namespace GameGlobals
{
	/// <summary>
	/// Count is last, so its value, 10, equals the number of parameters above it; new members must
	/// go before Count to keep that true.
	/// </summary>
	public enum EnemyCustomParameter
	{
		TeleportDelay,
		TeleportTime,
		LaserShootDuration,
		LaserSize,
		LaserColor,
        SuiciderStartPosition,
        SuiciderDamage,
        ScoreContribution,
        EnergyContribution,
        ResourceContribution,
		Count
	}

	/// <summary>
	/// EnemyFormation builds a TeleportingShip, CubeFighter or SpiralFighter simulation ship for
	/// those three classes and a plain EnemyShip for every other one.
	/// </summary>
	public enum EnemyShipClass
	{
		Base,
		TeleportingShip,
		CubeFighter,
		SpiralFighter,
        CubeReloaded,
        Suicider,
        Napalmer,
        Boss,
		Count
	}

	/// <summary>
	/// EnemyFormation gives its simulation ship TargetNone so it aims at nothing; Count has the
	/// value 13, the number of profiles above it.
	/// </summary>
	public enum EnemyTargetingProfile
	{
		// Ground based
		TargetBelow,

		// Tower based
		TargetClosestTower,
		TargetWeakestTower,
		TargetRandomTower,

		// Factory based
		TargetClosestFactory,
		TargetWeakestFactory,
		TargetRandomFactory,

		// PlayerObject based
		TargetRandomPlayerObject,
		TargetClosestPlayerObject,
		TargetWeakestPlayerObject,
		TargetPlayer,

		// Misc
		TargetRandomPoint,
		TargetNone,
		Count
	}

	/// <summary>
	/// Unlike the other enums in this block, this one ends with None and has no Count member.
	/// </summary>
	public enum ObjectOwner
	{
		Player,
		Enemy,
		None
	}

	/// <summary>
	/// Count is 3 here, the number of specials above it.
	/// </summary>
	public enum PlayerSpecial
	{
		KillAllEnemies,
		RegenAllTowers,
		ShieldAll,
		Count
	}

	/// <summary>
	/// Count is 10 here, again equal to the number of members before it.
	/// </summary>
	public enum ProjectileClass
	{
		Base,
		Missile,
		HomingMissile,
		Laser,
		Flak,
		EMP,
		EnemyBase,
		Spread,
        NapalmBomb,
        Plague,
		Count
	}
}
