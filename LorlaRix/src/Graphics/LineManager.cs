using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LorlaRix.Graphics
{
    /// <summary>
    /// Draws lists of Lines as flat quads in world space through GameCore.mCamera, with an effect
    /// whose techniques ("Standard", "Glow") give the look. Each quad runs a radius past both ends
    /// and a radius to each side. The effect takes the camera matrix in "ViewProjection"; colour
    /// and alpha come with the vertices.
    /// </summary>
    public class LineManager
    {
        private Effect mEffect;
        private EffectParameter mViewProjectionParam;
        private VertexDeclaration mVertexDeclaration;
        private VertexPositionColor[] mVertices = new VertexPositionColor[0];

        public void Init(string effectAssetName)
        {
            mEffect = GameCore.mContent.Load<Effect>(effectAssetName);
            mViewProjectionParam = mEffect.Parameters["ViewProjection"];
            mVertexDeclaration = new VertexDeclaration(GameCore.GraphicsDevice, VertexPositionColor.VertexElements);
        }

        public void Draw(List<Line> lines, float radius, Color color)
        {
            Draw(lines, radius, color, "Standard");
        }

        /// <summary>
        /// Radius (world units) and colour apply to every line; a radius of 0 or less draws each
        /// line with its own radius and colour instead. Does nothing before Init.
        /// </summary>
        public void Draw(List<Line> lines, float radius, Color color, string techniqueName)
        {
            if (mEffect == null || lines == null || lines.Count == 0)
                return;

            if (mVertices.Length < lines.Count * 6)
                mVertices = new VertexPositionColor[lines.Count * 6];

            for (int i = 0; i < lines.Count; i++)
            {
                Line line = lines[i];
                float lineRadius = radius > 0.0f ? radius : line.mRadius;
                Color lineColor = radius > 0.0f ? color : line.mColor;

                Vector2 direction = new Vector2((float)Math.Cos(line.Angle), (float)Math.Sin(line.Angle));
                Vector2 side = new Vector2(-direction.Y, direction.X) * lineRadius;
                Vector2 start = line.p1 - direction * lineRadius;
                Vector2 end = line.p1 + direction * (line.Length + lineRadius);

                mVertices[i * 6 + 0] = new VertexPositionColor(new Vector3(start - side, 0.0f), lineColor);
                mVertices[i * 6 + 1] = new VertexPositionColor(new Vector3(start + side, 0.0f), lineColor);
                mVertices[i * 6 + 2] = new VertexPositionColor(new Vector3(end + side, 0.0f), lineColor);
                mVertices[i * 6 + 3] = mVertices[i * 6 + 0];
                mVertices[i * 6 + 4] = mVertices[i * 6 + 2];
                mVertices[i * 6 + 5] = new VertexPositionColor(new Vector3(end - side, 0.0f), lineColor);
            }

            GraphicsDevice device = GameCore.GraphicsDevice;
            device.VertexDeclaration = mVertexDeclaration;
            mEffect.CurrentTechnique = mEffect.Techniques[techniqueName];
            if (mViewProjectionParam != null)
                mViewProjectionParam.SetValue(GameCore.mCamera.View * GameCore.mCamera.Projection);

            mEffect.Begin();
            for (int k = 0; k < mEffect.CurrentTechnique.Passes.Count; k++)
            {
                mEffect.CurrentTechnique.Passes[k].Begin();
                device.DrawUserPrimitives(PrimitiveType.TriangleList, mVertices, 0, lines.Count * 2);
                mEffect.CurrentTechnique.Passes[k].End();
            }
            mEffect.End();
        }
    }
}
