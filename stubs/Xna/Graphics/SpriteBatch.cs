// Stand-in for XNA Framework 3.1, written from the game's callers: sprite batches that draw nothing and fonts of fixed-size characters.
using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Draws nothing, but checks Begin/End pairing as XNA did and records every string drawn.
    /// </summary>
    public class SpriteBatch : GraphicsResource
    {
        /// <summary>
        /// Stand-in only: the text of every DrawString call, in order. Game clears it at the start
        /// of each frame's drawing.
        /// </summary>
        public static readonly List<string> DrawnStrings = new List<string>();

        private bool bInBeginEnd;

        public SpriteBatch(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            if (graphicsDevice == null)
                throw new ArgumentNullException("graphicsDevice");
        }

        #region Begin / End

        public void Begin()
        {
            Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
        }

        public void Begin(SpriteBlendMode blendMode)
        {
            Begin(blendMode, SpriteSortMode.Deferred, SaveStateMode.None);
        }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            Begin(blendMode, sortMode, stateMode, Matrix.Identity);
        }

        /// <summary>
        /// The blend mode, sort mode, state mode and matrix are ignored in this stub; in XNA they
        /// set how the batch is drawn at End.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode, Matrix transformMatrix)
        {
            if (bInBeginEnd)
                throw new InvalidOperationException("End must be called before Begin can be called again.");
            bInBeginEnd = true;
        }

        /// <summary>
        /// Only clears the flag here; XNA's End also draws the sprites queued since Begin.
        /// </summary>
        public void End()
        {
            if (!bInBeginEnd)
                throw new InvalidOperationException("Begin must be called before End can be called.");
            bInBeginEnd = false;
        }

        #endregion

        #region Draw

        /// <summary>
        /// Each Draw overload only checks the texture and the Begin state in this stub; XNA also
        /// draws.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            CheckDraw(texture);
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            CheckDraw(texture);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            CheckDraw(texture);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            CheckDraw(texture);
        }

        #endregion

        #region DrawString

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            RecordString(spriteFont, text);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            RecordString(spriteFont, text);
        }

        #endregion

        private void CheckDraw(Texture2D texture)
        {
            if (texture == null)
                throw new ArgumentNullException("texture");
            if (!bInBeginEnd)
                throw new InvalidOperationException("Begin must be called before Draw.");
        }

        private void RecordString(SpriteFont spriteFont, string text)
        {
            if (spriteFont == null)
                throw new ArgumentNullException("spriteFont");
            if (text == null)
                throw new ArgumentNullException("text");
            if (!bInBeginEnd)
                throw new InvalidOperationException("Begin must be called before DrawString.");
            DrawnStrings.Add(text);
        }
    }

    /// <summary>
    /// Every character is 16 pixels wide and each line 32 high; lines are split at '\n' and '\r'
    /// takes no room.
    /// </summary>
    public class SpriteFont
    {
        private const int mc_iCharacterWidth = 16;

        private int mLineSpacing = 32;

        internal SpriteFont()
        {
        }

        /// <summary>
        /// Every character counts 16 pixels in this stub, unlike XNA, where widths come from each
        /// glyph. Example: "ab\r\ncde" gives 3 × 16 by 2 × 32, that is (48, 64).
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            if (text.Length == 0)
                return Vector2.Zero;
            int lines = 1;
            int widest = 0;
            int width = 0;
            foreach (char c in text)
            {
                if (c == '\n')
                {
                    lines++;
                    width = 0;
                }
                else if (c != '\r')
                {
                    width++;
                    widest = Math.Max(widest, width);
                }
            }
            return new Vector2(widest * mc_iCharacterWidth, lines * mLineSpacing);
        }

        public Vector2 MeasureString(StringBuilder text)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            return MeasureString(text.ToString());
        }
    }
}
