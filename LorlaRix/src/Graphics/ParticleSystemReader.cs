/*
 * Lets the content manager build a ParticleSystem by passing the asset's raw stream to
 * LoadFromStream, which returns null on failure.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace LorlaRix.Graphics
{
    public class ParticleSystemReader : ContentTypeReader<ParticleSystem>
    {
        protected override ParticleSystem Read( ContentReader input, ParticleSystem existingInstance )
        {
            return ParticleSystem.LoadFromStream( input.BaseStream );
        }
    }
}
