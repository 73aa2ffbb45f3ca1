/*
 * Lets the content manager load formation assets by passing the raw content stream to
 * EnemyFormationData.LoadFromStream, so a parse failure gives null.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

using LorlaRix;

namespace SwarmClasses
{
	public class EnemyFormationReader : ContentTypeReader<EnemyFormationData>
	{
		protected override EnemyFormationData Read(ContentReader input, EnemyFormationData existingInstance)
		{
			return EnemyFormationData.LoadFromStream(input.BaseStream);
		}
	}
}
