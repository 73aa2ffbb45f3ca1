using CoreClasses;
using LorlaRix;  using GameGlobals;  
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SwarmClasses
{
	/// <summary>
	/// Player flak turret; shots use the Flak projectile class.
	/// </summary>
	class FlakTurret: Turret
	{
		public FlakTurret(GameObject parentObject, ObjectOwner owner)
			: base(parentObject, owner)
		{
			// The muzzle sits 10 units along the barrel, which is where shots come from.
			mMuzzleEndPointOffset = new Vector3( 10, 0, 0);
			ProjectileClass = ProjectileClass.Flak;
		}

		public override void LoadContent()
		{
			// LoadContent is overridden without calling the base, and sets the drawing flag, model
			// and scale itself.
			bIsDrawn = true;
			
			ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\flakturret");
			ObjectScale = 0.2f;
		}


	}
}
