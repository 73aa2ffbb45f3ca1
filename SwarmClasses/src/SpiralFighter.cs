/*
 * An enemy ship that changes only its model, scale, bounding radius and a constant spin about X.
 * Its factory returns null for any other configured class.
 */
using Microsoft.Xna.Framework;
using LorlaRix;
using Microsoft.Xna.Framework.Graphics;
using GameGlobals;
namespace SwarmClasses
{
	public class SpiralFighter : EnemyShip
	{
		protected SpiralFighter(EnemyConfig config)
			: base(config)
		{
			// The LoadContent override does not call the base, so this is the only place the spin
			// is set.
			mRotationalVelocity = new Vector3(9f, 0f, 0f);
		}

		public override void LoadContent()
		{
			ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\SpiralEnemy");
			ObjectScale = 0.03f;
			ObjectBoundingRadiusPercentage = 2f;
		}

		public new static SpiralFighter CreateFromConfig(EnemyConfig config)
		{
			if (config.mEnemyShipClass == EnemyShipClass.SpiralFighter)
			{
				SpiralFighter spiralFighter = new SpiralFighter(config);
				return spiralFighter;
			}
			return null;
		}
	}
}
