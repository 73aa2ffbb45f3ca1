// Stand-in for XNA Framework 3.1, written from the game's callers: models, their bones, meshes and buffers.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>Bones and meshes; the stand-in's models come from Placeholders.</summary>
    public class Model
    {
        private ModelBone mRoot;
        private ModelBoneCollection mBones;
        private ModelMeshCollection mMeshes;

        internal Model(List<ModelBone> bones, List<ModelMesh> meshes)
        {
            mRoot = bones[0];
            mBones = new ModelBoneCollection(bones);
            mMeshes = new ModelMeshCollection(meshes);
        }

        public ModelBone Root
        {
            get { return mRoot; }
        }

        public ModelBoneCollection Bones
        {
            get { return mBones; }
        }

        public ModelMeshCollection Meshes
        {
            get { return mMeshes; }
        }
    }

    public class ModelBone
    {
        private string mName;
        private Matrix mTransform = Matrix.Identity;

        /// <summary>
        /// Index and parent are dropped in this stub, unlike XNA, whose ModelBone keeps them as
        /// Index and Parent.
        /// </summary>
        internal ModelBone(string name, int index, ModelBone parent)
        {
            mName = name;
        }

        public string Name
        {
            get { return mName; }
        }

        public Matrix Transform
        {
            get { return mTransform; }
            set { mTransform = value; }
        }
    }

    /// <summary>
    /// A bone asked for by a name the model lacks is made on first use, a child of the root with
    /// an identity transform, and kept.
    /// </summary>
    public class ModelBoneCollection : ReadOnlyCollection<ModelBone>
    {
        internal ModelBoneCollection(List<ModelBone> bones)
            : base(bones)
        {
        }

        public ModelBone this[string boneName]
        {
            get
            {
                foreach (ModelBone bone in Items)
                {
                    if (bone.Name == boneName)
                        return bone;
                }
                // XNA throws KeyNotFoundException for a bone name the model lacks, but this stub
                // instead adds a new bone to the list the collection wraps.
                ModelBone added = new ModelBone(boneName, Items.Count, Items[0]);
                Items.Add(added);
                return added;
            }
        }
    }

    public class ModelMesh
    {
        private ModelBone mParentBone;
        private BoundingSphere mBoundingSphere;
        private VertexBuffer mVertexBuffer;
        private IndexBuffer mIndexBuffer;
        private ModelMeshPartCollection mMeshParts;
        private ModelEffectCollection mEffects;

        /// <summary>
        /// The name is dropped in this stub, unlike XNA, whose ModelMesh exposes it as Name.
        /// </summary>
        internal ModelMesh(string name, ModelBone parentBone, BoundingSphere boundingSphere, VertexBuffer vertexBuffer,
            IndexBuffer indexBuffer, List<ModelMeshPart> meshParts)
        {
            mParentBone = parentBone;
            mBoundingSphere = boundingSphere;
            mVertexBuffer = vertexBuffer;
            mIndexBuffer = indexBuffer;
            mMeshParts = new ModelMeshPartCollection(meshParts);
            List<Effect> effects = new List<Effect>();
            foreach (ModelMeshPart part in meshParts)
            {
                if (!effects.Contains(part.Effect))
                    effects.Add(part.Effect);
            }
            mEffects = new ModelEffectCollection(effects);
        }

        public ModelBone ParentBone
        {
            get { return mParentBone; }
        }

        public BoundingSphere BoundingSphere
        {
            get { return mBoundingSphere; }
        }

        public VertexBuffer VertexBuffer
        {
            get { return mVertexBuffer; }
        }

        public IndexBuffer IndexBuffer
        {
            get { return mIndexBuffer; }
        }

        public ModelMeshPartCollection MeshParts
        {
            get { return mMeshParts; }
        }

        public ModelEffectCollection Effects
        {
            get { return mEffects; }
        }

        /// <summary>Draws nothing.</summary>
        public void Draw()
        {
        }
    }

    public class ModelMeshPart
    {
        private Effect mEffect;
        private int mNumVertices;
        private int mVertexStride;
        private int mPrimitiveCount;
        private VertexDeclaration mVertexDeclaration;

        internal ModelMeshPart(Effect effect, int numVertices, int vertexStride, int primitiveCount, VertexDeclaration vertexDeclaration)
        {
            mEffect = effect;
            mNumVertices = numVertices;
            mVertexStride = vertexStride;
            mPrimitiveCount = primitiveCount;
            mVertexDeclaration = vertexDeclaration;
        }

        public Effect Effect
        {
            get { return mEffect; }
        }

        /// <summary>
        /// Fixed at 0 in this stub, as are StartIndex and StreamOffset, whereas XNA reads each
        /// part's offsets from the model file.
        /// </summary>
        public int BaseVertex
        {
            get { return 0; }
        }

        public int StartIndex
        {
            get { return 0; }
        }

        public int StreamOffset
        {
            get { return 0; }
        }

        public int NumVertices
        {
            get { return mNumVertices; }
        }

        public int VertexStride
        {
            get { return mVertexStride; }
        }

        public int PrimitiveCount
        {
            get { return mPrimitiveCount; }
        }

        public VertexDeclaration VertexDeclaration
        {
            get { return mVertexDeclaration; }
        }
    }

    public class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        internal ModelMeshCollection(List<ModelMesh> meshes)
            : base(meshes)
        {
        }
    }

    public class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart>
    {
        internal ModelMeshPartCollection(List<ModelMeshPart> meshParts)
            : base(meshParts)
        {
        }
    }

    public class ModelEffectCollection : ReadOnlyCollection<Effect>
    {
        internal ModelEffectCollection(List<Effect> effects)
            : base(effects)
        {
        }
    }
}
