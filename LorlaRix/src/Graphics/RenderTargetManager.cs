/*
 * Keeps a stack of render targets mirrored onto device slot 0, so nested drawing can redirect
 * output and later restore the target active before it; an empty stack means the back buffer.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LorlaRix.Graphics
{
    public static class RenderTargetManager
    {
        public static Stack<RenderTarget2D> mRenderTargetStack = new Stack<RenderTarget2D>();

        public static void PushRenderTarget(RenderTarget2D renderTarget)
        {
            mRenderTargetStack.Push(renderTarget);
            GameCore.mGraphics.GraphicsDevice.SetRenderTarget(0, renderTarget);
        }
        /// <summary>
        /// Rebinds the target beneath the popped one, then returns the popped target's texture; an
        /// empty stack returns null.
        /// </summary>
        public static Texture2D PopRenderTarget()
        {
            if (mRenderTargetStack.Count > 0)
            {
                RenderTarget2D popRenderTarget = mRenderTargetStack.Pop();
                if (mRenderTargetStack.Count > 0)
                    GameCore.mGraphics.GraphicsDevice.SetRenderTarget(0, mRenderTargetStack.Peek());
                else
                    GameCore.mGraphics.GraphicsDevice.SetRenderTarget(0, null);
                return popRenderTarget.GetTexture();
            }
            return null;
        }
        /// <summary>
        /// Gets the top target's texture by popping it, so it is unbound when read, then pushing it
        /// back; the stack ends unchanged.
        /// </summary>
        public static Texture2D PeekRenderTarget()
        {
            if (mRenderTargetStack.Count > 0)
            {
                RenderTarget2D peekRenderTarget = mRenderTargetStack.Peek();
                Texture2D retTexture = PopRenderTarget();
                PushRenderTarget(peekRenderTarget);
                return retTexture;
            }
            return null;
        }
    }
}
