/*
 * Fades a GUI control's Opacity between 0 and 1 over mFadeTime seconds. FadeIn or FadeOut sets the
 * opacity to the starting value, resets the timer and sets the direction. Animate must then be
 * called with each frame's GameTime. It adds the elapsed time, clamps the timer to the fade length
 * and sets the opacity from the ratio. When the timer reaches the end, it returns the direction to
 * None.
 */
using Microsoft.Xna.Framework;

using LorlaRix.GUI;


namespace SwarmClasses
{
    public class ControlFader:ControlAnimator
    {
        /// <summary>
        /// Keeps its last value after a fade ends, because the timer is only reset by the next
        /// FadeIn or FadeOut.
        /// </summary>
        public float PercentFaded { get { return mTimeThisFade / mFadeTime; } }
        public bool IsFading { get { return mFadeDirection != FadeDirection.None; } }
        public FadeDirection FadeDirection { get { return mFadeDirection; } }
        protected FadeDirection mFadeDirection = FadeDirection.None;

        protected float mFadeTime;
        protected float mTimeThisFade;

        public ControlFader(float fadeTime)
        {
            mFadeTime = fadeTime;
        }

        public void FadeIn()
        {
            AnimatedControl.Opacity = 0.0f;
            mTimeThisFade = 0.0f;
            mFadeDirection = FadeDirection.In;
        }

        public void FadeOut()
        {
            AnimatedControl.Opacity = 1.0f;
            mTimeThisFade = 0.0f;
            mFadeDirection = FadeDirection.Out;
        }

        public override void Animate(GameTime gameTime)
        {
            if (mFadeDirection == FadeDirection.None)
                return;

            mTimeThisFade += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Clamping lets the last frame land exactly on mFadeTime, so the equality test below
            // can end the fade. For example, with a 0.5 s fade, a timer at 0.48 plus a 0.033 s
            // frame becomes 0.5.
            if (mTimeThisFade > mFadeTime)
                mTimeThisFade = mFadeTime;

            if (mFadeDirection == FadeDirection.In)
                AnimatedControl.Opacity = mTimeThisFade / mFadeTime;
            else if (mFadeDirection == FadeDirection.Out)
                AnimatedControl.Opacity = 1.0f - (mTimeThisFade / mFadeTime);

            // The end values are written exactly, so opacity finishes at a clean 0 or 1. Setting
            // the direction to None makes later Animate calls return at once.
            if (mTimeThisFade == mFadeTime)
            {
                if (mFadeDirection == FadeDirection.In)
                    AnimatedControl.Opacity = 1.0f;
                else if (mFadeDirection == FadeDirection.Out)
                    AnimatedControl.Opacity = 0.0f;

                mFadeDirection = FadeDirection.None;
            }
        }
    }

}
