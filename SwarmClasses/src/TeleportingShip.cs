/*
 * An enemy ship that jumps between points instead of flying. ProcessPath alternates two phases.
 * First it waits mTeleportDelay seconds and then picks a destination: a random point when there is
 * no path, or the current path node otherwise. It then spends mTeleportTime seconds
 * non-collideable and unable to fire before moving there. During that time, Draw cross-fades the
 * ship between the old spot and the new one. A TeleportingShipOffset adds a small wandering offset
 * to FinalPosition. When a path runs out, the ship is marked dead.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix;
using GameGlobals;


/*
 *  This ship teleports from node to node instead of flying there.
 */

namespace SwarmClasses
{
    /// <summary>
    /// A random walk inside a square of plus or minus mOffsetMax on X and Y, with Z left at zero.
    /// Each axis starts in a random direction and moves at mOffsetMoveSpeed per second. It can flip
    /// on any Update and bounces off the edges.
    /// </summary>
    public class TeleportingShipOffset
    {
        protected bool bIsMovingInPositiveX;
        protected bool bIsMovingInPositiveY;

        protected float mOffsetMoveSpeed;
        protected float mOffsetMax;

        public Vector3 mOffset = Vector3.Zero;

        public TeleportingShipOffset(float offsetMoveSpeed, float offsetMax)
        {
            if (GameCore.mRandom.Next(0, 2) == 0)
                bIsMovingInPositiveX = true;
            else
                bIsMovingInPositiveX = false;

            if (GameCore.mRandom.Next(0, 2) == 0)
                bIsMovingInPositiveY = true;
            else
                bIsMovingInPositiveY = false;

            mOffsetMax = offsetMax;
            mOffsetMoveSpeed = offsetMoveSpeed;
        }

        public void Update(GameTime gameTime)
        {
            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Random.Next(0, 100) returns 0 to 99, so each axis flips on about one call in a
            // hundred. The flip rate therefore follows the number of Update calls, not elapsed
            // time.
            if (GameCore.mRandom.Next(0, 100) == 0)
                bIsMovingInPositiveX = !bIsMovingInPositiveX;

            if (GameCore.mRandom.Next(0, 100) == 0)
                bIsMovingInPositiveY = !bIsMovingInPositiveY;

            if (bIsMovingInPositiveX)
                mOffset.X += mOffsetMoveSpeed * deltaTime;
            else
                mOffset.X -= mOffsetMoveSpeed * deltaTime;

            if (bIsMovingInPositiveY)
                mOffset.Y += mOffsetMoveSpeed * deltaTime;
            else
                mOffset.Y -= mOffsetMoveSpeed * deltaTime;

            // Clamp and reverse at each edge. For example, with a max of 5, an X of 4.999 that
            // moves by 0.005 is set to 5 and heads back.
            if (mOffset.X > mOffsetMax)
            {
                mOffset.X = mOffsetMax;
                bIsMovingInPositiveX = !bIsMovingInPositiveX;
            }

            if (mOffset.X < -mOffsetMax)
            {
                mOffset.X = -mOffsetMax;
                bIsMovingInPositiveX = !bIsMovingInPositiveX;
            }

            if (mOffset.Y > mOffsetMax)
            {
                mOffset.Y = mOffsetMax;
                bIsMovingInPositiveY = !bIsMovingInPositiveY;
            }

            if (mOffset.Y < -mOffsetMax)
            {
                mOffset.Y = -mOffsetMax;
                bIsMovingInPositiveY = !bIsMovingInPositiveY;
            }
        }
    }
    public class TeleportingShip : EnemyShip
    {

        /// <summary>
        /// mTeleportTime is the length of a teleport in seconds and mTeleportDelay the wait between
        /// teleports. Both stay 0 unless the config supplies them.
        /// </summary>
        public float mTeleportTime;
        public float mTeleportDelay;

        private float mTimeDuringTeleport;
        private float mTimeSinceLastTeleport;

        /// <summary>
        /// Each ship gets its own offset, wandering at 0.3 units per second within plus or minus 5
        /// units.
        /// </summary>
        private TeleportingShipOffset mOffset = new TeleportingShipOffset(0.3f, 5f);

        /// <summary>
        /// True from the start of a teleport until arrival. While it is set, the ship is not
        /// collideable, does not fire and is drawn twice.
        /// </summary>
        private bool bIsTeleporting;

        protected TeleportingShip(EnemyConfig config)
            : base(config)
        {
            // Overrides any position set by the base constructor.
            mPosition = new Vector3(-150, 0, 0);
        }

        public override void LoadContent()
        {
            ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\teleportership");
            ObjectScale = 0.1f;
            ObjectBoundingRadiusPercentage = 2f;
        }

        /// <summary>
        /// Adds the wandering offset on top of the base final position, so the ship drifts around
        /// its spot between jumps.
        /// </summary>
        public override Vector3 FinalPosition
        {
            get
            {
                return base.FinalPosition + mOffset.mOffset;
            }
            
        }

        #region Static public methods

