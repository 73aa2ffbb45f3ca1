using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LorlaRix;
using LorlaRix.GUI;

namespace SwarmClasses
{
    /// <summary>
    /// Scales a label's text between the minimum and maximum scale as the fader's percentage
    /// changes.
    /// </summary>
    public class ControlResizingFader : ControlFader
    {
        private float mMinScale = 1.0f;
        private float mMaxScale = 1.25f;
        private float mScaleDifference;

        /// <summary>
        /// This fader class uses a minimum and maximum scale values
        /// </summary>
        /// <param name="fadeTime">The time for a complete fade in or out</param>
        /// <param name="minScale">The minimum scale value for the text scale</param>
        /// <param name="maxScale">The maximum scale value for the text scale</param>
        public ControlResizingFader(float fadeTime, float minScale, float maxScale)
            : base(fadeTime)
        {
            mMinScale = minScale;
            mMaxScale = maxScale;
            mScaleDifference = mMaxScale - mMinScale;
        }

        public override void Animate(GameTime gameTime)
        {
            if (mFadeDirection == FadeDirection.None)
                return;

            // The base resets the direction to None on the last frame, so it is read first.
            FadeDirection direction = mFadeDirection;
            base.Animate(gameTime);
            
            // The animated control must be a Label; any other control leaves lab null.
            Label lab = AnimatedControl as Label;

            if (direction == FadeDirection.Out)
            {
                // For example, with scales 1 and 1.25 at 40% faded, the text scale is 1 + 0.25 ×
                // 0.4 = 1.1.
                lab.TextScale = mMinScale + mScaleDifference * PercentFaded;
            }
            else if (direction == FadeDirection.In)
            {
                lab.TextScale = mMinScale + mScaleDifference * (1 - PercentFaded);
            }
        }
    }
}
