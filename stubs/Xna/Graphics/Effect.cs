// Stand-in for XNA Framework 3.1, written from the game's callers: effects that keep their parameters and draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Every parameter and technique a caller asks for exists: it is made on first use and kept,
    /// and each technique has one pass. Begin and End do nothing.
    /// </summary>
    public class Effect : GraphicsResource
    {
        private EffectParameterCollection mParameters = new EffectParameterCollection();
        private EffectTechniqueCollection mTechniques = new EffectTechniqueCollection();
        private EffectTechnique mCurrentTechnique;

        internal Effect(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }

        public EffectParameterCollection Parameters
        {
            get { return mParameters; }
        }

        public EffectTechniqueCollection Techniques
        {
            get { return mTechniques; }
        }

        /// <summary>The first technique until another is set.</summary>
        public EffectTechnique CurrentTechnique
        {
            get
            {
                if (mCurrentTechnique == null)
                    mCurrentTechnique = mTechniques[0];
                return mCurrentTechnique;
            }
            set { mCurrentTechnique = value; }
        }

        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    /// <summary>Passed to the BasicEffect constructor; shares nothing.</summary>
    public class EffectPool
    {
    }

    public class EffectParameter
    {
        private string mName;

        internal EffectParameter(string name)
        {
            mName = name;
        }

        public string Name
        {
            get { return mName; }
        }

        public void SetValue(float value) { }
        public void SetValue(Vector2 value) { }
        public void SetValue(Vector3 value) { }
        public void SetValue(Vector4 value) { }
        public void SetValue(Matrix value) { }
        public void SetValue(Texture value) { }
    }

    /// <summary>
    /// A name never asked for before gets a new parameter (XNA's returned null for a name the
    /// effect file lacks; the stand-in's effects have no file, so they have every name).
    /// </summary>
    public class EffectParameterCollection : IEnumerable<EffectParameter>
    {
        private List<EffectParameter> mParameters = new List<EffectParameter>();

        internal EffectParameterCollection()
        {
        }

        public EffectParameter this[string name]
        {
            get
            {
                foreach (EffectParameter parameter in mParameters)
                {
                    if (parameter.Name == name)
                        return parameter;
                }
                EffectParameter added = new EffectParameter(name);
                mParameters.Add(added);
                return added;
            }
        }

        public IEnumerator<EffectParameter> GetEnumerator()
        {
            return mParameters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mParameters.GetEnumerator();
        }
    }

    public class EffectTechnique
    {
        private string mName;
        private EffectPassCollection mPasses;

        internal EffectTechnique(string name)
        {
            mName = name;
            mPasses = new EffectPassCollection(new EffectPass(name + "Pass0"));
        }

        public string Name
        {
            get { return mName; }
        }

        public EffectPassCollection Passes
        {
            get { return mPasses; }
        }
    }

    /// <summary>Techniques are made on first use, by name or by index (then named Technique0, Technique1, ...).</summary>
    public class EffectTechniqueCollection : IEnumerable<EffectTechnique>
    {
        private List<EffectTechnique> mTechniques = new List<EffectTechnique>();

        internal EffectTechniqueCollection()
        {
        }

        public EffectTechnique this[int index]
        {
            get
            {
                if (index < 0)
                    throw new ArgumentOutOfRangeException("index");
                while (mTechniques.Count <= index)
                    mTechniques.Add(new EffectTechnique("Technique" + mTechniques.Count));
                return mTechniques[index];
            }
        }

        public EffectTechnique this[string name]
        {
            get
            {
                foreach (EffectTechnique technique in mTechniques)
                {
                    if (technique.Name == name)
                        return technique;
                }
                EffectTechnique added = new EffectTechnique(name);
                mTechniques.Add(added);
                return added;
            }
        }

        public IEnumerator<EffectTechnique> GetEnumerator()
        {
            return mTechniques.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mTechniques.GetEnumerator();
        }
    }

    public class EffectPass
    {

        internal EffectPass(string name)
        {
        }

        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public class EffectPassCollection : IEnumerable<EffectPass>
    {
        private List<EffectPass> mPasses = new List<EffectPass>();

        internal EffectPassCollection(EffectPass pass)
        {
            mPasses.Add(pass);
        }

        public int Count
        {
            get { return mPasses.Count; }
        }

        public EffectPass this[int index]
        {
            get { return mPasses[index]; }
        }

        public IEnumerator<EffectPass> GetEnumerator()
        {
            return mPasses.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mPasses.GetEnumerator();
        }
    }

    /// <summary>
    /// Keeps the values callers set and read back (models share one instance through the
    /// content cache, so a tint set and restored around a draw must stick).
    /// </summary>
    public class BasicEffect : Effect
    {
        private BasicDirectionalLight mDirectionalLight0 = new BasicDirectionalLight();
        private BasicDirectionalLight mDirectionalLight1 = new BasicDirectionalLight();
        private BasicDirectionalLight mDirectionalLight2 = new BasicDirectionalLight();

        public BasicEffect(GraphicsDevice device, EffectPool effectPool)
            : base(device)
        {
            Alpha = 1.0f;
            DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f);
            SpecularColor = new Vector3(1.0f, 1.0f, 1.0f);
            World = Matrix.Identity;
            View = Matrix.Identity;
            Projection = Matrix.Identity;
        }

        public float Alpha { get; set; }
        public Vector3 AmbientLightColor { get; set; }
        public Vector3 DiffuseColor { get; set; }
        public Vector3 SpecularColor { get; set; }
        public bool LightingEnabled { get; set; }
        public bool PreferPerPixelLighting { get; set; }
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }

        public BasicDirectionalLight DirectionalLight0
        {
            get { return mDirectionalLight0; }
        }

        public BasicDirectionalLight DirectionalLight1
        {
            get { return mDirectionalLight1; }
        }

        public BasicDirectionalLight DirectionalLight2
        {
            get { return mDirectionalLight2; }
        }

        /// <summary>Turns lighting and the three lights on.</summary>
        public void EnableDefaultLighting()
        {
            LightingEnabled = true;
            mDirectionalLight0.Enabled = true;
            mDirectionalLight1.Enabled = true;
            mDirectionalLight2.Enabled = true;
        }
    }

    /// <summary>A reference into its effect: values set through it stay with the effect.</summary>
    public class BasicDirectionalLight
    {
        internal BasicDirectionalLight()
        {
            Direction = new Vector3(0.0f, 0.0f, -1.0f);
        }

        public Vector3 Direction { get; set; }
        public Vector3 DiffuseColor { get; set; }
        public Vector3 SpecularColor { get; set; }
        public bool Enabled { get; set; }
    }
}
