/*
 * An enemy ship that copies movement, health, targeting and turret settings from an optional
 * config, then scales its health and damage by the current wave number. Each Update caps speed,
 * applies plague damage over time, aims and fires the turret, steers toward a target position, and
 * follows its path unless it belongs to a formation. When the ship reaches its current node,
 * ProcessPath moves the target to the next node. When the path ends, ProcessPath marks the ship as
 * no longer alive. Destroy pays out energy, score and resources, splitting them when a second
 * player exists. SimiluatePathMovement replays the same steering steps at a fixed step to sample
 * the path.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LorlaRix;
using Microsoft.Xna.Framework.Graphics;
using GameGlobals;

namespace SwarmClasses
{
	public class EnemyShip : Damageable
	{
		/// <summary>
		/// Speed added per second along the heading in ApproachTargetPoint, multiplied by
		/// mThrottlePercentage.
		/// </summary>
		public float mThrust = 50f;

		/// <summary>
		/// LimitSpeed caps speed at this value times mThrottlePercentage, so a throttle above 1
		/// raises the cap.
		/// </summary>
		public float mMaxVelocity = 25f;

		public float mMaxAcceleration = 25f;

		/// <summary>
		/// The largest heading change per second, in radians; the config gives it in degrees and
		/// the constructor converts it.
		/// </summary>
		public float mRotationSpeed = MathHelper.ToRadians(5f);

		public EnemyPath mPath;

		public EnemyFormation mFormation;

		/// <summary>
		/// When null, Update does not call ApproachTargetPoint. ApproachTargetPoint reads Value, so
		/// this must be set before that method is called directly.
		/// </summary>
		public Vector3? mTargetPosition = null;

		public Turret mTurret;

		public EnemyTargetingProfile mTargetingProfile;

		public bool bRotateToFaceVelocity;

		/// <summary>
		/// Heading in radians, as returned by GetAngleOfVector; thrust is applied along it and
		/// velocity is turned with it.
		/// </summary>
		public float mForwardAngle;

		/// <summary>
		/// Multiplies thrust and both LimitSpeed caps; ProcessPath copies it from the path each
		/// frame.
		/// </summary>
		public float mThrottlePercentage = 1f;

		/// <summary>
		/// With a config this becomes 35% of the unscaled max health; Destroy grants only a quarter
		/// of it.
		/// </summary>
		public float mEnergyValue = 1f;

		public float mScoreValue = 1f;

		/// <summary>
		/// Stays zero without a config; otherwise it is 80% of the configured resource
		/// contribution.
		/// </summary>
		public float mResourceValue;

		/// <summary>
		/// Plague state: ApplyPlague sets these four fields and Update consumes them.
		/// </summary>
		protected bool bIsAffectedByPlague;

		protected float mPlagueDamage;

		protected float mTimeSincePlagueApplied;

		protected GameObject mPlagueApplyingObject;

		/// <summary>
		/// Ship without config: it keeps the field defaults and a turret that reloads in 2 seconds.
		/// </summary>
		protected EnemyShip()
		{
			mTurret = new Turret(this, ObjectOwner.Enemy);
			mTurret.ReloadTime = 2f;
			LoadContent();
		}

		/// <summary>
		/// A null config from the loader skips every config step below and keeps the defaults.
		/// </summary>
		protected EnemyShip(string configName)
			: this(EnemyConfig.LoadFromContent(configName))
		{
		}

		protected EnemyShip(EnemyConfig config)
		{
			mTurret = new Turret(this, ObjectOwner.Enemy);
			mTurret.ReloadTime = 2f;
			if (config != null)
			{
				mMaxVelocity = config.mMaxVelocity;
				mThrust = config.mThrust;
				mMaxAcceleration = config.mMaxAcceleration;
				mTargetingProfile = config.mTargetingProfile;
				mMaxHealth = config.mMaxHealth;
				Health = config.mMaxHealth;
				mRotationSpeed = MathHelper.ToRadians(config.mRotationSpeed);
				bRotateToFaceVelocity = config.bRotateToFaceVelocity;
				mTurret.ProjectileClass = config.mProjectileClass;
				mTurret.ReloadTime = config.mReloadTime;
				mTurret.mProjectileDamage = config.mProjectileDamage;
				// Laser settings are applied only when present in the config, so a missing key
				// keeps the laser's own default.
				if (mTurret.ProjectileClass == ProjectileClass.Laser)
				{
					if (config.IsFloatInDictionary(EnemyCustomParameter.LaserShootDuration))
					{
						mTurret.mLaser.mShootDuration = config.GetFloatFromDictionary(EnemyCustomParameter.LaserShootDuration);
					}
					if (config.IsFloatInDictionary(EnemyCustomParameter.LaserSize))
					{
						mTurret.mLaser.mLaserSize = config.GetFloatFromDictionary(EnemyCustomParameter.LaserSize);
					}
					if (config.IsObjectOfTypeInDictionary(EnemyCustomParameter.LaserColor, typeof(Color)))
					{
						mTurret.mLaser.mLaserColor = (Color)config.GetObjectFromDictionary(EnemyCustomParameter.LaserColor);
					}
				}
				// Derived before the wave scaling below, so the wave does not change energy; e.g.
				// max health 20 gives 7.
				mEnergyValue = mMaxHealth * 0.35f;
				if (config.IsFloatInDictionary(EnemyCustomParameter.ScoreContribution))
				{
					mScoreValue = config.GetFloatFromDictionary(EnemyCustomParameter.ScoreContribution);
				}
				if (config.IsFloatInDictionary(EnemyCustomParameter.ResourceContribution))
				{
					mResourceValue = config.GetFloatFromDictionary(EnemyCustomParameter.ResourceContribution) * 0.8f;
				}
				// Waves 1–3 cut health to 40%, 60% and 80%; waves 4–10 leave it unchanged. The
				// Boss exclusion applies only to the branch above wave 10.
				if (EnemyManager.WaveNumber == 1)
				{
					Health = (mMaxHealth *= 0.4f);
				}
				else if (EnemyManager.WaveNumber == 2)
				{
					Health = (mMaxHealth *= 0.6f);
				}
				else if (EnemyManager.WaveNumber == 3)
				{
					Health = (mMaxHealth *= 0.8f);
				}
				else if (EnemyManager.WaveNumber > 10 && !(this is Boss))
				{
					// Doubles health and adds 15% of the base for each wave beyond 11; e.g. base
					// 10 at wave 13 gives 20 + 10 × 0.3 = 23.
					Health = (mMaxHealth = mMaxHealth * 2f + mMaxHealth * ((float)(EnemyManager.WaveNumber - 11) * 0.15f));
					// Damage is multiplied by wave × 0.15, e.g. ×1.65 at wave 11 and ×1.95 at wave
					// 13.
					mTurret.mProjectileDamage *= (float)EnemyManager.WaveNumber * 0.15f;
				}
			}
			// A virtual call made from the constructor runs a subclass's LoadContent before that
			// subclass's constructor body.
			LoadContent();
		}

		/// <summary>
		/// Builds a ship only for EnemyShipClass.Base and returns null for every other class; the
		/// config must not be null, since its class is read at once.
		/// </summary>
		public static EnemyShip CreateFromConfig(EnemyConfig config)
		{
			switch (config.mEnemyShipClass)
			{
			case EnemyShipClass.Base:
				return new EnemyShip(config);
			default:
				return null;
			}
		}

		public virtual void LoadContent()
		{
			// Without a content manager the ship gets no model, scale or spin, though it can still
			// move.
			if (GameCore.mContent != null)
			{
				ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\cubefighter");
				// A spin of 6π radians per second about X.
				mRotationalVelocity = new Vector3(-(float)Math.PI * 6f, 0f, 0f);
				ObjectScale = 0.1f;
			}
		}

		public override void Destroy()
		{
			base.Destroy();
			// Energy is paid only when the last damage came from a tower or a player; score and
			// resources below are paid for any kill.
			if (mLastDamagingObject is TowerBase || mLastDamagingObject is Player)
			{
				if (mLastDamagingObject is TowerBase)
				{
					(mLastDamagingObject as TowerBase).mNumKills++;
				}
				// Energy is granted when the killer is either player, or a tower owned by either
				// player.
				if (mLastDamagingObject == Globals.mPlayer || (Globals.mPlayer2 != null && mLastDamagingObject == Globals.mPlayer2) || (mLastDamagingObject is TowerBase && ((mLastDamagingObject as TowerBase).mOwningObject == Globals.mPlayer || (Globals.mPlayer2 != null && (mLastDamagingObject as TowerBase).mOwningObject == Globals.mPlayer2))))
				{
					// With two players, each gets 75% of the single-player share; e.g. energy
					// value 7 gives 1.75 alone, or 1.3125 to each of two.
					if (Globals.mPlayer2 != null)
					{
						Globals.mPlayer.mEnergy += mEnergyValue * 0.25f * 0.75f;
						Globals.mPlayer2.mEnergy += mEnergyValue * 0.25f * 0.75f;
					}
					else
					{
						Globals.mPlayer.mEnergy += mEnergyValue * 0.25f;
					}
				}
				// Clamps both players to the energy cap after the award.
				if (Globals.mPlayer.mEnergy > Settings.PlayerMaxEnergy)
				{
					Globals.mPlayer.mEnergy = Settings.PlayerMaxEnergy;
				}
				if (Globals.mPlayer2 != null && Globals.mPlayer2.mEnergy > Settings.PlayerMaxEnergy)
				{
					Globals.mPlayer2.mEnergy = Settings.PlayerMaxEnergy;
				}
			}
			Globals.mScore += mScoreValue;
			// With two players, each resource pool gets 60%, so 120% is paid in total.
			if (Globals.mPlayer2 == null)
			{
				Globals.mResources += mResourceValue;
			}
			else
			{
				Globals.mResources += mResourceValue * 0.6f;
				Globals.mResources2 += mResourceValue * 0.6f;
			}
			if (mFormation != null)
			{
				mFormation.RemoveShipFromFormation(this);
			}
			// The shared screen-space vector holds the explosion origin for both particle systems.
			Globals.mGlobalVector2 = GameCore.mCamera.WorldToScreenLocation(ObjectBoundingSphere.Center);
			Globals.mExplosionSystem.AddParticles(Globals.mGlobalVector2, this, 0.45f, 0.6f);
			Globals.mExplosionSmokeSystem.AddParticles(Globals.mGlobalVector2, this, 0.5f, 0.5f);
			Sounds.PlayCue(Sounds.Enemy.Destroyed);
		}

		/// <summary>
		/// Puts the ship on the first node (X and Y only, keeping Z) with no motion, then targets
		/// the second node. The heading already faces that node, so the first turn starts from the
		/// right angle. It does nothing when there is no path.
		/// </summary>
		public virtual void ResetCurrentPath()
		{
			if (mPath != null)
			{
				mVelocity = Vector3.Zero;
				mAcceleration = Vector3.Zero;
				mPath.RestartPath();
				mPosition.X = mPath.CurrentNode.TargetPosition.X;
				mPosition.Y = mPath.CurrentNode.TargetPosition.Y;
				mPath.NextNode();
				Vector2 displacementToTarget = UtilityFunctions.Vector3ToVector2(mPath.CurrentNode.TargetPosition - mPosition);
				mForwardAngle = UtilityFunctions.GetAngleOfVector(displacementToTarget);
				if (bRotateToFaceVelocity)
				{
					mRotation.Z = mForwardAngle;
				}
				mTargetPosition = mPath.CurrentNode.TargetPosition;
				mThrottlePercentage = mPath.ThrottlePercentage;
			}
		}

		/// <summary>
		/// Runs the live steering loop with a fixed step of millis, up to maxSteps times, and
		/// returns the simulated seconds. It moves this ship itself and leaves it at the final
		/// state. mPath must be set, because the loop reads it without a null check.
		/// </summary>
		public float SimiluatePathMovement(int millis, int maxSteps, List<Vector2> positionSamples)
		{
			if (positionSamples != null)
			{
				// Samples from an earlier call are discarded; a null list just skips sampling.
				positionSamples.Clear();
			}
			int elapsedMillis = millis;
			int steps = 0;
			ResetCurrentPath();
			while (!mPath.IsPathFinished && steps < maxSteps)
			{
				// Elapsed time stays at millis on every step, while total time grows by millis.
				GameTime gameTime = new GameTime(new TimeSpan(0, 0, 0, 0, elapsedMillis), new TimeSpan(0, 0, 0, 0, millis), new TimeSpan(0, 0, 0, 0, elapsedMillis), new TimeSpan(0, 0, 0, 0, millis));
				// The same order as Update, minus the plague and turret steps.
				LimitSpeed();
				base.Update(gameTime);
				ApproachTargetPoint(gameTime);
				ProcessPath(gameTime);
				if (positionSamples != null)
				{
					positionSamples.Add(new Vector2(mPosition.X, mPosition.Y));
				}
				steps++;
				elapsedMillis += millis;
			}
			// elapsedMillis starts at millis and grows by millis on each step, so the result is one step
			// more than the steps taken.
			return (float)elapsedMillis / 1000f;
		}

		public void LimitSpeed()
		{
			// Caps both magnitudes at max × throttle, e.g. max velocity 25 at throttle 0.5 gives
			// 12.5.
			if (mAcceleration.Length() > mMaxAcceleration * mThrottlePercentage)
			{
				mAcceleration = UtilityFunctions.ScaleVectorToLength(mAcceleration, mMaxAcceleration * mThrottlePercentage);
			}
			if (mVelocity.Length() > mMaxVelocity * mThrottlePercentage)
			{
				mVelocity = UtilityFunctions.ScaleVectorToLength(mVelocity, mMaxVelocity * mThrottlePercentage);
			}
		}

		public virtual void ProcessPath(GameTime gameTime)
		{
			if (mPath != null)
			{
				if (!mPath.IsPathFinished)
				{
					mPath.Update(gameTime);
					mThrottlePercentage = mPath.ThrottlePercentage;
					// A node counts as reached when the path's node test accepts the ship; the
					// target then moves to the next node.
					if (mPath.CurrentNode.IsObjectInNode(this))
					{
						mPath.NextNode();
						mTargetPosition = mPath.CurrentNode.TargetPosition;
					}
				}
				else
				{
					// When the path is finished, the ship is marked as no longer alive.
					bIsAlive = false;
				}
			}
		}

		/// <summary>
		/// Pushes the ship along its heading, turns the heading toward mTargetPosition, and rotates
		/// the whole velocity by the same amount so momentum follows the heading.
		/// </summary>
		public virtual void ApproachTargetPoint(GameTime gameTime)
		{
			float elapsedSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
			Vector3 forwardDirection = UtilityFunctions.Vector2ToVector3(UtilityFunctions.GetVectorOfAngle(mForwardAngle));
			mVelocity += UtilityFunctions.ScaleVectorToLength(forwardDirection, elapsedSeconds * mThrust * mThrottlePercentage);
			Vector2 displacementToTarget = UtilityFunctions.Vector3ToVector2(mTargetPosition.Value - mPosition);
			float needAngle = UtilityFunctions.GetAngleOfVector(displacementToTarget);
			// MoveAngle gets a per-frame step of mRotationSpeed × elapsed seconds; e.g. the
			// default 5 degrees per second over 0.1 s gives 0.5 degrees.
			float newAngle = UtilityFunctions.MoveAngle(mRotationSpeed * elapsedSeconds, mForwardAngle, needAngle);
			if (bRotateToFaceVelocity)
			{
				mRotation.Z = newAngle;
			}
			// Rotates the whole velocity vector, not only the thrust just added.
			float angle = newAngle - mForwardAngle;
			if (angle != 0f)
			{
				mVelocity = Vector3.Transform(mVelocity, Matrix.CreateRotationZ(angle));
			}
			mForwardAngle = newAngle;
		}

		public override void Update(GameTime gameTime)
		{
			// A disabled ship skips steering, turret and plague; it only runs the base update.
			if (!bIsDisabled)
			{
				LimitSpeed();
				if (bIsAffectedByPlague)
				{
					mTimeSincePlagueApplied += (float)gameTime.ElapsedGameTime.TotalSeconds;
					// Damage per second times the frame time, credited to the plague's source.
					TakeDamage(mPlagueDamage * (float)gameTime.ElapsedGameTime.TotalSeconds, mPlagueApplyingObject);
					// The expiring frame still deals damage, and the tint below still applies on
					// that frame.
					if (mTimeSincePlagueApplied >= Settings.PlagueEffectTime)
					{
						bIsAffectedByPlague = false;
					}
					if (!(this is Boss))
					{
						mColor = new Vector3(0f, 1f, 0f);
					}
				}
				else
				{
					// Any color is cleared every frame the ship is not plagued, for bosses as
					// well.
					mColor = null;
				}
				UpdateTurret(gameTime);
				base.Update(gameTime);
				if (mTargetPosition.HasValue)
				{
					ApproachTargetPoint(gameTime);
				}
				// Formation ships do not follow a path.
				if (mFormation == null)
				{
					ProcessPath(gameTime);
				}
			}
			else
			{
				base.Update(gameTime);
			}
			// Applies to disabled ships too: a ship that falls below the bridge line is clamped
			// there and destroyed.
			if (mPosition.Y < Settings.BridgeUpperYPosition)
			{
				mPosition.Y = Settings.BridgeUpperYPosition;
				Destroy();
			}
		}

		public virtual void UpdateTurret(GameTime gameTime)
		{
			mTurret.Update(gameTime);
			// A new target is chosen only while the turret reports it can shoot.
			if (mTurret.bCanShoot)
			{
				UpdateTargeting(mTurret);
			}
			// Shoot is called every frame the ship is visible and has a targeting profile other
			// than TargetNone.
			if (mTargetingProfile != EnemyTargetingProfile.TargetNone && IsInViewFrustum)
			{
				ShootTurret();
			}
		}

		public virtual void ShootTurret()
		{
			mTurret.Shoot();
		}

		/// <summary>
		/// Each profile sets either a direction, a target object or a fixed target point. When a
		/// list is empty or yields null, the previous target is kept. Profiles not listed, such as
		/// TargetNone, leave the turret unchanged.
		/// </summary>
		public void UpdateTargeting(Turret turret)
		{
			switch (mTargetingProfile)
			{
			case EnemyTargetingProfile.TargetBelow:
				turret.bLockTargetPoint = false;
				// The shared global vector is used as scratch space for a straight-down direction
				// (0, -1).
				Globals.mGlobalVector2.X = 0f;
				Globals.mGlobalVector2.Y = -1f;
				turret.Direction = Globals.mGlobalVector2;
				break;
			// Picks the factory closest to the ship, as TargetClosestTower does for towers.
			case EnemyTargetingProfile.TargetClosestFactory:
			{
				GameObject closestFactory = UtilityFunctions.GetClosestObject(Globals.mFactories, mPosition);
				if (closestFactory != null)
				{
					turret.bLockTargetPoint = false;
					turret.TargetObject = closestFactory;
				}
				break;
			}
			case EnemyTargetingProfile.TargetClosestTower:
			{
				GameObject closestTower = UtilityFunctions.GetClosestObject(Globals.mTowers, mPosition);
				if (closestTower != null)
				{
					turret.bLockTargetPoint = false;
					turret.TargetObject = closestTower;
				}
				break;
			}
			case EnemyTargetingProfile.TargetClosestPlayerObject:
			{
				GameObject closestPlayerObject = UtilityFunctions.GetClosestObject(Globals.mPlayerObjects, mPosition);
				if (closestPlayerObject != null)
				{
					turret.bLockTargetPoint = false;
					turret.TargetObject = closestPlayerObject;
				}
				break;
			}
			case EnemyTargetingProfile.TargetPlayer:
				turret.bLockTargetPoint = false;
				// With two players, each is picked with even odds every time targeting runs.
				turret.TargetObject = ((Globals.mPlayer2 == null || GameCore.mRandom.Next(2) == 0) ? Globals.mPlayer : Globals.mPlayer2);
				break;
			case EnemyTargetingProfile.TargetRandomFactory:
			{
				GameObject randomFactory = UtilityFunctions.GetRandomObject(Globals.mFactories);
				if (randomFactory != null)
				{
					turret.bLockTargetPoint = false;
					turret.TargetObject = randomFactory;
				}
				break;
			}
			case EnemyTargetingProfile.TargetRandomPlayerObject:
			{
				GameObject randomPlayerObject = UtilityFunctions.GetRandomObject(Globals.mPlayerObjects);
				if (randomPlayerObject != null)
				{
					turret.bLockTargetPoint = false;
					turret.TargetObject = randomPlayerObject;
				}
				break;
			}
			case EnemyTargetingProfile.TargetRandomPoint:
			{
				// Locks a fixed point with x in [-60, 60] and y in [-5, 15].
				turret.bLockTargetPoint = true;
				float x = UtilityFunctions.GenerateRandomBetween(-60f, 60f);
				float y = UtilityFunctions.GenerateRandomBetween(-5f, 15f);
				turret.TargetPoint = new Vector3(x, y, 0f);
				break;
			}
			case EnemyTargetingProfile.TargetRandomTower:
			{
				GameObject randomTower = UtilityFunctions.GetRandomObject(Globals.mTowers);
				if (randomTower != null)
				{
					turret.bLockTargetPoint = false;
					turret.TargetObject = randomTower;
				}
				break;
			}
			case EnemyTargetingProfile.TargetWeakestFactory:
			{
				Damageable weakestFactory = UtilityFunctions.GetWeakestObject(Globals.mFactories);
				if (weakestFactory != null)
				{
					turret.bLockTargetPoint = false;
					turret.TargetObject = weakestFactory;
				}
				break;
			}
			case EnemyTargetingProfile.TargetWeakestTower:
			{
				Damageable weakestTower = UtilityFunctions.GetWeakestObject(Globals.mTowers);
				if (weakestTower != null)
				{
					turret.bLockTargetPoint = false;
					turret.TargetObject = weakestTower;
				}
				break;
			}
			case EnemyTargetingProfile.TargetWeakestPlayerObject:
			{
				Damageable weakestPlayerObject = UtilityFunctions.GetWeakestObject(Globals.mPlayerObjects);
				if (weakestPlayerObject != null)
				{
					turret.bLockTargetPoint = false;
					turret.TargetObject = weakestPlayerObject;
				}
				break;
			}
			}
		}

		/// <summary>
		/// Reapplying restarts the timer and replaces the damage and its source; effects do not
		/// stack.
		/// </summary>
		public void ApplyPlague(float plagueDamage, GameObject applyingObject)
		{
			bIsAffectedByPlague = true;
			mTimeSincePlagueApplied = 0f;
			mPlagueApplyingObject = applyingObject;
			mPlagueDamage = plagueDamage;
		}

		public override void Disable()
		{
			base.Disable();
			// Velocity keeps a random 0–75% of its value.
			mVelocity *= (float)GameCore.mRandom.NextDouble() * 0.75f;
			// Each axis gets a random spin of up to π radians per second.
			mRotationalVelocity.X = (float)Math.PI * (float)GameCore.mRandom.NextDouble();
			mRotationalVelocity.Y = (float)Math.PI * (float)GameCore.mRandom.NextDouble();
			mRotationalVelocity.Z = (float)Math.PI * (float)GameCore.mRandom.NextDouble();
			// A downward pull, so the ship falls until Update destroys it below the bridge line.
			mAcceleration.Y = -40f;
			bIsDisabled = true;
			if (mFormation != null)
			{
				mFormation.RemoveShipFromFormation(this);
			}
			if (mTurret.ProjectileClass == ProjectileClass.Laser)
			{
				mTurret.mLaser.StopShooting();
			}
		}
	}
}
