using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using LorlaRix;
using LorlaRix.GUI;
namespace SwarmClasses
{
    /// <summary>
    /// Pulses a control's alpha and size together, about three times a second. It grows around its
    /// centre from the bounds it had when it was attached.
    /// </summary>
    public class ResizingFlashingAnimator : ControlAnimator
    {
        //keeps track of how much the window should shrink and grow
        float mScaleDiff;

        float mMinScale = 1f;
        float mMaxScale = 1.25f;

        Rectangle mOriginalBounds = Rectangle.Empty;

        public ResizingFlashingAnimator(float minScale, float maxScale)
            : base()
        {
            mMinScale = minScale;
            mMaxScale = maxScale;

            mScaleDiff = mMaxScale - mMinScale;
        }

        ///<summary>
        ///Remembers the original bounds of the animated control
        ///</summary>
        protected override void SetAnimatedControl(Control animatedControl)
        {
            // The bounds are captured before animating, so each frame scales from the original
            // size rather than compounding.
            mOriginalBounds = animatedControl.Bounds;
            base.SetAnimatedControl(animatedControl);
        }

        ///<summary>
        ///Fades the control toward fading out and in and also scales the control
        ///</summary>
        public override void Animate(GameTime gameTime)
        {
            // Alpha ranges from 105 to 255. For example, 0.5 * 150 + 105 = 180.
            int fadeChange = (int)(Math.Abs(Math.Sin(gameTime.TotalGameTime.TotalSeconds * 3)) * 150 + 105);
            AnimatedControl.BackColor = new Color((byte)255, (byte)255, (byte)255, (byte)fadeChange);

            //scale relative to mOriginalBounds
            float scale = (float)Math.Abs(Math.Sin(gameTime.TotalGameTime.TotalSeconds * 3)) * mScaleDiff + mMinScale;

            //calculate the new bounds for the animated control from the original bounds
            int newWidth = (int)(mOriginalBounds.Width * scale);
            int newHeight = (int)(mOriginalBounds.Height * scale);

            //subtract half the difference in width and height from the starting coords to make the control appear like its
            //being zoomed into
            int newX = mOriginalBounds.X - (newWidth - mOriginalBounds.Width) / 2;
            int newY = mOriginalBounds.Y - (newHeight - mOriginalBounds.Height) / 2;


            AnimatedControl.Bounds = new Rectangle(newX, newY, newWidth, newHeight);

        }
    }
}
