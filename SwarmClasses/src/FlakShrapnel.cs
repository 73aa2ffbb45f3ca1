/*
 * A short-lived flak fragment. It starts with a random age of up to 0.1 s and is destroyed with a
 * puff of smoke once its age passes 0.175 s, so each fragment flies for roughly 0.075–0.175 s.
 */
using Microsoft.Xna.Framework;
using LorlaRix;
using Microsoft.Xna.Framework.Graphics;
using GameGlobals;
namespace SwarmClasses
{
	public class FlakShrapnel : Projectile
	{
		public const float MaxLifeTime = 0.175f;

		public const float DefaultDamage = 2f;

		public const string DefaultModel = "Content/Models/lpbullet";

		public float mLifeTime;

		public override float DefaultMuzzleVelocity => 125f;

		public override void ActivateProjectile()
		{
			ActivateProjectile(DefaultDamage);
			mLifeTime = 0.1f * (float)GameCore.mRandom.NextDouble();
		}

		public override void LoadContent()
		{
			ObjectModel = GameCore.mContent.Load<Model>(Projectile.DefaultModel);
			ObjectScale = 0.5f;
		}

		public override void DestroyProjectile()
		{
			bIsAlive = false;
			Globals.mGlobalVector2 = GameCore.mCamera.WorldToScreenLocation(ObjectBoundingSphere.Center);
			Globals.mExplosionSmokeSystem.AddParticles(Globals.mGlobalVector2, this, 0.5f, 0.5f);
		}

		public override void Update(GameTime gameTime)
		{
			// The age check runs before the base update, so the final frame does not move the
			// fragment.
			if (mLifeTime > MaxLifeTime)
			{
				DestroyProjectile();
				return;
			}
			base.Update(gameTime);
			mLifeTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
		}
	}
}
