/*
 * Drives a player tower that builds up over time, then fires its turrets and gains ranks from
 * kills. The constructor creates the health, reload and rank bars and calls BuildTurrets.
 * LoadContent then loads the models and bar textures and places each turret at the model's
 * TurretLoc bone. Each Update either advances construction, which Draw turns into a fade-in, or,
 * once the tower is built, shoots and updates the turrets. It then stacks the bars under the
 * health bar and promotes the tower when its kill count reaches a higher TowerRank. EMPTower swaps
 * the single turret for an EMP turret at the second tech level.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix;
using GameGlobals;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LorlaRix.Graphics;
using LorlaRix.Sensor;

namespace SwarmClasses
{
    public class TowerBase : Damageable
    {
        public enum TechLevel { Level1, Level2, Level3 };
        public float mBuildResourceCost;
        /// <summary>
        /// Build progress per second; with mBuildRequirement at 100, the default takes one second
        /// to finish.
        /// </summary>
        public float mBuildRate = 100;
        public float mBuildCurrent = 0f;
        public float mBuildRequirement = 100;
        public Model mConstructionModel;
        protected float mAngle = 0;
        /// <summary>
        /// Starts false, so the tower takes no damage and does not shoot until Update completes
        /// construction.
        /// </summary>
        protected bool bIsBuilt = false;

        protected TowerRank mRank = null;
        /// <summary>
        /// The kill count that Update compares against the TowerRank thresholds.
        /// </summary>
        public int mNumKills = 0;

        protected Model mNormalModel;
        protected Model mBuildModel;
        public GameObject mOwningObject = null;
        public TowerBase.TechLevel mTechLevel = TowerBase.TechLevel.Level1;

        public DamageTrackingBar mDamageBar;
        public TrackingBar mReloadBar;
        public TrackingBar mRankUpBar;

        public List<Turret> mTurrets = new List<Turret>(5);
        public float Angle
        {
            get
            {
                return mAngle;
            }
        }
        public bool IsBuilt
        {
            get
            {
                return bIsBuilt;
            }
            set
            {
                bIsBuilt = value;
                // Setting the flag also swaps the model, so the build and finished models stay in
                // step with the state.
                if (bIsBuilt)
                {
                    ObjectModel = mNormalModel;
                }
                else
                {
                    ObjectModel = mBuildModel;
                }
            }
        }
		
		public TowerRank Rank
        {
            get
            {
                return mRank;
            }
            set
            {
                mRank = value;
            }
        }
        
        public virtual void LoadContent()
        {
            // Only Level1 and Level2 load models here, and each loads one asset for both the
            // normal and the build model, so the swap in IsBuilt keeps the same look.
            if (mTechLevel == TechLevel.Level1)
            {
                mNormalModel = GameCore.mContent.Load<Model>(@"Content\models\towerbasesimple");
                mBuildModel = GameCore.mContent.Load<Model>(@"Content\models\towerbasesimple");
            }
            else if (mTechLevel == TechLevel.Level2)
            {
                mNormalModel = GameCore.mContent.Load<Model>(@"Content\models\towerbasetier2");
                mBuildModel = GameCore.mContent.Load<Model>(@"Content\models\towerbasetier2");
            }
            ObjectScale = 0.2f;
            ObjectModel = mBuildModel;

            foreach (Turret turret in mTurrets)
            {
                // The TurretLoc bone offset is multiplied by the tower's 0.2 scale so turrets sit
                // on the scaled model; this must follow the ObjectScale assignment above.
                turret.mPosition = mNormalModel.Bones["TurretLoc"].Transform.Translation * ObjectScale;
            }

            // The background and fill textures are assigned after LoadTextures, so LoadTextures
            // does not overwrite them.
            mDamageBar.LoadTextures();
            mDamageBar.BackgroundTexture = GameCore.mContent.Load<Texture2D>(@"Content\HUD\BarBaseSide");

            mReloadBar.LoadTextures();
            mReloadBar.BackgroundTexture = GameCore.mContent.Load<Texture2D>(@"Content\HUD\BarBaseSideThin");
            mReloadBar.FillTexture = GameCore.mContent.Load<Texture2D>(@"Content\HUD\BarBaseFillSideThin");

            mRankUpBar.LoadTextures();
            mRankUpBar.BackgroundTexture = GameCore.mContent.Load<Texture2D>(@"Content\HUD\BarBaseSideThin");
            mRankUpBar.FillTexture = GameCore.mContent.Load<Texture2D>(@"Content\HUD\BarBaseFillSideThin");

        }

        public TowerBase()
            : base()
        {

            mDamageBar = new DamageTrackingBar(this, new Point(100, 10));
            mDamageBar.mRotation = 0.0f;            
            // The X offset is minus half of the bar's 100-pixel width.
            mDamageBar.mPositionOffset = new Point(-50, 8);

            // The tower cannot take damage while under construction; Update turns this on when
            // building finishes.
            bIsDamageable = false;

            // BuildTurrets is virtual, so a subclass override runs here, before the subclass
            // constructor body; EMPTower's override therefore runs while mTechLevel is still
            // Level1.
            BuildTurrets();

            mReloadBar = new TrackingBar(Point.Zero, new Point(100, 5));
            mReloadBar.Max = 1.0f;
            mReloadBar.Min = 0.0f;
            mReloadBar.mCriticalColor = mReloadBar.mWarningColor = mReloadBar.mHealthyColor = Color.Orange;

            mRankUpBar = new TrackingBar(Point.Zero, new Point(100, 5));
            mRankUpBar.Max = 1.0f;
            mRankUpBar.Min = 0.0f;
            mRankUpBar.mCriticalColor = mRankUpBar.mWarningColor = mRankUpBar.mHealthyColor = Color.Magenta;

            ObjectBoundingRadiusPercentage = 4.0f;

        }
        public void SetAngle(float angle)
        {
            mAngle = angle;
            for (int iTurret = 0; iTurret < mTurrets.Count; ++iTurret)
            {
                Turret turret = mTurrets[iTurret];
                // Every turret gets the tower's angle, replacing any angle a turret was given on
                // its own.
                turret.Angle = Angle;
            }

        }
        public override float TakeDamage(float DamageAmount, GameObject damagingObject)
        {
            float retVal = base.TakeDamage(DamageAmount, damagingObject);

            // At or below half health, each hit adds smoke; for example, 40 of 100 health gives
            // 0.4. Above half, nothing is added.
            if (Health / mMaxHealth <= 0.50f)
            {
                // mGlobalVector2 is a shared scratch vector that holds the tower's screen position
                // for the particle call.
                Globals.mGlobalVector2 = GameCore.mCamera.WorldToScreenLocation(mPosition);
                Globals.mSmokePlumeSystem.AddParticles(Globals.mGlobalVector2, this);
            }

            return retVal;
        }
        public override void Destroy()
        {
            // The explosion and the smoke are placed at the tower's screen position before
            // base.Destroy runs.
            Globals.mGlobalVector2 = GameCore.mCamera.WorldToScreenLocation(mPosition);
            Globals.mExplosionSystem.AddParticles(Globals.mGlobalVector2, this);
            Globals.mExplosionSmokeSystem.AddParticles(Globals.mGlobalVector2, this);

            Sounds.PlayCue(Sounds.Tower.Destroyed);

            // Destroying a Factory vibrates the pad at full strength; other towers use 0.75 for
            // the first two values and the same last value.
            if (this is Factory)
            {
                SensorXNAGamePad.SetVibration(Globals.mPlayer.mPlayerIndex, 1.0f, 1.0f, 1.0f);
            }
            else
            {
                SensorXNAGamePad.SetVibration(Globals.mPlayer.mPlayerIndex, 0.75f, 0.75f, 1.0f);
            }

            base.Destroy();
        }

        public override void Draw()
        {
            if (!bIsBuilt)
            {
                // While building, opacity tracks progress, e.g. 30 of 100 gives alpha 0.3. The
                // turrets copy this alpha below, so they fade in with the tower.
                mAlpha = mBuildCurrent / mBuildRequirement;
            }
            else
            {
                mAlpha = 1f;
            }
            for (int iTurret = 0; iTurret < mTurrets.Count; ++iTurret)
            {
                Turret turret = mTurrets[iTurret];
                turret.mAlpha = mAlpha;
                turret.Draw();
            }
            base.Draw();
        }
        public virtual void DrawAimingLines()
        {
            for (int iTurret = 0; iTurret < mTurrets.Count; ++iTurret)
            {
                Turret turret = mTurrets[iTurret];
                turret.DrawAimingLine();
            }
        }
        public override void Update(GameTime gameTime)
        {
            if (!IsBuilt)
            {
                // Progress is scaled by frame time, so build speed does not depend on the frame
                // rate.
                mBuildCurrent += mBuildRate * (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (mBuildCurrent >= mBuildRequirement)
                {
                    IsBuilt = true;
                    bIsDamageable = true;
                    // Clamping keeps progress from exceeding the requirement after a long frame.
                    mBuildCurrent = mBuildRequirement;
                }
            }
            else if (IsBuilt)
            {
                // Because this is an else branch, the frame that completes construction does not
                // shoot; firing starts on the next Update.
                ShootTurrets();
                for (int iTurret = 0; iTurret < mTurrets.Count; ++iTurret)
                {
                    Turret turret = mTurrets[iTurret];
                    turret.Update(gameTime);
                }
            }
            
            base.Update(gameTime);
            
            #region Update Health Bar
            mDamageBar.Update(gameTime);
            #endregion

            #region Update Reload Bar
            if (mTurrets.Count > 0)
            {
                // Only the first turret drives the bar: 0.2 s since its last shot with a 0.4 s
                // reload shows 0.5.
                mReloadBar.Current = mTurrets[0].mTimeSinceLastShot / mTurrets[0].ReloadTime;
                // The reload bar sits under the health bar, and the rank bar under the reload bar.
                mReloadBar.mPosition = new Point(mDamageBar.mPosition.X, mDamageBar.mPosition.Y + mDamageBar.mSize.Y);
                mReloadBar.Update(gameTime);
            }
            #endregion

            #region Update Rank Bar
            if (mRank != null && !(this is Factory))
            {
                if (mRank.NextRank != null)
                {
                    // Shows progress between the current and the next rank thresholds; with
                    // thresholds of 5 and 15 and 10 kills, the bar shows 0.5.
                    mRankUpBar.Current = (float)(mNumKills - mRank.RequiredKills) / (float)(mRank.NextRank.RequiredKills - mRank.RequiredKills);
                }
                else  //If we're maxed out, set it to full
                {
                    mRankUpBar.Current = 1f;
                }
                mRankUpBar.mPosition = new Point(mDamageBar.mPosition.X, mDamageBar.mPosition.Y + mDamageBar.mSize.Y + mReloadBar.mSize.Y);
                mRankUpBar.Update(gameTime);
            }
            #endregion

            #region Check for new ranks
            // A rank replaces the current one only if its threshold is reached and is higher, so
            // the tower ends at the highest reached rank whatever the list order. How many
            // promotions, and so how many 50-point health boosts, happen in one frame depends on
            // that order.
            for (int i = 0; i < TowerRank.TowerRanks.Count; ++i)
            {
                TowerRank rank = TowerRank.TowerRanks[i];

                int kills = mNumKills;

                if (kills >= rank.RequiredKills)
                {
                    if (mRank == null || mRank.RequiredKills < rank.RequiredKills)
                    {
                        mRank = rank;
                        // Each promotion to a rank with a damage bonus raises both the maximum and
                        // the current health by 50.
                        if (mRank.DamageBonusPercentage > 0f)
                        {
                            this.mMaxHealth += 50f;
                            this.Health += 50f;
                        }

                        for (int iTurret = 0; iTurret < mTurrets.Count; ++iTurret)
                        {
                            Turret turret = mTurrets[iTurret];
                            // The turret bonus is replaced by the new rank's percentage, not added
                            // to the previous one.
                            turret.mProjectileDamageBonusPercentage = mRank.DamageBonusPercentage;
                        }
                    }
                }

            }
            #endregion
        }
        public virtual bool ShootTurrets()
        {
            bool shotFired = false;
            for (int iTurret = 0; iTurret < mTurrets.Count; ++iTurret)
            {
                Turret turret = mTurrets[iTurret];
                // The enemy check runs for each turret; with no enemies on screen, no turret
                // shoots and false is returned.
                if (EnemyManager.AreEnemiesOnScreen())
                {
                    // A non-null result from Shoot counts as a shot fired; Update ignores the
                    // returned flag.
                    if (turret.Shoot() != null)
                    {
                        shotFired = true;
                    }
                }
            }
            return shotFired;
        }
        public virtual void BuildTurrets()
        {
            // Clearing first makes repeated calls replace the turret set instead of adding to it.
            mTurrets.Clear();

            Turret turret = new Turret(this, ObjectOwner.Player);
            turret.bRandomizeFirstShot = false;
            turret.bIsDrawn = true;
            turret.ObjectModel = GameCore.mContent.Load<Model>(@"Content\models\mgturret");
            turret.ObjectScale = 1.0f;
            turret.mMuzzleEndPointOffset = new Vector3(15, 0, 0);
            turret.Direction = new Vector2(0, 1);
            turret.mMuzzleVelocity = 100;
            // The time between shots, which also sets the scale of the reload bar.
            turret.ReloadTime = 0.4f;
            mTurrets.Add(turret);
        }
    }

    public class EMPTower : TowerBase
    {
        public EMPTower()
            : base()
        {
            // Set after the base constructor, so it affects LoadContent's model choice but not the
            // BuildTurrets call made during construction.
            mTechLevel = TechLevel.Level2;
        }
        public override void BuildTurrets()
        {
            mTurrets.Clear();

            EMPTurret turret = new EMPTurret(this, ObjectOwner.Player);
            // This turret loads its own content here, during construction, while the base turret
            // is given its model directly.
            turret.LoadContent();
            turret.ReloadTime = Settings.EMPReloadTime;
            turret.Angle = 0;
            turret.bIsDrawn = true;
            turret.mProjectileDamage = Settings.EMPTowerDamage;

            mTurrets.Add(turret);
        }
    }
}
