/*
 * Provides a gun that rides on a parent object, aims in the XY plane and fires either pooled
 * projectiles or a continuous laser. Its position is the parent's final position plus its own
 * offset, and its muzzle is a rotated offset from that position. The Direction, Angle and
 * TargetPoint setters keep mDirection, mAngle and the aiming line in step. Update advances the
 * reload timer and re-aims at a live target each frame. While the laser fires, Update also applies
 * per-second damage. Shoot consumes the ready flag that Update sets.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LorlaRix;
using GameGlobals;
using LorlaRix.Graphics;

namespace SwarmClasses
{
    public class Turret : GameObject
    {
        #region MEMBERS

        public ObjectOwner mObjectOwner = ObjectOwner.None;

        #region Position + Orientation
        public bool bIsDrawn = false;
        public GameObject mParentObject = null;
        /// <summary>
        /// The muzzle offset is in the turret's local frame, and MuzzleEndPoint rotates it about Z
        /// by mAngle.
        /// </summary>
        public Vector3 mMuzzleEndPointOffset = new Vector3(0, 0, 0);
        /// <summary>
        /// A value of 0 or less keeps the projectile's own damage, or Laser.DefaultDamage for
        /// lasers.
        /// </summary>
        public float mProjectileDamage = -1;
        /// <summary>
        /// This is a fraction added on top of damage, so 0.2 adds 20%.
        /// </summary>
        public float mProjectileDamageBonusPercentage = 0;
        /// <summary>
        /// A value of 0 or less falls back to the projectile's DefaultMuzzleVelocity.
        /// </summary>
        public float mMuzzleVelocity = -1;
        private Vector2 mDirection = new Vector2(0, -1);
        private float mAngle = LorlaRix.UtilityFunctions.RadiansFromDegrees(270);
        private Vector3 mTargetPoint = Vector3.Zero;
        #endregion
        #region Geometry For Collision
        public bool bRandomizeFirstShot = true;
        #endregion
        #region Combat
        private GameObject mTargetObject = null;
        public float mTimeSinceLastShot = 0;
        public bool bCanShoot = false;
        /// <summary>
        /// When set and no target object exists, Update reassigns TargetPoint each frame, so the
        /// aim follows the point as the parent moves.
        /// </summary>
        public bool bLockTargetPoint = false;
        public Laser mLaser = null;
        protected float mReloadTime = 1.0f;
       
        private GameGlobals.ProjectileClass mProjectileClass = GameGlobals.ProjectileClass.Base;
        public GameGlobals.ProjectileClass ProjectileClass
        {
            get { return mProjectileClass; }
            // Only the Laser class gets a Laser instance. Update, Draw and DrawAimingLine
            // dereference mLaser only after checking for that class.
            set
            {
                mProjectileClass = value;
                if(mProjectileClass == ProjectileClass.Laser)
                {
                    mLaser = new Laser(this);
                }
                else
                {
                    mLaser = null;
                }
            }
        }
        public float ReloadTime
        {
            get
            {
                return mReloadTime;
            }
            set
            {
                mReloadTime = value;
                // With a reload of 2.0 and a random draw of 0.25, the timer starts at 0.5, so the
                // first shot comes 1.5 seconds later. This staggers turrets that share a reload
                // time.
                if(bRandomizeFirstShot)
                {
                    mTimeSinceLastShot = ((float)GameCore.mRandom.NextDouble()) * mReloadTime;
                    bCanShoot = false;
                }
            }
        }
        #region Various XNA Stuff
        public bool bUpdateAimingLine = true;
        
        public override Vector3 FinalPosition
        {
            // With no parent, this is just mPosition. Otherwise it is the parent's FinalPosition
            // plus mPosition.
            get
            {
                Vector3 final = new Vector3(0, 0, 0);
                if (mParentObject != null)
                {
                    final.X = mParentObject.FinalPosition.X;
                    final.Y = mParentObject.FinalPosition.Y;
                    final.Z = mParentObject.FinalPosition.Z;
                }
                final.X += mPosition.X;
                final.Y += mPosition.Y;
                final.Z += mPosition.Z;
                return final;
            }
        }
        public Vector3 MuzzleEndPoint
        {
            get
            {
                // With angle 0 and offset (8, -1.3, 0), the result is FinalPosition + (8, -1.3,
                // 0).
                return Vector3.Transform(this.mMuzzleEndPointOffset, Matrix.CreateRotationZ(mAngle)) + FinalPosition;
            }
        }

        public Vector2 Direction
        {
            get
            {
                return mDirection;
            }
            set
            {
                mDirection = value;
                mAngle = UtilityFunctions.GetAngleOfVector(mDirection);
                UpdateAimingLine();
            }
        }
        public float Angle
        {
            get
            {
                // The public angle is a quarter turn behind the stored mAngle. The setter adds 90
                // degrees back and recomputes mDirection from it.
                return mAngle - LorlaRix.UtilityFunctions.RadiansFromDegrees(90);
            }
            set
            {
                mAngle = value + LorlaRix.UtilityFunctions.RadiansFromDegrees(90); 
                LorlaRix.UtilityFunctions.GetVectorOfAngle(mAngle, ref mDirection);
                UpdateAimingLine();
            }
        }

        public Vector3 TargetPoint
        {
            get { return mTargetPoint; }
            set
            {
                mTargetPoint = value;
                // Only X and Y of the difference are used, so the turret aims in the plane. The
                // shared Globals vector serves as scratch before being copied into Direction.
                Vector3 newDir = mTargetPoint - FinalPosition;
                Globals.mGlobalVector2.X = newDir.X;
                Globals.mGlobalVector2.Y = newDir.Y;
                Direction = Globals.mGlobalVector2;
            }
        }

        public GameObject TargetObject
        {
            get
            {
                return mTargetObject;
            }
            set
            {
                // Reassigning a dead or null object clears the target. This is how Update drops
                // targets that have died.
                if (value != null && value.bIsAlive)
                {
                    mTargetObject = value;
                    TargetPoint = mTargetObject.mPosition;
                }
                else
                {
                    mTargetObject = null;
                }
            }
        }

        private List<LorlaRix.Graphics.Line> mAimingLine = new List<Line>(1);
        public List<LorlaRix.Graphics.Line> AimingLine
        {
            get
            {
                // This keeps the line's existing direction and length and only moves its start to
                // the current muzzle point.
                Vector2 extension = mAimingLine[0].p2 - mAimingLine[0].p1;
                mAimingLine[0].p1 = LorlaRix.UtilityFunctions.Vector3ToVector2(MuzzleEndPoint);
                mAimingLine[0].p2 = mAimingLine[0].p1 + extension;
                return mAimingLine;
            }
        }
        /// <summary>
        /// The aiming line is drawn in translucent green with an alpha of 50.
        /// </summary>
        private static Color mAimingLineColor = new Color((byte)0, (byte)255, (byte)0, (byte)50);
        #endregion
        #endregion

        #endregion

        #region INITIALIZATION

        #region Constructors
        public Turret(GameObject parentObject, ObjectOwner owner)
        {
            mParentObject = parentObject;
            mObjectOwner = owner;
            // Both constructors call this so mAimingLine holds one line before the AimingLine
            // getter indexes element 0.
            UpdateAimingLine();
        }
        public Turret(GameObject parentObject, ObjectOwner owner, ProjectileClass projectileClass)
        {
            mParentObject = parentObject;
            mObjectOwner = owner;
            // This goes through the property rather than the field so a Laser is created when
            // needed.
            ProjectileClass = projectileClass;
            UpdateAimingLine();
        }
        #endregion

        #region LoadContent
        public virtual void LoadContent()
        {
            bIsDrawn = true;
            ObjectModel = GameCore.mContent.Load<Model>(@"Content\Models\empturret");
            ObjectScale = 0.3f;
        }
        #endregion

        #endregion

        #region UPDATE
        public override void Update(GameTime gameTime)
        {
            float elapsedSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The reload timer is paused while the laser beam is active.
            if (!(mProjectileClass == ProjectileClass.Laser && mLaser.IsShooting))
            {
                mTimeSinceLastShot += elapsedSeconds;
            }
            if (mTimeSinceLastShot >= mReloadTime)
            {
                // bCanShoot stays true until Shoot clears it, however much further the timer runs.
                bCanShoot = true;
            }
            if (mTargetObject != null)
            {
                // The self-assignment re-runs the setter, which checks liveness and re-aims at the
                // target's current position.
                TargetObject = TargetObject;
            }
            else if (bLockTargetPoint == true)
            {
                TargetPoint = TargetPoint;
            }
            if(mProjectileClass == ProjectileClass.Laser && mLaser.IsShooting)
            {
                mLaser.Update(gameTime);
                Damageable damageable = mLaser.CollideWithObjects();
                if (damageable != null)
                {
                    // With base damage 10, a peek bonus of 0.5 and a bonus percentage of 0.2,
                    // damage is 10 → 15 → 18. At 0.016 seconds elapsed, that applies 0.288.
                    float damage = this.mProjectileDamage <= 0 ? Laser.DefaultDamage : mProjectileDamage;
                    damage += (damage * mLaser.PeekDamageBonus);
                    damage += (damage * mProjectileDamageBonusPercentage);
                    damageable.TakeDamage(damage * elapsedSeconds, mParentObject);
                }
            }
        }
        public void UpdateAimingLine()
        {
            // Turning bUpdateAimingLine off freezes the line. The AimingLine getter still moves
            // its start to the muzzle.
            if (!bUpdateAimingLine)
                return;
            if (mAimingLine.Count == 0)
                mAimingLine.Add(new LorlaRix.Graphics.Line(Vector2.Zero, Vector2.One));
            mAimingLine[0].p1 = UtilityFunctions.Vector3ToVector2(MuzzleEndPoint);
            // The line starts as a 1000-unit vector along +X, is rotated by mAngle, and then is
            // offset from the muzzle.
            mAimingLine[0].p2 = Vector2.Zero; mAimingLine[0].p2.X = 1000;
            mAimingLine[0].p2 = Vector2.Transform(mAimingLine[0].p2, Matrix.CreateRotationZ(mAngle));
            mAimingLine[0].p2 = mAimingLine[0].p1 + mAimingLine[0].p2;
            mAimingLine[0].Recalc();
        }
        #endregion

        #region SHOOTING
        public virtual Projectile Shoot()
        {
            // This returns null when not reloaded. It also returns null after every laser shot,
            // since the beam is not a projectile.
            if(!bCanShoot)
                return null;

            if (ProjectileClass != GameGlobals.ProjectileClass.Laser)
            {
                // The manager may return null, and in that case a plain Projectile is built below.
                Projectile newProjectile = ProjectileManager.AddProjectile(mProjectileClass, mObjectOwner, mParentObject);
                bCanShoot = false;
                // Resetting the timer here starts the next reload from the moment of firing.
                mTimeSinceLastShot = 0;
                #region Projectile movement mechanics
                /** Start off by creating a new projectile with a velocity in the right direction, and a position at the muzzle end point. **/
                if (newProjectile == null)
                {
                    newProjectile = new Projectile();
                }
                else
                {
                    newProjectile.bIsAlive = true;
                }
                newProjectile.mVelocity.X = mDirection.X;
                newProjectile.mVelocity.Y = mDirection.Y;
                newProjectile.mVelocity.Z = 0;
                // The turret's unit direction is scaled to the muzzle speed, so each projectile
                // moves at that speed along the aim.
                newProjectile.mVelocity = LorlaRix.UtilityFunctions.ScaleVectorToLength(
                    newProjectile.mVelocity, mMuzzleVelocity <= 0 ? newProjectile.DefaultMuzzleVelocity : mMuzzleVelocity);
                newProjectile.mPosition = MuzzleEndPoint;
                if (mProjectileDamage > 0)
                {
                    newProjectile.mDamage = mProjectileDamage;
                }
                // The bonus applies to whichever damage the projectile ended up with, whether its
                // own or the turret's override.
                newProjectile.mDamage += (newProjectile.mDamage * mProjectileDamageBonusPercentage);
                if(newProjectile.ProjectileClass == ProjectileClass.EMP)
                {
                    (newProjectile as EMP).mEnergy += (((newProjectile as EMP).mEnergy) * mProjectileDamageBonusPercentage);
                    GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Weapon.EMP.Fire);
                }
                else if(newProjectile.ProjectileClass == ProjectileClass.Base)
                {
                    GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Weapon.MG.Fire);
                }
                if (newProjectile.ProjectileClass == ProjectileClass.HomingMissile)
                {
                    (newProjectile as HomingMissile).mTargetObject = mTargetObject;
                }
                else if (newProjectile.ProjectileClass == GameGlobals.ProjectileClass.NapalmBomb)
                {
                    // Napalm ignores the aim and inherits a quarter of the parent's velocity.
                    newProjectile.mVelocity = mParentObject.mVelocity * .25f;
                }
                #endregion
                return newProjectile;
            }
            else
            {
                // The laser fires, and a collision check runs immediately. Damage itself is
                // applied per frame in Update while IsShooting holds.
                mLaser.Shoot();
                bCanShoot = false;
                mTimeSinceLastShot = 0;
                mLaser.CollideWithObjects();
            }
            return null;
            
        }
        public Projectile ShootAtPoint(Vector3 targetPoint)
        {
            // The turret re-aims even when the shot is refused, so a failed call still turns it.
            TargetPoint = targetPoint;
            return Shoot();
        }
        #endregion

        #region DRAWING
        public override void Draw()
        {
            // The model's Z rotation uses the public Angle, which is mAngle minus 90 degrees.
            mRotation.Z = Angle;
            base.Draw();
            if(mProjectileClass == ProjectileClass.Laser)
            {
                mLaser.Draw();
            }
        }
        public virtual void DrawAimingLine()
        {
            // The aiming line is hidden while a laser beam is active.
            if (ProjectileClass != ProjectileClass.Laser || !mLaser.IsShooting)
                GameCore.mLineManager.Draw(this.AimingLine, 0.5f, mAimingLineColor);
        }
        #endregion
    }

    public class EMPTurret : Turret
    {
        public EMPTurret(GameObject parentObject, ObjectOwner owner)
            : base(parentObject, owner)
        {
            // This turret uses a 10-unit forward muzzle and switches to EMP through the property,
            // which drops any laser.
            mMuzzleEndPointOffset = new Vector3(10, 0, 0);
            ProjectileClass = ProjectileClass.EMP;
        }
    }
}
