/*
 * Draws a build slot's model, tinted blue when selected and grey otherwise. Draw returns early
 * when the slot is outside the view frustum, not alive or has no model. Otherwise it visits each
 * mesh once: it adds the mesh's vertex counts to the shared counter, sets every effect's matrices
 * from the slot transform and the shared camera, and then draws the mesh.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LorlaRix;


namespace SwarmClasses
{
    public class BuildSlot : GameObject
    {
        public bool bIsSelected = false;

        /// <summary>
        /// Static and public, so one value is shared by every slot; changing it recolours all
        /// selected slots on their next Draw.
        /// </summary>
        public static Vector3 mSelectedColor = new Vector3(0.0f, 0.2f, 1.0f);
        private static Vector3 mNormalColor = new Vector3(0.5f, 0.5f, 0.6f);


        public override void Draw()
        {
            if (!IsInViewFrustum)
                return;
            if (!bIsAlive)
                return;
            if (ObjectModel == null)
                return;

            // Runs before the mesh loop because every mesh's world matrix below is built from
            // mTransformMatrix.
            UpdateTransformMatrix();
            for (int i = 0; i < ObjectModel.Meshes.Count; i++)
            {
                ModelMesh mesh = ObjectModel.Meshes[i];

                for (int p = 0; p < mesh.MeshParts.Count; p++)
                {
                    ModelMeshPart part = mesh.MeshParts[p];
                    // Counts vertices before the mesh is drawn, adding each part's NumVertices
                    // once per visible slot per Draw.
                    mVerticiesRendered += part.NumVertices;
                }

                foreach (Effect effect in mesh.Effects)
                {
                    // An exact type match: an effect of a type derived from BasicEffect does not
                    // match and takes the named-parameter branch instead.
                    if (effect.GetType() == typeof(BasicEffect))
                    {
                        BasicEffect basicEffect = (BasicEffect)effect;

                        basicEffect.Alpha = mAlpha;
                        if (bIsSelected)
                        {
                            basicEffect.DiffuseColor = mSelectedColor;
                            basicEffect.SpecularColor = mSelectedColor;
                        }
                        else
                        {
                            basicEffect.DiffuseColor = mNormalColor;
                            basicEffect.SpecularColor = mNormalColor;
                        }
                        // The bone transform comes first, so each mesh keeps its place within the
                        // model before the whole slot is placed in the world.
                        basicEffect.World = mesh.ParentBone.Transform * mTransformMatrix;
                        basicEffect.Projection = GameCore.mCamera.Projection;
                        basicEffect.View = GameCore.mCamera.View;
                    }
                    else
                    {
                        // This branch expects the effect to declare parameters named World, View
                        // and Projection.
                        Matrix world = mesh.ParentBone.Transform * mTransformMatrix;
                        Matrix projection = GameCore.mCamera.Projection;
                        Matrix view = GameCore.mCamera.View;

                        effect.Parameters["World"].SetValue(world);
                        effect.Parameters["View"].SetValue(view);
                        effect.Parameters["Projection"].SetValue(projection);
                    }

                }
                mesh.Draw();
            }
        }
    }
}
