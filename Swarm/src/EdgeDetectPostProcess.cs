/*
 * Sets up an edge-detection post-process pass. It loads the EdgeDetect effect and switches the
 * sprite blend mode to alpha blending before handing over to the base class to finish initializing
 * its parameters.
 */
using LorlaRix;
using LorlaRix.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Swarm
{
    public class EdgeDetectPostProcess : AlteredPostProcessEffect
    {
        protected override void LoadEffect()
        {
            mEffect = GameCore.mContent.Load<Effect>("Content\\Effects\\EdgeDetect");
        }

        protected override void InitializeParameters()
        {
            BlendMode = SpriteBlendMode.AlphaBlend;
            
            base.InitializeParameters();
        }
    }
}
