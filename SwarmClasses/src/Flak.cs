/*
 * A flak shell that rises against a downward pull of 48 and bursts once its vertical velocity is
 * no longer positive. On bursting it emits smoke and spawns a fan of shrapnel that inherits its
 * owner, position and damage.
 */
using Microsoft.Xna.Framework;
using LorlaRix;
using Microsoft.Xna.Framework.Graphics;
using GameGlobals;
namespace SwarmClasses
{
	public class Flak : Projectile
	{
		public const float DefaultDamage = 2f;

		public override ProjectileClass ProjectileClass => ProjectileClass.Flak;

		public override float DefaultMuzzleVelocity => 100f;

		public Flak()
		{
			mAcceleration.Y = -48f;
		}

		public override void LoadContent()
		{
			base.LoadContent();
			ObjectModel = GameCore.mContent.Load<Model>("Content\\models\\flakball");
			ObjectScale = 0.1f;
		}

		public override void DestroyProjectile()
		{
			bIsAlive = false;
			Globals.mGlobalVector2 = GameCore.mCamera.WorldToScreenLocation(ObjectBoundingSphere.Center);
			Globals.mExplosionSmokeSystem.AddParticles(Globals.mGlobalVector2, this, 1f, 1f);
			SpawnShrapnel();
		}

		public override void ActivateProjectile()
		{
			ActivateProjectile(DefaultDamage);
			// Random spin about Y in [-π, π).
			mRotationalVelocity.Y = (float)System.Math.PI * 2f * (float)GameCore.mRandom.NextDouble() - (float)System.Math.PI;
		}

		public void SpawnShrapnel()
		{
			// Fragments are 9 degrees apart, starting at a random angle in [0, 9); 40 fragments
			// would cover a full circle.
			float spacingDegrees = 9f;
			float startDegrees = (float)GameCore.mRandom.NextDouble() * spacingDegrees;
			for (int i = 0; i < Settings.FlakShrapnelCount; i++)
			{
				FlakShrapnel flakShrapnel = ProjectileManager.AddFlakShrapnelProjectile(mOwner, mOwningObject);
				// The manager can return null, and that fragment is then skipped.
				if (flakShrapnel != null)
				{
					flakShrapnel.mPosition = mPosition;
					flakShrapnel.mDamage = mDamage;
					flakShrapnel.ObjectScale = 0.4f;
					Globals.mGlobalVector3 = Vector3.Zero;
					Globals.mGlobalVector3.X = 1f;
					float degrees = i * spacingDegrees + startDegrees;
					Globals.mGlobalVector3 = Vector3.Transform(Globals.mGlobalVector3, Matrix.CreateRotationZ(MathHelper.ToRadians(degrees)));
					// Speed is uniform between 50% and 100% of the default, 62.5 to 125, plus half
					// the shell's velocity.
					float muzzleVelocity = flakShrapnel.DefaultMuzzleVelocity * (float)GameCore.mRandom.NextDouble() * 0.5f + flakShrapnel.DefaultMuzzleVelocity * 0.5f;
					flakShrapnel.mVelocity = UtilityFunctions.ScaleVectorToLength(Globals.mGlobalVector3, muzzleVelocity) + mVelocity * 0.5f;
				}
			}
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			// A shell fired flat or downward bursts on its first update.
			if (mVelocity.Y <= 0f)
			{
				DestroyProjectile();
			}
		}
	}
}
