/*
 * An enemy ship that flies straight across from its starting side and ignores paths. Once it is
 * horizontally within tolerance of its turret's target point, it homes on the target object or
 * point, spinning and raising its throttle. It destroys itself on touching a player object,
 * damaging that object.
 */
using System;
using Microsoft.Xna.Framework;
using LorlaRix;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using GameGlobals;
namespace SwarmClasses
{
	public class Suicider : EnemyShip
	{
		public bool bIsApproachingTarget;

		public float mSuicideDamage = 5f;

		protected Suicider(EnemyConfig config)
			: base(config)
		{
			if (config.IsObjectOfTypeInDictionary(EnemyCustomParameter.SuiciderStartPosition, typeof(Vector3)))
			{
				mPosition = (Vector3)config.GetObjectFromDictionary(EnemyCustomParameter.SuiciderStartPosition);
			}
			if (config.IsFloatInDictionary(EnemyCustomParameter.SuiciderDamage))
			{
				mSuicideDamage = config.GetFloatFromDictionary(EnemyCustomParameter.SuiciderDamage);
			}
			// Above wave 10, damage is multiplied by wave × 0.1; e.g. 5 at wave 12 becomes 6.
			if (EnemyManager.WaveNumber > 10)
			{
				mSuicideDamage *= (float)EnemyManager.WaveNumber * 0.1f;
			}
			// A ship starting right of centre flies left with a heading of π; otherwise it flies
			// right with a heading of 0.
			if (mPosition.X > 0f)
			{
				mVelocity.X = -mMaxVelocity;
				mForwardAngle = (float)Math.PI;
				mRotation.Z = (float)Math.PI;
			}
			else
			{
				mVelocity.X = mMaxVelocity;
				mForwardAngle = 0f;
			}
		}

		public override void LoadContent()
		{
			ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\SuiciderShip");
			ObjectScale = 0.1f;
		}

		public new static Suicider CreateFromConfig(EnemyConfig config)
		{
			if (config.mEnemyShipClass == EnemyShipClass.Suicider)
			{
				Suicider suicider = new Suicider(config);
				return suicider;
			}
			return null;
		}

		/// <summary>
		/// Left empty so the base path reset never repositions this ship.
		/// </summary>
		public override void ResetCurrentPath()
		{
		}

		public override void UpdateTurret(GameTime gameTime)
		{
			// Retargets only when there is no target or the target is dead.
			if (mTurret.TargetObject == null || !mTurret.TargetObject.bIsAlive)
			{
				UpdateTargeting(mTurret);
			}
			if (bIsApproachingTarget)
			{
				mRotation.X += (float)gameTime.ElapsedGameTime.TotalSeconds * 10f;
				// The throttle rises by 2.5 per second up to 7.5, so from 1 it reaches the cap in
				// 2.6 s.
				mThrottlePercentage += 2.5f * (float)gameTime.ElapsedGameTime.TotalSeconds;
				if (mThrottlePercentage > 7.5f)
				{
					mThrottlePercentage = 7.5f;
				}
				if (mTurret.TargetObject != null)
				{
					mTargetPosition = mTurret.TargetObject.mPosition;
				}
				else
				{
					mTargetPosition = mTurret.TargetPoint;
				}
			}
			else
			{
				// Until the approach starts, Update skips steering and the ship keeps its starting
				// velocity.
				mTargetPosition = null;
			}
		}

		public override void ProcessPath(GameTime gameTime)
		{
			// Compares only the X of the turret's target point, even when the turret targets an
			// object.
			if (UtilityFunctions.IsWithinTolerance(mTurret.TargetPoint.X, mPosition.X, Settings.SuiciderTargetTolerance))
			{
				bIsApproachingTarget = true;
			}
			ProcessCollisions();
		}

		public void ProcessCollisions()
		{
			if (!bIsApproachingTarget || !bIsAlive)
			{
				return;
			}
			for (int i = 0; i < Globals.mPlayerObjects.Count; i++)
			{
				Damageable damageable = Globals.mPlayerObjects[i];
				ContainmentType containmentType = UtilityFunctions.SphereCollsionTest2d(ObjectBoundingSphere, damageable.ObjectBoundingSphere);
				if (containmentType == ContainmentType.Contains || containmentType == ContainmentType.Intersects)
				{
					damageable.TakeDamage(mSuicideDamage, this);
					// Clearing the killer means Destroy grants no energy, though score and
					// resources are still paid.
					mLastDamagingObject = null;
					Destroy();
					// Only the first player object touched takes damage.
					break;
				}
			}
		}
	}
}
