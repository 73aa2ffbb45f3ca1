/*
 * Draws one lightning-style connection from an EMP to a single linked object as a chain of line
 * segments. The constructor builds 1 + EMPLinkNumSegments lines. When not paused, Draw anchors the
 * chain's ends to the EMP and the target, splits the span evenly and jitters each inner joint
 * sideways. It then recalculates the lines and draws them with a width that shrinks with the
 * parent's energy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using LorlaRix;
using LorlaRix.Graphics;

namespace SwarmClasses
{
    public class EMPLink
    {
        #region Properties

        protected EMP mParentEMP;
        
        protected Damageable mLinkedObject;
        public Damageable LinkedObject
        {
            get { return mLinkedObject; }
            set { mLinkedObject = value; }
        }

        public List<Line> mLinkLine = new List<Line>(3);

        #endregion Properties

        #region Methods

        public EMPLink(EMP parentEMP)
            : base()
        {
            mParentEMP = parentEMP;
            // Placeholder points; Draw overwrites them with real positions before the lines are
            // first used.
            mLinkLine.Add(new Line(Vector2.Zero, Vector2.One));

            //3 extra node for zig zag look
            for(int i = 0; i < GameGlobals.Settings.EMPLinkNumSegments; i++)
            {
                mLinkLine.Add(new Line(Vector2.One * i, Vector2.One * (i + 1), .25f));
            }
        }

        public void Draw()
        {
            // While paused the geometry is left as it was, so the arc freezes but is still drawn.
            if (!GameGlobals.Globals.bIsPaused)
            {
                mLinkLine[0].p1 = mParentEMP.mPosition.Vector3ToVector2();
                mLinkLine[mLinkLine.Count - 1].p2 = mLinkedObject.mPosition.Vector3ToVector2();

                Vector2 line = mLinkLine[mLinkLine.Count - 1].p2 - mLinkLine[0].p1;

                Vector2 normalLine = line;
                normalLine.Normalize();
                // Rotating the unit direction by a quarter turn gives the perpendicular along
                // which the joints are jittered.
                normalLine = Vector2.Transform(normalLine, Matrix.CreateRotationZ(MathHelper.PiOver2));

                if (mLinkLine.Count > 1)
                {
                    // Each segment spans line / Count; with four segments, each covers a quarter.
                    // The last segment's p2 stays on the target.
                    for (int i = 0; i < mLinkLine.Count; i++)
                    {
                        if (i != 0)
                        {
                            mLinkLine[i].p1 = mLinkLine[i - 1].p2;
                        }
                        if (i != mLinkLine.Count - 1)
                        {
                            mLinkLine[i].p2 = mLinkLine[i].p1 + (line / mLinkLine.Count);
                        }
                    }
                }

                for (int i = 0; i < mLinkLine.Count - 1; i++)
                {
                    // Each joint moves by a random amount in [-1, 1) units along the normal, and
                    // the next segment's start follows it so the chain stays connected. The end
                    // point on the target is never jittered.
                    mLinkLine[i].p2 += ((float)GameCore.mRandom.NextDouble() * 2 - 1) * normalLine;
                    mLinkLine[i + 1].p1 = mLinkLine[i].p2;
                } 

                for (int i = 0; i < mLinkLine.Count; i++)
                {
                    mLinkLine[i].Recalc();
                }
            }

            // Width runs from .25 × 1 × .5 + .125 = .25 at full energy down to .125 when drained.
            GameCore.mLineManager.Draw(mLinkLine, .25f * (mParentEMP.mEnergy / GameGlobals.Settings.EMPMaxEnergy) * .5f + .125f, new Microsoft.Xna.Framework.Graphics.Color(175, 175, 255, 125));
        }

        #endregion Methods
    }
}
