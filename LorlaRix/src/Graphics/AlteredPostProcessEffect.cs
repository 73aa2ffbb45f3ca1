/*
 * Runs a shader over rendered images: it can copy the back buffer and draw it back through the
 * effect, reprocess the target on top of the RenderTargetManager stack, process a given texture
 * into a given target, or draw a texture through the effect onto the current target. Subclasses
 * supply the effect in LoadEffect. Initialize must run before any apply method, because it loads
 * the effect and sizes the resolve texture. Every draw path opens the effect, draws once per pass
 * inside a SpriteBatch, then closes both.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LorlaRix.Graphics
{
    public abstract class AlteredPostProcessEffect
    {
        /// <summary>
        /// Blend used only when the processed back buffer is drawn over itself; the other draw
        /// methods take their blend as an argument.
        /// </summary>
        private SpriteBlendMode mBlendMode;

        protected Effect mEffect;
        public Effect Effect
        {
            get { return mEffect; }
        }
        /// <summary>
        /// Copy of the back buffer, sized in Initialize to the back buffer dimensions at that
        /// moment.
        /// </summary>
        protected ResolveTexture2D mBackBufferTexture;
        public SpriteBlendMode BlendMode
        {
            get { return this.mBlendMode; }
            set { this.mBlendMode = value; }
        }
        protected abstract void LoadEffect();
        public void Initialize()
        {
            LoadEffect();
            InitializeParameters();
            PresentationParameters pp = GameCore.mGraphics.GraphicsDevice.PresentationParameters;
            mBackBufferTexture = new ResolveTexture2D(GameCore.mGraphics.GraphicsDevice,
                                    pp.BackBufferWidth, pp.BackBufferHeight, 1, SurfaceFormat.Color);
        }
        protected virtual void InitializeParameters()
        {
        }
        public virtual void Update(GameTime gameTime)
        {
        }
        public virtual void SetParameters()
        {
        }
        public void ApplyPostProcessToBackBuffer()
        {
            GameCore.mGraphics.GraphicsDevice.ResolveBackBuffer(mBackBufferTexture);
            // Additive and AlphaBlend mix the shader output with what the back buffer already
            // holds, so the unprocessed frame is first drawn back opaquely as the base to blend
            // onto.
            if (mBlendMode == SpriteBlendMode.Additive || mBlendMode == SpriteBlendMode.AlphaBlend)
            {
                GameCore.mSpriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.SaveState);
                GameCore.mSpriteBatch.Draw(mBackBufferTexture, Vector2.Zero, Color.White);
                GameCore.mSpriteBatch.End();
            }
            // Immediate sort mode makes SpriteBatch submit each Draw at once, so the pass begun
            // just before it is the one that renders it; Deferred would hold the draws until End,
            // after the passes have closed.
            GameCore.mSpriteBatch.Begin(mBlendMode, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            mEffect.Begin();
            for (int i = 0; i < mEffect.CurrentTechnique.Passes.Count; ++i)
            {
                mEffect.CurrentTechnique.Passes[i].Begin();
                GameCore.mSpriteBatch.Draw(mBackBufferTexture, Vector2.Zero, Color.White);

                mEffect.CurrentTechnique.Passes[i].End();
            }
            GameCore.mSpriteBatch.End();
            mEffect.End();
        }
        /// <summary>
        /// Replaces the topmost stacked target's contents with a processed copy, using renderTarget
        /// as scratch; returns false without drawing when nothing is stacked. With stack [A]: A is
        /// popped for its texture, renderTarget is pushed and filled with that texture stretched
        /// through the effect, then popped, A is pushed back and the result is drawn over it,
        /// stretched to A's size with eBlendMode.
        /// </summary>
        public bool ApplyPostProcessToCurrentRenderTarget(RenderTarget2D renderTarget, SpriteBlendMode eBlendMode)
        {
            if (RenderTargetManager.mRenderTargetStack.Count == 0) return false;
            RenderTarget2D topRenderTarget = RenderTargetManager.mRenderTargetStack.Peek();
            Texture2D originalTexture = RenderTargetManager.PopRenderTarget();
            RenderTargetManager.PushRenderTarget(renderTarget);
            GameCore.mSpriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            mEffect.Begin();
            for (int i = 0; i < mEffect.CurrentTechnique.Passes.Count; ++i)
            {
                mEffect.CurrentTechnique.Passes[i].Begin();
                GameCore.mSpriteBatch.Draw(originalTexture, new Rectangle(0, 0, renderTarget.Width, renderTarget.Height), Color.White);

                mEffect.CurrentTechnique.Passes[i].End();
            }
            GameCore.mSpriteBatch.End();
            mEffect.End();
            Texture2D processedTexture = RenderTargetManager.PopRenderTarget();
            RenderTargetManager.PushRenderTarget(topRenderTarget);
            GameCore.mSpriteBatch.Begin(eBlendMode, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            GameCore.mSpriteBatch.Draw(processedTexture, new Rectangle(0, 0, topRenderTarget.Width, topRenderTarget.Height), Color.White);
            GameCore.mSpriteBatch.End();
            return true;
        }
        /// <summary>
        /// Draws texture unscaled at the origin through the effect into renderTarget and returns
        /// that target's texture; popping rebinds the previous stacked target, or the back buffer.
        /// bClear wipes colour to transparent black and depth to 1 first.
        /// </summary>
        public Texture2D ApplyPostProcessToTexture(Texture2D texture, RenderTarget2D renderTarget, SpriteBlendMode eBlendMode, bool bClear)
        {
            RenderTargetManager.PushRenderTarget(renderTarget);
            if (bClear)
            {
                GameCore.GraphicsDevice.Clear(ClearOptions.Target, Color.TransparentBlack, 1.0f, 0);
                GameCore.GraphicsDevice.Clear(ClearOptions.DepthBuffer, Color.TransparentBlack, 1.0f, 0);
            }
            GameCore.mSpriteBatch.Begin(eBlendMode, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            mEffect.Begin();
            for (int i = 0; i < mEffect.CurrentTechnique.Passes.Count; ++i)
            {
                mEffect.CurrentTechnique.Passes[i].Begin();
                GameCore.mSpriteBatch.Draw(texture, Vector2.Zero, Color.White);

                mEffect.CurrentTechnique.Passes[i].End();
            }
            GameCore.mSpriteBatch.End();
            mEffect.End();
            return RenderTargetManager.PopRenderTarget();
        }
        /// <summary>
        /// Draws through the effect onto whatever target is bound, at position and tinted by color,
        /// without resolving or changing targets.
        /// </summary>
        public void RenderTextureToScreen(Texture2D texture, Vector2 position, Color color, SpriteBlendMode blendMode)
        {
            GameCore.mSpriteBatch.Begin(blendMode, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            mEffect.Begin();
            for (int i = 0; i < mEffect.CurrentTechnique.Passes.Count; ++i)
            {
                mEffect.CurrentTechnique.Passes[i].Begin();
                GameCore.mSpriteBatch.Draw(texture, position, color);

                mEffect.CurrentTechnique.Passes[i].End();
            }
            GameCore.mSpriteBatch.End();
            mEffect.End();
        }
        /// <summary>
        /// Same as the position overload, but stretches the texture to fill region.
        /// </summary>
        public void RenderTextureToScreen(Texture2D texture, Rectangle region, Color color, SpriteBlendMode blendMode)
        {
            GameCore.mSpriteBatch.Begin(blendMode, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            mEffect.Begin();
            for (int i = 0; i < mEffect.CurrentTechnique.Passes.Count; ++i)
            {
                mEffect.CurrentTechnique.Passes[i].Begin();
                GameCore.mSpriteBatch.Draw(texture, region, color);

                mEffect.CurrentTechnique.Passes[i].End();
            }
            GameCore.mSpriteBatch.End();
            mEffect.End();
        }
    }
}
