using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LorlaRix.Graphics
{
    /// <summary>
    /// A particle drawn as a rotated, scaled sprite with GameCore's SpriteBatch.
    /// </summary>
    public class Particle2D : Particle
    {
        /// <summary>
        /// Draws nothing without a texture (a particle system whose texture failed to load).
        /// </summary>
        public override void Draw(Color color, float scale, Vector2 origin, Texture2D texture, ParticleSystemCoordinateSystem coordinateSystem)
        {
            if (texture == null)
                return;

            Vector2 location = mPosition;
            if (coordinateSystem == ParticleSystemCoordinateSystem.World)
                location = GameCore.mCamera.WorldToScreenLocation(new Vector3(mPosition, 0.0f));

            GameCore.mSpriteBatch.Draw(texture, location, null, color, mRotation, origin, scale, SpriteEffects.None, 0.0f);
        }
    }
}
