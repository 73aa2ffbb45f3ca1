using System.Collections.Generic;
using System.Linq;

using GameGlobals;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix;

namespace SwarmClasses
{
    // Exists simply to centralize projectile handling
    public static class ProjectileManager
    {
        // Define our maximum numbers of projectiles
        private const int mNumBaseProjectiles = 500;
        /// <summary>
        /// Pool sizes cap how many of each type can be alive at once; AddProjectile returns null
        /// when a pool is empty.
        /// </summary>
        private const int mNumMissileProjectiles = 100;
        private const int mNumHomingMissileProjectiles = 100;
        private const int mNumFlakProjectiles = 100;
        private const int mNumFlakShrapnelProjectiles = 500;
        private const int mNumEMPProjectiles = 100;
        private const int mNumEnemyBaseProjectiles = 500;
        private const int mNumNapalmBombProjectiles = 100;
        private const int mNumNapalmFireProjectiles = 100;
        private const int mNumPlagueProjectiles = 100;
        private const int mNumPlagueCloudProjectiles = 100;
        private const int mNumSpreadProjectiles = 500;


        // Keep track of all our projectiles
        static Projectile[] mBaseProjectiles = new Projectile[mNumBaseProjectiles];
        /// <summary>
        /// Each array owns every instance of its type for the whole run; the queue holds the ones
        /// free for reuse.
        /// </summary>
        static Queue<Projectile> mInactiveBaseProjectiles = new Queue<Projectile>();

        static Missile[] mMissileProjectiles = new Missile[mNumMissileProjectiles];
        static Queue<Missile> mInactiveMissileProjectiles = new Queue<Missile>();

        static HomingMissile[] mHomingMissileProjectiles = new HomingMissile[mNumHomingMissileProjectiles];
        static Queue<HomingMissile> mInactiveHomingMissileProjectiles = new Queue<HomingMissile>();

        static Flak[] mFlakProjectiles = new Flak[mNumFlakProjectiles];
        static Queue<Flak> mInactiveFlakProjectiles = new Queue<Flak>();

        static FlakShrapnel[] mFlakShrapnelProjectiles = new FlakShrapnel[mNumFlakShrapnelProjectiles];
        static Queue<FlakShrapnel> mInactiveFlakShrapnelProjectiles = new Queue<FlakShrapnel>();

        static EMP[] mEMPProjectiles = new EMP[mNumEMPProjectiles];
        static Queue<EMP> mInactiveEMPProjectiles = new Queue<EMP>();

        static EnemyBaseProjectile[] mEnemyBaseProjectiles = new EnemyBaseProjectile[mNumEnemyBaseProjectiles];
        static Queue<EnemyBaseProjectile> mInactiveEnemyBaseProjectiles = new Queue<EnemyBaseProjectile>();
        
        static NapalmBomb[] mNapalmBombProjectiles = new NapalmBomb[mNumNapalmBombProjectiles];
        static Queue<NapalmBomb> mInactiveNapalmBombProjectiles = new Queue<NapalmBomb>();

        static NapalmFire[] mNapalmFireProjectiles = new NapalmFire[mNumNapalmFireProjectiles];
        static Queue<NapalmFire> mInactiveNapalmFireProjectiles = new Queue<NapalmFire>();

        static Plague[] mPlagueProjectiles = new Plague[mNumPlagueProjectiles];
        static Queue<Plague> mInactivePlagueProjectiles = new Queue<Plague>();

        static PlagueCloud[] mPlagueCloudProjectiles = new PlagueCloud[mNumPlagueCloudProjectiles];
        static Queue<PlagueCloud> mInactivePlagueCloudProjectiles = new Queue<PlagueCloud>();

        static Spread[] mSpreadProjectiles = new Spread[mNumSpreadProjectiles];
        static Queue<Spread> mInactiveSpreadProjectiles = new Queue<Spread>();






        // Need a place to store projectile objects marked for death
        static Queue<Projectile> mProjectilesToKill = new Queue<Projectile>();


        // ENEMY PROJECTILES LIST
        // Store a list of enemy projectiles so that when we update them we 
        // may delete the ones which have died and remove them from the list
        public static LinkedList<Projectile> mActiveEnemyProjectiles = new LinkedList<Projectile>();

