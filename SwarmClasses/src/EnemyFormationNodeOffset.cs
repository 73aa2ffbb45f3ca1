/*
 * Gives a formation node a small wandering 2D offset that stays inside a square of half-width
 * FormationNodeOffsetMax. The constructor picks a random starting direction on each axis. Each
 * Update may flip either direction at random, moves both axes at FormationNodeOffsetMoveSpeed,
 * then clamps them and bounces off the limits. The random source is the shared GameCore.mRandom.
 */
using LorlaRix;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;

namespace SwarmClasses
{
    public class EnemyFormationNodeOffset
    {
        /// <summary>
        /// Starts at zero and, after each Update, lies within plus or minus FormationNodeOffsetMax
        /// on both axes.
        /// </summary>
        public Vector2 mOffset = Vector2.Zero;

        protected bool bIsMovingInPositiveX = false;
        protected bool bIsMovingInPositiveY = false;

        public EnemyFormationNodeOffset()
        {
            // Next(0, 2) gives 0 or 1, so each axis starts in either direction with even odds.
            if (GameCore.mRandom.Next(0, 2) == 0)
            {
                bIsMovingInPositiveX = true;
            }
            else
            {
                bIsMovingInPositiveX = false;
            }

            if (GameCore.mRandom.Next(0, 2) == 0)
            {
                bIsMovingInPositiveY = true;
            }
            else
            {
                bIsMovingInPositiveY = false;
            }
        }

        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The roll happens once per Update call, so flips follow the frame rate: at 60 updates
            // a second each axis flips about three times a second.
            if (GameCore.mRandom.Next(0, 20) == 0) // 1/20 chance to swap directions
            {
                bIsMovingInPositiveX = !bIsMovingInPositiveX;
            }
            if (GameCore.mRandom.Next(0, 20) == 0) // 1/20 chance to swap directions
            {
                bIsMovingInPositiveY = !bIsMovingInPositiveY;
            }

            if (bIsMovingInPositiveX)
            {
                // The step is scaled by frame time; with speed 10 and 0.016 s elapsed the offset
                // moves 0.16.
                mOffset.X += GameGlobals.Settings.FormationNodeOffsetMoveSpeed * elapsed;
            }
            else
            {
                mOffset.X -= GameGlobals.Settings.FormationNodeOffsetMoveSpeed * elapsed;
            }
            if (bIsMovingInPositiveY)
            {
                mOffset.Y += GameGlobals.Settings.FormationNodeOffsetMoveSpeed * elapsed;
            }
            else
            {
                mOffset.Y -= GameGlobals.Settings.FormationNodeOffsetMoveSpeed * elapsed;
            }

            // Clamps and reverses, so with a maximum of 5 an X of 5.1 becomes 5 and starts moving
            // back toward negative.
            if (mOffset.X > GameGlobals.Settings.FormationNodeOffsetMax)
            {
                mOffset.X = GameGlobals.Settings.FormationNodeOffsetMax;
                bIsMovingInPositiveX = !bIsMovingInPositiveX;
            }
            if (mOffset.X < -GameGlobals.Settings.FormationNodeOffsetMax)
            {
                mOffset.X = -GameGlobals.Settings.FormationNodeOffsetMax;
                bIsMovingInPositiveX = !bIsMovingInPositiveX;
            }
            if (mOffset.Y > GameGlobals.Settings.FormationNodeOffsetMax)
            {
                mOffset.Y = GameGlobals.Settings.FormationNodeOffsetMax;
                bIsMovingInPositiveY = !bIsMovingInPositiveY;
            }
            if (mOffset.Y < -GameGlobals.Settings.FormationNodeOffsetMax)
            {
                mOffset.Y = -GameGlobals.Settings.FormationNodeOffsetMax;
                bIsMovingInPositiveY = !bIsMovingInPositiveY;
            }
        }
    }
}
