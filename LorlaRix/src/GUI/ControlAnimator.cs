using Microsoft.Xna.Framework;

namespace LorlaRix.GUI
{
    /// <summary>
    /// Base of the objects that animate a control (its opacity, size, colour). Setting
    /// Control.ControlAnimator attaches the animator, and the control calls Animate on every Update,
    /// even while it is hidden.
    /// </summary>
    public abstract class ControlAnimator
    {
        private Control mAnimatedControl;

        /// <summary>
        /// Setting it goes through SetAnimatedControl, so derived animators can see the control
        /// being attached.
        /// </summary>
        public Control AnimatedControl
        {
            get { return mAnimatedControl; }
            set { SetAnimatedControl(value); }
        }

        public ControlAnimator()
        {
        }

        protected virtual void SetAnimatedControl(Control animatedControl)
        {
            mAnimatedControl = animatedControl;
        }

        public abstract void Animate(GameTime gameTime);
    }
}