        // We need a queue of projectiles to add to the enemy projectile linked list
        // as ny FlakShrapnel created needs to be added here rather than directly so as to
        // avoid the synchronous modify problem with foreach loops (which we use to update projectiles)
        public static Queue<Projectile> mEnemyProjectilesToActivate = new Queue<Projectile>();








        // PLAYER PROJECTILES LIST
        // Store a list of player projectiles so that when we update them we 
        // may delete the ones which have died and remove them from the list
        public static LinkedList<Projectile> mActivePlayerProjectiles = new LinkedList<Projectile>();

        // We need a queue of projectiles to add to the player projectile linked list
        // as ny FlakShrapnel created needs to be added here rather than directly so as to
        // avoid the synchronous modify problem with foreach loops (which we use to update projectiles)
        public static Queue<Projectile> mPlayerProjectilesToActivate = new Queue<Projectile>();







        // Store all projectiles in the inactive list
        public static void Init()
        {
            // Must run before LoadContent, which dereferences every array slot.
            for (int i = 0; i < mBaseProjectiles.Length; ++i)
            {
                mBaseProjectiles[i] = new Projectile();
                mBaseProjectiles[i].bIsAlive = false;
                mInactiveBaseProjectiles.Enqueue(mBaseProjectiles[i]);
            }

            for (int i = 0; i < mMissileProjectiles.Length; ++i)
            {
                mMissileProjectiles[i] = new Missile();
                mMissileProjectiles[i].bIsAlive = false;
                mInactiveMissileProjectiles.Enqueue(mMissileProjectiles[i]);
            }

            for (int i = 0; i < mHomingMissileProjectiles.Length; ++i)
            {
                mHomingMissileProjectiles[i] = new HomingMissile();
                mHomingMissileProjectiles[i].bIsAlive = false;
                mInactiveHomingMissileProjectiles.Enqueue(mHomingMissileProjectiles[i]);
            }

            for (int i = 0; i < mFlakProjectiles.Length; ++i)
            {
                mFlakProjectiles[i] = new Flak();
                mFlakProjectiles[i].bIsAlive = false;
                mInactiveFlakProjectiles.Enqueue(mFlakProjectiles[i]);
            }

            for (int i = 0; i < mFlakShrapnelProjectiles.Length; ++i)
            {
                mFlakShrapnelProjectiles[i] = new FlakShrapnel();
                mFlakShrapnelProjectiles[i].bIsAlive = false;
                mInactiveFlakShrapnelProjectiles.Enqueue(mFlakShrapnelProjectiles[i]);
            }

            for (int i = 0; i < mEMPProjectiles.Length; ++i)
            {
                mEMPProjectiles[i] = new EMP();
                mEMPProjectiles[i].bIsAlive = false;
                mInactiveEMPProjectiles.Enqueue(mEMPProjectiles[i]);
            }

            for (int i = 0; i < mEnemyBaseProjectiles.Length; ++i)
            {
                mEnemyBaseProjectiles[i] = new EnemyBaseProjectile();
                mEnemyBaseProjectiles[i].bIsAlive = false;
                mInactiveEnemyBaseProjectiles.Enqueue(mEnemyBaseProjectiles[i]);
            }

            for (int i = 0; i < mNapalmBombProjectiles.Length; ++i)
            {
                mNapalmBombProjectiles[i] = new NapalmBomb();
                mNapalmBombProjectiles[i].bIsAlive = false;
                mInactiveNapalmBombProjectiles.Enqueue(mNapalmBombProjectiles[i]);
            }

            for (int i = 0; i < mNapalmFireProjectiles.Length; ++i)
            {
                mNapalmFireProjectiles[i] = new NapalmFire();
                mNapalmFireProjectiles[i].bIsAlive = false;
                mInactiveNapalmFireProjectiles.Enqueue(mNapalmFireProjectiles[i]);
            }

            for (int i = 0; i < mPlagueProjectiles.Length; ++i)
            {
                mPlagueProjectiles[i] = new Plague();
                mPlagueProjectiles[i].bIsAlive = false;
                mInactivePlagueProjectiles.Enqueue(mPlagueProjectiles[i]);
            }

            for (int i = 0; i < mPlagueCloudProjectiles.Length; ++i)
            {
                mPlagueCloudProjectiles[i] = new PlagueCloud();
                mPlagueCloudProjectiles[i].bIsAlive = false;
                mInactivePlagueCloudProjectiles.Enqueue(mPlagueCloudProjectiles[i]);
            }

            for (int i = 0; i < mSpreadProjectiles.Length; ++i)
            {
                mSpreadProjectiles[i] = new Spread();
                mSpreadProjectiles[i].bIsAlive = false;
                mInactiveSpreadProjectiles.Enqueue(mSpreadProjectiles[i]);
            }
        }