        static public TeleportingShip CreateFromConfig(EnemyConfig config)
        {

            if (config.mEnemyShipClass == EnemyShipClass.TeleportingShip)
            {
                TeleportingShip ship = new TeleportingShip(config);

                // Each parameter is read only if present. With a delay left at 0, the first
                // ProcessPath call with a positive frame time starts a teleport.
                if (config.IsFloatInDictionary(EnemyCustomParameter.TeleportDelay))
                    ship.mTeleportDelay = config.GetFloatFromDictionary(EnemyCustomParameter.TeleportDelay);
                if (config.IsFloatInDictionary(EnemyCustomParameter.TeleportTime))
                    ship.mTeleportTime = config.GetFloatFromDictionary(EnemyCustomParameter.TeleportTime);

                return ship;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Overridden with an empty body, so the ship moves only through the position jumps in
        /// ProcessPath.
        /// </summary>
        public override void ApproachTargetPoint(GameTime gameTime)
        {
        }

        public override void ProcessPath(GameTime gameTime)
        {
            // Without a path, the ship jumps to random points with X in -120..120, Y in 50..110
            // and Z at 0.
            if (mPath == null)
            {
                float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (!bIsTeleporting)
                {
                    mTimeSinceLastTeleport += deltaTime;

                    // Starting a teleport only records the destination. The move waits until the
                    // teleport timer runs out, which gives Draw time to fade between the two
                    // spots.
                    if (mTimeSinceLastTeleport > mTeleportDelay)
                    {
                        bIsTeleporting = true;
                        bIsCollideable = false;
                        mTimeDuringTeleport = 0.0f;
                        mTargetPosition = new Vector3(UtilityFunctions.GenerateRandomBetween(-120, 120), UtilityFunctions.GenerateRandomBetween(50, 110), 0);
                    }
                }
                else
                {
                    mTimeDuringTeleport += deltaTime;
                    if (mTimeDuringTeleport > mTeleportTime)
                    {
                        bIsTeleporting = false;
                        bIsCollideable = true;

                        // The move happens at the end of the phase, and the wait timer restarts
                        // only then, so the delay counts from arrival.
                        mPosition = mTargetPosition.Value;
                        mTimeSinceLastTeleport = 0.0f;
                    }
                }
                return;
            }

           


            // force the target to always update to the next node's target, allowing us to ignore the radius limits
            if (mPath != null)
            {
                if (!mPath.IsPathFinished)
                {
                    float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

                    if (!bIsTeleporting)
                    {
                        mTimeSinceLastTeleport += deltaTime;


                        if (mTimeSinceLastTeleport > mTeleportDelay)
                        {
                            bIsTeleporting = true;
                            bIsCollideable = false;
                            mTimeDuringTeleport = 0.0f;
                            // The destination is copied from the current node when the teleport
                            // starts. On arrival, the position is read from that node's
                            // TargetPosition again.
                            mTargetPosition = new Vector3(mPath.CurrentNode.TargetPosition.X, mPath.CurrentNode.TargetPosition.Y, mPath.CurrentNode.TargetPosition.Z);
                        }
                    }
                    else
                    {
                        mTimeDuringTeleport += deltaTime;
                        if (mTimeDuringTeleport > mTeleportTime)
                        {
                            bIsTeleporting = false;
                            bIsCollideable = true;
                            mPosition = mPath.CurrentNode.TargetPosition;
                            mTimeSinceLastTeleport = 0.0f;
                            // Moving to the next node after each arrival makes the following
                            // teleport aim further along the path. Once IsPathFinished is true,
                            // the ship is marked not alive.
                            mPath.NextNode();
                            
                        }
                    }
                }
                else
                    bIsAlive = false;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // The offset wanders on every Update, whether or not a teleport is under way.
            mOffset.Update(gameTime);
        }

        public override void UpdateTurret(GameTime gameTime)
        {
            // Targeting is refreshed whenever the turret can shoot. Firing also needs a targeting
            // profile other than TargetNone, the ship in view, and no teleport under way.
            mTurret.Update(gameTime);

            // because of the nature of teleporting we have to always target when we can
            if (mTurret.bCanShoot)
                UpdateTargeting(mTurret);

            if (mTargetingProfile != EnemyTargetingProfile.TargetNone && IsInViewFrustum && !bIsTeleporting)
                ShootTurret();
        }

        public override void Draw()
        {
            // In a formation, the fade follows the SimulationShip's teleport timer, so all members
            // fade together. Each member's second image is drawn at its own slot: its position
            // node plus that slot's wandering offset, around the simulation ship's destination.
            if (mFormation != null) // special case for when we are in a formation
            {
                if (((TeleportingShip)mFormation.SimulationShip).bIsTeleporting)
                {
                    float t = ((TeleportingShip)mFormation.SimulationShip).mTimeDuringTeleport / ((TeleportingShip)mFormation.SimulationShip).mTeleportTime;
                    float invT = 1 - t;

                    // mPosition is saved in a shared global and restored after the second draw,
                    // because that draw moves the ship to its destination for the moment.
                    Globals.mGlobalVector3 = this.mPosition;

                    // t runs from 0 to 1 over the teleport. At t = 0.25, for example, the old spot
                    // draws at alpha 0.75 and the destination at 0.25.
                    this.mAlpha = invT;
                    base.Draw();

                    this.mAlpha = t;

                    int index = mFormation.GetIndexOfShip(this);

                    mPosition = UtilityFunctions.Vector2ToVector3(mFormation.PositionNodes[index] + mFormation.PositionOffsetNodes[index].mOffset) + mFormation.SimulationShip.mTargetPosition.Value;

                    base.Draw();
                    mPosition = Globals.mGlobalVector3;
                    return;
                }
                else
                {
                    // The formation is not teleporting, so the ship is drawn once at full alpha.
                    this.mAlpha = 1.0f;
                    base.Draw();
                    return;
                }
            }

            if (!bIsTeleporting)
            {
                mAlpha = 1.0f;
                base.Draw();
            }
            else
            {
                // The same cross-fade as in a formation, but the second image is drawn at this
                // ship's own mTargetPosition.
                float t = mTimeDuringTeleport / mTeleportTime;
                float invT = 1 - t;

                Globals.mGlobalVector3 = this.mPosition;

                this.mAlpha = invT;
                base.Draw();

                this.mAlpha = t;

                this.mPosition = mTargetPosition.Value;

                base.Draw();
                mPosition = Globals.mGlobalVector3;
               
            }
        }
    }
}
