/*
 * A projectile that latches onto the damageable objects it hits through a fixed set of link slots,
 * instead of dealing impact damage. It then drains their health every frame while spending its own
 * energy. HitDamageableObject fills a free EMPLink slot and returns zero damage. Update applies
 * time-scaled damage through each live link, disables targets whose health reaches zero, shrinks
 * the ball as energy falls and destroys the EMP once energy runs out. ActivateProjectile resets
 * spin, energy, scale and every link, so a reused instance starts unlinked.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using LorlaRix;
using LorlaRix.Graphics;

namespace SwarmClasses
{
    public class EMP : Projectile
    {
        #region Properties

        public float mTimeSinceLastShock;

        /// <summary>
        /// Energy budget, reset to EMPMaxEnergy on activation and reduced by the damage dealt
        /// through each link; it also sets the ball's scale and the width of the link lines.
        /// </summary>
        public float mEnergy;

        /// <summary>
        /// Loaded in LoadContent and drawn inside the outer ball at five times the object scale.
        /// </summary>
        private Microsoft.Xna.Framework.Graphics.Model mInnerModel;

        /// <summary>
        /// Passed to the base ActivateProjectile overload; Update treats mDamage as a per-second
        /// rate.
        /// </summary>
        public const float DefaultDamage = 10f;

        public override GameGlobals.ProjectileClass ProjectileClass
        {
            get { return GameGlobals.ProjectileClass.EMP; }
        }

        public override float DefaultMuzzleVelocity
        {
            //overridable properties
            get { return 50f; }
        }

        public float mTimeUntilNextShock = 1f;

        /// <summary>
        /// The array length, EMPNumLinks, is the most targets one EMP can hold at once. A slot
        /// whose LinkedObject is null is free.
        /// </summary>
        public EMPLink[] mLinks = new EMPLink[GameGlobals.Settings.EMPNumLinks];

        #endregion Properties

        #region Methods

        public EMP()
        {
            //Gravity and acceleration constants
            this.mAcceleration.Y = -10.5f;

            // Every slot is created once here and reused, so later code only checks LinkedObject
            // and never the slot itself.
            for(int i = 0; i < mLinks.Length; i++)
            {
                mLinks[i] = new EMPLink(this);
            }
        }

        ///<summary>
        ///Prepare the particle for use.
        ///This is also where assignment of model properties
        /// such as trail and drag or gravity could go.
        ///</summary>
        public override void LoadContent()
        {
		    base.LoadContent();

            this.ObjectModel = GameCore.mContent.Load<Microsoft.Xna.Framework.Graphics.Model>("Content\\models\\empball");
            this.ObjectScale = 0.035f;
	        this.mColor = new Vector3(1.5f, 1.5f, 1.5f);

            mInnerModel = GameCore.mContent.Load<Microsoft.Xna.Framework.Graphics.Model>("Content\\models\\flakball");
		}

        public override void DestroyProjectile()
        {
            bIsAlive = false;
        }

        public override void ActivateProjectile()
        {
            // Next(0,2) yields 0 or 1, so the spin goes on X half the time and on Y or Z a quarter
            // each. The rate lies in [-3π, 3π) rad/s; for example, a draw of 0.5 gives 0.
            ActivateProjectile(DefaultDamage );

            //Some randomness, but mostly we want to start in a nice motion
            if (GameCore.mRandom.Next(0,2) == 0)
            {
                this.mRotationalVelocity.X = MathHelper.TwoPi * 3f * (float)GameCore.mRandom.NextDouble() - 3 * MathHelper.Pi;
            }
            else if (GameCore.mRandom.Next(0,2) == 0)
            {
                this.mRotationalVelocity.Y = MathHelper.TwoPi * 3f * (float)GameCore.mRandom.NextDouble() - 3 * MathHelper.Pi;
            }
            else
            {
                this.mRotationalVelocity.Z = MathHelper.TwoPi * 3f * (float)GameCore.mRandom.NextDouble() - 3 * MathHelper.Pi;
            }

            mEnergy = GameGlobals.Settings.EMPMaxEnergy;
            ObjectScale = 0.035f;

            // A pooled EMP may come back still linked to the targets of its last shot.
            for (int i = 0; i < mLinks.Length; i++)
            {
                mLinks[i].LinkedObject = null;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Time scaling makes the drain frame-rate independent: a damage of 10 at 1/60 s gives
            // about 0.167 per link per frame.
            float damageThisFrame = mDamage * (float)gameTime.ElapsedGameTime.TotalSeconds;

            bool linked = false;

            for (int i = 0; i < mLinks.Length; i++)
            {
                if (mLinks[i].LinkedObject != null)
                {
                    // Dead or disabled targets free their slot without taking damage, and they
                    // don't count toward linked or cost energy.
                    if (!mLinks[i].LinkedObject.bIsAlive || mLinks[i].LinkedObject.IsDisabled)
                    {
                        mLinks[i].LinkedObject = null;
                        continue;
                    }

                    linked = true;
                    mLinks[i].LinkedObject.Health -= damageThisFrame;
                    // Kills are credited to the EMP's owner rather than to the EMP itself.
                    mLinks[i].LinkedObject.mLastDamagingObject = this.mOwningObject;

                    //Mercy kill
                    if (mLinks[i].LinkedObject.Health <= 0)
                    {
                        // The shockwave takes a screen point, so the target's world centre is
                        // projected through the camera into the shared scratch vector.
                        GameGlobals.Globals.mGlobalVector2 = GameCore.mCamera.WorldToScreenLocation(mLinks[i].LinkedObject.ObjectBoundingSphere.Center);

                        //Create the shockwave for a nice effect
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(GameGlobals.Globals.mGlobalVector2, 
                            this, 0.25f, 0.5f, new Color(75, 75, 255));

                        mLinks[i].LinkedObject.Disable();
                        mLinks[i].LinkedObject = null;
                    }

                    // Energy is spent once per live link, so two targets drain it twice as fast. A
                    // target killed this frame still costs its share.
                    mEnergy -= damageThisFrame;
                    if (mEnergy <= 0)
                    {
                        DestroyProjectile();
                        GameGlobals.Globals.mGlobalVector2 = GameCore.mCamera.WorldToScreenLocation(ObjectBoundingSphere.Center);

                        //Create the shockwave for a nice effect
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(GameGlobals.Globals.mGlobalVector2,
                            this, 1.0f, 1.0f, new Color(75, 75, 255));
                        // Returning skips the remaining links and the scale update once the EMP is
                        // gone.
                        return;
                    }
                }
            }

            if (linked)
            {
                // Full energy gives .035 × 1 × .5 + .0175 = .035, half gives .02625, and the scale
                // nears .0175 at zero. The scale only changes on frames with a live link.
                ObjectScale = .035f * (mEnergy / GameGlobals.Settings.EMPMaxEnergy) * .5f + .0175f;
            }
        }

        public override float HitDamageableObject(Damageable damageableObject)
        {
            // An object already linked is not given a second slot.
            for (int i = 0; i < mLinks.Length; i++)
            {
                if (mLinks[i].LinkedObject != null)
                {
                    if (mLinks[i].LinkedObject == damageableObject)
                        return 0f;
                }
            }

            // The first free slot takes the object; if every slot is full the hit is ignored.
            // Damage comes only through Update, so this always returns 0.
            for (int i = 0; i < mLinks.Length; i++)
            {
                if (mLinks[i].LinkedObject == null)
                {
                    mLinks[i].LinkedObject = damageableObject;
                    break;
                }
            }

            return 0f;
        }

        public override void Draw()
        {
            for (int i = 0; i < mLinks.Length; i++)
            {
                if (mLinks[i].LinkedObject != null)
                {
                    // Draws the arc first, then a copy of the outer model on the target at 5% of
                    // its scale, spinning at half the EMP's rotation.
                    mLinks[i].Draw();
                    UtilityFunctions.DrawModel(base.ObjectModel, mLinks[i].LinkedObject.mPosition,
                        mRotation * .5f, mLinks[i].LinkedObject.ObjectScale * .05f, 0.9f,
                        new Color(125, 125, 255).ToVector3());
                }
            }

            // The inner model counter-spins at a quarter rate.
            UtilityFunctions.DrawModel(mInnerModel, mPosition,
                        mRotation * -.25f, this.ObjectScale * 5, 1f, Color.Blue.ToVector3());

            base.Draw();
        }

        #endregion Methods
    }
}