        // Clear all active projectiles prior to a new game starting
        public static void PrepareForNewGame()
        {
            // Store all our enemy projectiles in the kill queue
            foreach (Projectile projectile in ProjectileManager.mActiveEnemyProjectiles)
            {
                // The active lists are only read here; removal happens in the loop below so these
                // foreach loops are not modified mid-iteration.
                mProjectilesToKill.Enqueue(projectile);
            }

            // Store all our player projectiles in the kill queue
            foreach (Projectile projectile in ProjectileManager.mActivePlayerProjectiles)
            {
                mProjectilesToKill.Enqueue(projectile);
            }


            // Now kill them all!!!
            while (mProjectilesToKill.Count > 0)
            {
                // The PlagueCloud and Spread pools each get their own branch, so type order
                // matters: derived types are tested with "is" before the class switch.
                Projectile projectile = mProjectilesToKill.Dequeue();

                // Kill the projectile and remove it from the required list
                projectile.bIsAlive = false;

                // A projectile owned by anyone other than Enemy or Player is in neither list and
                // is only returned to its pool.
                if (projectile.mOwner == ObjectOwner.Enemy)
                {
                    ProjectileManager.mActiveEnemyProjectiles.Remove(projectile);
                }
                else if (projectile.mOwner == ObjectOwner.Player)
                {
                    ProjectileManager.mActivePlayerProjectiles.Remove(projectile);
                }

                // FlakShrapnel, NapalmFire and PlagueCloud are matched by runtime type first,
                // since their ProjectileClass value may match a parent type's branch.
                if (projectile is FlakShrapnel)
                {
                     ProjectileManager.mInactiveFlakShrapnelProjectiles.Enqueue((FlakShrapnel)projectile);
                }
                else if (projectile is NapalmFire)
                {
                     ProjectileManager.mInactiveNapalmFireProjectiles.Enqueue((NapalmFire)projectile);
                }
                else if (projectile is PlagueCloud)
                {
                     ProjectileManager.mInactivePlagueCloudProjectiles.Enqueue((PlagueCloud)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.Base)
                {
                     // Base Projectile instances fall to this branch; a subclass reporting
                     // Base would also land in the base pool.
                     ProjectileManager.mInactiveBaseProjectiles.Enqueue(projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.Missile)
                {
                     ProjectileManager.mInactiveMissileProjectiles.Enqueue((Missile)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.HomingMissile)
                {
                     ProjectileManager.mInactiveHomingMissileProjectiles.Enqueue((HomingMissile)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.Flak)
                {
                     ProjectileManager.mInactiveFlakProjectiles.Enqueue((Flak)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.EMP)
                {
                     ProjectileManager.mInactiveEMPProjectiles.Enqueue((EMP)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.EnemyBase)
                {
                     ProjectileManager.mInactiveEnemyBaseProjectiles.Enqueue((EnemyBaseProjectile)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.NapalmBomb)
                {
                     ProjectileManager.mInactiveNapalmBombProjectiles.Enqueue((NapalmBomb)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.Plague)
                {
                     ProjectileManager.mInactivePlagueProjectiles.Enqueue((Plague)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.Spread)
                {
                    ProjectileManager.mInactiveSpreadProjectiles.Enqueue((Spread)projectile);
                }
            }
        }








        // Call on each projectile so that each one may load the model its to use
        public static void LoadContent()
        {
            for (int i = 0; i < mBaseProjectiles.Length; ++i)
            {
                mBaseProjectiles[i].LoadContent();
            }

            for (int i = 0; i < mMissileProjectiles.Length; ++i)
            {
                mMissileProjectiles[i].LoadContent();
            }

            for (int i = 0; i < mHomingMissileProjectiles.Length; ++i)
            {
                mHomingMissileProjectiles[i].LoadContent();
            }

            for (int i = 0; i < mFlakProjectiles.Length; ++i)
            {
                mFlakProjectiles[i].LoadContent();
            }

            for (int i = 0; i < mFlakShrapnelProjectiles.Length; ++i)
            {
                mFlakShrapnelProjectiles[i].LoadContent();
            }

            for (int i = 0; i < mEMPProjectiles.Length; ++i)
            {
                mEMPProjectiles[i].LoadContent();
            }

            for (int i = 0; i < mEnemyBaseProjectiles.Length; ++i)
            {
                mEnemyBaseProjectiles[i].LoadContent();
            }

            for (int i = 0; i < mNapalmBombProjectiles.Length; ++i)
            {
                mNapalmBombProjectiles[i].LoadContent();
            }

            for (int i = 0; i < mPlagueProjectiles.Length; ++i)
            {
                mPlagueProjectiles[i].LoadContent();
            }

            for (int i = 0; i < mPlagueCloudProjectiles.Length; ++i)
            {
                mPlagueCloudProjectiles[i].LoadContent();
            }

            for (int i = 0; i < mSpreadProjectiles.Length; ++i)
            {
                mSpreadProjectiles[i].LoadContent();
            }
        }
        
        
        
        
        
        // Creates a new projectile, returns the projectile on success, null on failure
        public static Projectile AddProjectile(ProjectileClass projectileClass, ObjectOwner projectileOwner, GameObject owningObject)
        {
            // Spread is checked here, but FlakShrapnel, NapalmFire and PlagueCloud have their own
            // Add methods and are never handed out by this one.
            Projectile projectile = null;

            // Each branch also requires a free instance, so an empty pool and an unsupported class
            // both fall through to null.
            if (projectileClass == ProjectileClass.Base && mInactiveBaseProjectiles.Count > 0)
            {
                projectile = mInactiveBaseProjectiles.Dequeue();
            }
            else if (projectileClass == ProjectileClass.Spread && mInactiveSpreadProjectiles.Count > 0)
            {
                projectile = mInactiveSpreadProjectiles.Dequeue();
            }
            else if (projectileClass == ProjectileClass.Missile && mInactiveMissileProjectiles.Count > 0)
            {
                projectile = mInactiveMissileProjectiles.Dequeue();
            }
            else if (projectileClass == ProjectileClass.HomingMissile && mInactiveHomingMissileProjectiles.Count > 0)
            {
                projectile = mInactiveHomingMissileProjectiles.Dequeue();
            }
            else if (projectileClass == ProjectileClass.Flak && mInactiveFlakProjectiles.Count > 0)
            {
                projectile = mInactiveFlakProjectiles.Dequeue();
            }
            else if (projectileClass == ProjectileClass.EMP && mInactiveEMPProjectiles.Count > 0)
            {
                projectile = mInactiveEMPProjectiles.Dequeue();
            }
            else if (projectileClass == ProjectileClass.EnemyBase && mInactiveEnemyBaseProjectiles.Count > 0)
            {
                projectile = mInactiveEnemyBaseProjectiles.Dequeue();
            }
            else if (projectileClass == ProjectileClass.NapalmBomb && mInactiveNapalmBombProjectiles.Count > 0)
            {
                projectile = mInactiveNapalmBombProjectiles.Dequeue();
            }
            else if (projectileClass == ProjectileClass.Plague && mInactivePlagueProjectiles.Count > 0)
            {
                projectile = mInactivePlagueProjectiles.Dequeue();
            }
            else
            {
                // Uh-oh, we're boned - not enough projectiles!  :(
                return null;
            }

            // Setup the projectile values
            projectile.mOwner = projectileOwner;
            // Owner fields are set before ActivateProjectile so the activation can read them.
            projectile.mOwningObject = owningObject;
            // Callers should check for null first; the projectile is alive and listed only when
            // non-null.
            projectile.ActivateProjectile();

            // Also add the projectile to the relevant active list
            if (projectileOwner == ObjectOwner.Enemy)
            {
                // Owners other than Enemy or Player get an activated projectile in no active list,
                // so it is never updated, drawn or returned.
                ProjectileManager.mActiveEnemyProjectiles.AddFirst(projectile);
            }
            else if (projectileOwner == ObjectOwner.Player)
            {
                ProjectileManager.mActivePlayerProjectiles.AddFirst(projectile);
            }
            return projectile;
        }








        // Creates a new flak shrapnel projectile
        // Note - very similar to AddProjectile however to avoid the synchronous modify foreach issue 
        // we have to add FlakShrapnel instances to a queue and add to the linked list in Update method
        public static FlakShrapnel AddFlakShrapnelProjectile(ObjectOwner projectileOwner, GameObject owningObject)
        {
            FlakShrapnel flakShrapnel = null;

            // Shrapnel is spawned from inside a projectile's Update, while Update's foreach runs
            // over the active lists.
            if (mInactiveFlakShrapnelProjectiles.Count > 0)
            {
                flakShrapnel = mInactiveFlakShrapnelProjectiles.Dequeue();
            }
            else
            {
                // Uh-oh, boned
                return null;
            }

            // Setup the projectile values
            flakShrapnel.mOwner = projectileOwner;
            flakShrapnel.mOwningObject = owningObject;
            flakShrapnel.ActivateProjectile();

            // Also add the projectile to the relevant active list
            if (projectileOwner == ObjectOwner.Enemy)
            {
                // Queued rather than added, so the foreach over mActiveEnemyProjectiles is not
                // changed during iteration; it joins at the start of the next Update.
                mEnemyProjectilesToActivate.Enqueue(flakShrapnel);
            }
            else if (projectileOwner == ObjectOwner.Player)
            {
                mPlayerProjectilesToActivate.Enqueue(flakShrapnel);
            }
            return flakShrapnel;
        }








        // Creates a new napalm fire projectile
        public static NapalmFire AddNapalmFireProjectile(ObjectOwner projectileOwner, GameObject owningObject)
        {
            NapalmFire napalmFire = null;

            // Same deferred activation as flak shrapnel, since napalm fire is created during
            // another projectile's update.
            if (mInactiveNapalmFireProjectiles.Count > 0)
            {
                napalmFire = mInactiveNapalmFireProjectiles.Dequeue();
            }
            else
            {
                // Uh-oh, boned
                return null;
            }

            // Setup the projectile values
            napalmFire.mOwner = projectileOwner;
            napalmFire.mOwningObject = owningObject;
            napalmFire.ActivateProjectile();

            // Also add the projectile to the relevant active list
            if (projectileOwner == ObjectOwner.Enemy)
            {
                // The fire is live at once but is not updated or drawn until the next Update moves
                // it into the active list.
                mEnemyProjectilesToActivate.Enqueue(napalmFire);
            }
            else if (projectileOwner == ObjectOwner.Player)
            {
                mPlayerProjectilesToActivate.Enqueue(napalmFire);
            }
            return napalmFire;
        }








        // Creates a new plague cloud projectile
        public static PlagueCloud AddPlagueCloudProjectile(ObjectOwner projectileOwner, GameObject owningObject)
        {
            PlagueCloud plagueCloud = null;

            // Plague clouds use the same deferred path as shrapnel and napalm fire.
            if (mInactivePlagueCloudProjectiles.Count > 0)
            {
                plagueCloud = mInactivePlagueCloudProjectiles.Dequeue();
            }
            else
            {
                // Uh-oh, boned
                return null;
            }

            // Setup the projectile values
            plagueCloud.mOwner = projectileOwner;
            plagueCloud.mOwningObject = owningObject;
            plagueCloud.ActivateProjectile();

            // Also add the projectile to the relevant active list
            if (projectileOwner == ObjectOwner.Enemy)
            {
                mEnemyProjectilesToActivate.Enqueue(plagueCloud);
            }
            else if (projectileOwner == ObjectOwner.Player)
            {
                mPlayerProjectilesToActivate.Enqueue(plagueCloud);
            }
            return plagueCloud;
        }

        
        
        
        
        
        // Update active projectiles
        public static void Update(GameTime gameTime)
        {
            // ACTIVATE PROJECTILES LINKED LISTS

            // Inject any enemy projectiles in the "to activate" queque into the list of active projectiles
            while (mEnemyProjectilesToActivate.Count > 0)
            {
                // Draining before the foreach loops is what makes adding spawned projectiles
                // during iteration safe.
                mActiveEnemyProjectiles.AddFirst(mEnemyProjectilesToActivate.Dequeue());
            }

            // Inject any player projectiles in the "to activate" queque into the list of active projectiles
            while (mPlayerProjectilesToActivate.Count > 0)
            {
                mActivePlayerProjectiles.AddFirst(mPlayerProjectilesToActivate.Dequeue());
            }






            // ENEMY PROJECTILES

            // Iterate through currently active enemy projectiles
            foreach (Projectile projectile in mActiveEnemyProjectiles)
            {
                // Update enemy projectile
                projectile.Update(gameTime);

                // If the projectile is no longer alive then kill it, OR - if the projectile is not in view, kill it
                if (projectile.bIsAlive == false || projectile.IsInViewFrustum == false)
                {
                    // Leaving the view also retires a projectile, so anything that moves off
                    // screen is recycled even while still alive.
                    mProjectilesToKill.Enqueue(projectile);
                }
            }







            // PLAYER PROJECTILES            

            // Iterate through currently active player projectiles            
            foreach (Projectile projectile in mActivePlayerProjectiles)
            {
                // Update player projectile
                projectile.Update(gameTime);

                // If the projectile is no longer alive then kill it, OR - if the projectile is not in view, kill it
                if (projectile.bIsAlive == false || projectile.IsInViewFrustum == false)
                {
                    // Marked only; removal waits until both foreach loops have finished.
                    mProjectilesToKill.Enqueue(projectile);
                }
            }









            // KILL NECESSARY PROJECTILES
            while (mProjectilesToKill.Count > 0)
            {
                // The queue is shared with PrepareForNewGame and is always empty when either
                // method returns.
                Projectile projectile = mProjectilesToKill.Dequeue();

                // Kill the projectile and remove it from the required list
                projectile.bIsAlive = false;

                if (projectile.mOwner == ObjectOwner.Enemy)
                {
                    ProjectileManager.mActiveEnemyProjectiles.Remove(projectile);
                }
                else if (projectile.mOwner == ObjectOwner.Player)
                {
                    ProjectileManager.mActivePlayerProjectiles.Remove(projectile);
                }

                // Type tests come before ProjectileClass tests for the same reason as in
                // PrepareForNewGame.
                if (projectile is FlakShrapnel)
                {
                    ProjectileManager.mInactiveFlakShrapnelProjectiles.Enqueue((FlakShrapnel)projectile);
                }
                else if (projectile is NapalmFire)
                {
                    ProjectileManager.mInactiveNapalmFireProjectiles.Enqueue((NapalmFire)projectile);
                }
                else if (projectile is PlagueCloud)
                {
                    ProjectileManager.mInactivePlagueCloudProjectiles.Enqueue((PlagueCloud)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.Base)
                {
                    // Spread is tested straight after Base here; branch order elsewhere
                    // differs but each class maps to one pool.
                    ProjectileManager.mInactiveBaseProjectiles.Enqueue(projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.Spread)
                {
                    ProjectileManager.mInactiveSpreadProjectiles.Enqueue((Spread)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.Missile)
                {
                    ProjectileManager.mInactiveMissileProjectiles.Enqueue((Missile)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.HomingMissile)
                {
                    ProjectileManager.mInactiveHomingMissileProjectiles.Enqueue((HomingMissile)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.Flak)
                {
                    ProjectileManager.mInactiveFlakProjectiles.Enqueue((Flak)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.EMP)
                {
                    ProjectileManager.mInactiveEMPProjectiles.Enqueue((EMP)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.EnemyBase)
                {
                    ProjectileManager.mInactiveEnemyBaseProjectiles.Enqueue((EnemyBaseProjectile)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.NapalmBomb)
                {
                    ProjectileManager.mInactiveNapalmBombProjectiles.Enqueue((NapalmBomb)projectile);
                }
                else if (projectile.ProjectileClass == ProjectileClass.Plague)
                {
                    ProjectileManager.mInactivePlagueProjectiles.Enqueue((Plague)projectile);
                }
            }
        }







        // Iterate through projectiles drawing all
        public static void Draw()
        {
            // Draw all enemy projectiles
            foreach (Projectile projectile in mActiveEnemyProjectiles)
            {
                // Enemy projectiles are drawn before player projectiles.
                projectile.Draw();
            }


            // Draw all player projectiles
            foreach (Projectile projectile in mActivePlayerProjectiles)
            {
                projectile.Draw();
            }
        }
    }
}
