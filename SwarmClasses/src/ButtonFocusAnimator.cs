/*
 * Pulses the transparency of a GUI control every frame, driven by total game time. A button gets a
 * fading white mouse-over back color, a label gets text that never fades far, and a track bar
 * throbs only while focused. Any other control type is left untouched.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix.GUI;

namespace SwarmClasses
{
    public class ButtonFocusAnimator : ControlAnimator
    {
        private float mMinScale = 1.0f;
        private float mMaxScale = 1.25f;

        public ButtonFocusAnimator(float minScale, float maxScale)
        {
            mMinScale = minScale;
            mMaxScale = maxScale;
        }
        /// <summary>
        /// The phase comes from TotalGameTime rather than a per-control counter, so every control
        /// animated this way pulses in step with the others.
        /// </summary>
        public override void Animate(GameTime gameTime)
        {
            if (AnimatedControl is Button)
            {
                Button animatedButton = AnimatedControl as Button;
                // Adding 1 and halving maps sin's -1..1 range onto alpha 0..255. The cycle lasts
                // 2π×100 ms, about 0.63 s.
                int mouseOverAlpha = (int)((Math.Sin(gameTime.TotalGameTime.TotalMilliseconds/100.0) + 1.0) * 255.0 / 2.0);
                animatedButton.MouseOverBackColor = new Color(255, 255, 255, (byte)mouseOverAlpha);
            }
            else if (AnimatedControl is Label)
            {
                Label animatedLabel = AnimatedControl as Label;
                int textAlpha = (int)((Math.Sin(gameTime.TotalGameTime.TotalMilliseconds / 200.0) + 1.0) * 255.0 / 2.0);
                // Squeezes 0..255 into about 168..252, so the text never drops below two-thirds
                // opacity: 0 gives 168 and 255 gives 252.
                textAlpha = (int)(textAlpha * 0.33f + 168.3f);
                animatedLabel.ForeColor = new Color(255, 255, 255, (byte)textAlpha);
            }
            else if (AnimatedControl is TrackBar)
            {
                TrackBar animatedTrackbar = AnimatedControl as TrackBar;
                if (animatedTrackbar.IsFocused)
                {
                    // The absolute value repeats every π×150 ms, about 0.47 s. Scaling by 200 and
                    // adding 50 keeps alpha between 50 and 250.
                    int trackbarAlpha = (int)((Math.Abs(Math.Sin(gameTime.TotalGameTime.TotalMilliseconds / 150.0)) * 200.0f) + 50.0f);
                    animatedTrackbar.BackColor = new Color(255, 255, 255, (byte)trackbarAlpha);
                }
                else
                {
                    // Restores full opacity when focus leaves, so the bar is not left frozen at a
                    // mid-pulse alpha.
                    animatedTrackbar.BackColor = Color.White;
                }
            }
        }
    }
}
