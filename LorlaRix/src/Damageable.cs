/*
 * Extends GameObject with health that regenerates from a limited pool and with a disabled flag.
 * Update turns elapsed time into regeneration taken from mRegenPool, unless bInfiniteRegen is set.
 * It adds that amount through the Health setter, which caps it at mMaxHealth, then runs the base
 * movement step. TakeDamage records the source and lowers health directly, calling the virtual
 * Destroy once health reaches zero or below.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LorlaRix
{
    //This is a specific type of GameObject.
    public class Damageable : GameObject
    {
        private float mHealth = 100.0f;
        public float mMaxHealth = 100.0f;
        public float mRegenPool = 0;
        public bool bInfiniteRegen = false;
        public enum DAMAGESTATE
        {
            HEALTHY,
            DAMAGED,
            CRITICAL,
            DEAD
        }
        public float mRegenSpeed = 1.0f;
        public float Health
        {
            get { return mHealth; }
            set { mHealth = value; 
            if (mHealth > mMaxHealth) { mHealth = mMaxHealth; }
            }
        }
        public float mShields = 0;
        public float mMaxShields = 0;
        public bool bIsDamageable = true;
        public bool bIsCollideable = true;
        /// <summary>
        /// Needs all three flags, so Destroy clearing bIsAlive is enough to make an object
        /// untargetable.
        /// </summary>
        public bool IsTargetable { get { return bIsAlive && bIsCollideable && bIsDamageable; } }
        public GameObject mLastDamagingObject = null;
        protected bool bIsDisabled = false;
        public bool IsDisabled { get { return bIsDisabled; } }

        public override void Update(GameTime gameTime)
        {
            // Example: mRegenSpeed 1.0 over a 0.016 s frame gives 0.016, but with mRegenPool at
            // 0.01 only 0.01 is applied and the pool drops to 0.
            float regen = mRegenSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            if(!bInfiniteRegen){
                if(regen > mRegenPool)
                {
                    regen = mRegenPool;
                }
                mRegenPool -= regen;
            }
            // Goes through the Health setter, so health never rises above mMaxHealth; pool taken
            // while already full is still spent.
            Health += regen;
 	        base.Update(gameTime);
        }

        //Should simply return the 'damage', but extended versions of this function COULD return a changed amount
        public virtual float TakeDamage(float DamageAmount, GameObject damagingObject)
        {
            // Non-damageable objects report 0 and leave health and mLastDamagingObject as they
            // were.
            if (!bIsDamageable) { return 0.0f; }

            mLastDamagingObject = damagingObject;
            // Writes the field rather than Health, so there is no lower bound: health can go
            // negative, and the full amount is still returned.
            mHealth -= DamageAmount;
            if(mHealth <= 0)
            {
                Destroy();
            }
            return DamageAmount;
        }
        //Should only be called when the Health reaches 0.
        public virtual void Destroy()
        {
            bIsAlive = false;
        }
        public virtual void Disable()
        {
            bIsDisabled = true;
        }
    }
}
