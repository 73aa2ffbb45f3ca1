// Stand-in for XNA Framework 3.1, written from the game's callers: the blank art ContentManager hands out instead of files.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Makes a new blank asset for ContentManager.Load: a 64x64 Texture2D, a SpriteFont, an Effect
    /// with every parameter and technique asked for, or a Model (a root bone and one mesh with one
    /// part, a BasicEffect and the 8 corners of a cube of side 10 centred on the origin). Any
    /// other type gives null.
    /// </summary>
    internal static class Placeholders
    {
        internal static object Create(Type type, GraphicsDevice device)
        {
            if (type == typeof(Texture2D) || type == typeof(Texture))
                return new Texture2D(device, 64, 64);
            if (type == typeof(SpriteFont))
                return new SpriteFont();
            if (type == typeof(Effect))
                return new Effect(device);
            if (type == typeof(Model))
                return CreateCubeModel(device);
            return null;
        }

        private static Model CreateCubeModel(GraphicsDevice device)
        {
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = new Vector3((i & 1) == 0 ? -5.0f : 5.0f,
                                         (i & 2) == 0 ? -5.0f : 5.0f,
                                         (i & 4) == 0 ? -5.0f : 5.0f);
            }
            VertexBuffer vertexBuffer = new VertexBuffer(device, Unsafe.SizeOf<Vector3>() * corners.Length);
            vertexBuffer.SetData(corners);

            // The sphere through the corners: centre at the origin, radius half the diagonal.
            BoundingSphere sphere = new BoundingSphere();
            sphere.Radius = (float)Math.Sqrt(3 * 5.0 * 5.0);

            ModelBone root = new ModelBone("Root", 0, null);
            List<ModelMeshPart> parts = new List<ModelMeshPart>();
            parts.Add(new ModelMeshPart(new BasicEffect(device, null), corners.Length,
                vertexBuffer.SizeInBytes / corners.Length, 12 /* triangles of a cube */, new VertexDeclaration(device, new VertexElement[] { new VertexElement(0) })));
            List<ModelMesh> meshes = new List<ModelMesh>();
            meshes.Add(new ModelMesh("Mesh", root, sphere, vertexBuffer, new IndexBuffer(device), parts));
            List<ModelBone> bones = new List<ModelBone>();
            bones.Add(root);
            return new Model(bones, meshes);
        }
    }
}
