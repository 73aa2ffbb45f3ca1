using System;
using System.Collections.Generic;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;

using LorlaRix;

namespace SwarmClasses
{
    /// <summary>
    /// The EnemyPath class contains an oredered list of enemy path nodes, and can process through a path node at a time.
    /// </summary>
    public class EnemyPath
    {
        List<EnemyPathNode> mNodes;
        EnemyPathNode mCurrentNode;
        EnemyPathNode mLastNode;

        bool bPathFinished = false;

        /// <summary>
        /// the index in the node list where an enemy should go when it finishes the path, -1 if there is no loop
        /// </summary>
        public int LoopNodeIndex
        {
            get { return mLoopNodeIndex; }
            set { mLoopNodeIndex = value; }
        }
        private int mLoopNodeIndex = -1;

        /// <summary>
        /// the percentage of normal speed the path tells an enemy to travel across this path
        /// </summary>
        public float ThrottlePercentage
        {
            get { return mThrottlePercentage; }
        }
        private float mThrottlePercentageChangeRate = 2.0f; // throttle percent/s

        /// <summary>
        /// the current enemy speed percentage
        /// </summary>
        private float mThrottlePercentage = 1.0f; // nodes always start off at 100%

        private float mCurrentDelayedTime = 0;

        /// <summary>
        /// a static dictionary of all the loaded path
        /// </summary>
        private static Dictionary<string, EnemyPath> PathDictionary = new Dictionary<string, EnemyPath>();
        // Built on the first save and kept: the framework does not cache a serializer made with
        // extra types, and each new one loads an assembly that is never unloaded.
        private static XmlSerializer msSaveSerializer;
        /// <summary>
        /// Iterate through every .path file located at the given path directory and import it into the static PathDictionary so that
        /// it may later be retrieved by name
        /// </summary>
        /// <param name="pathDirectory">The fully-qualified path to a directory containing .path files</param>
        public static void PopulatePathDictionary(string pathDirectory)
        {
            // Files without the .path ending are skipped. Files that fail to load are left out
            // quietly.
            string[] pathFiles = Directory.GetFiles(pathDirectory);

            foreach (string filename in pathFiles)
            {
                if (!filename.EndsWith(".path"))
                    continue;

                FileInfo file = new FileInfo(filename);
                EnemyPath newPath = LoadFromFile(file.FullName);
                if (newPath != null)
                {
                    // The key is the lower-cased file name without ".path" (5 characters), so
                    // "West2Five.path" becomes "west2five". If two files give the same key, Add
                    // throws.
                    PathDictionary.Add(file.Name.Substring(0, file.Name.Length - 5).ToLower(), newPath);
                }
            }
        }

        /// <summary>
        /// Retrieve a path from the path dictionary by name, return null if it doesn't exist.
        /// This returns a clone of the specified path.
        /// </summary>
        /// <param name="pathName">The normalized path name that you want to retrieve, ex. 'west2five'</param>
        /// <returns>The path if it exists, else null</returns>
        public static EnemyPath GetPathFromDictionary(string pathName)
        {
            // Lower-cased to match the keys. Callers get a clone, so walking a path never changes
            // the stored copy.
            pathName = pathName.ToLower();
            EnemyPath thePath = null;
            if (PathDictionary.TryGetValue(pathName, out thePath))
            {
                return thePath.Clone();
            }

            return null;
        }

        public EnemyPath()
        {
            mNodes = new List<EnemyPathNode>(25);
        }

        public List<EnemyPathNode> Nodes
        {
            get { return mNodes; }
        }
        public EnemyPathNode CurrentNode
        {
            get { return mCurrentNode; }
        }
        public EnemyPathNode LastNode
        {
            get { return mLastNode; }
        }

        public bool IsPathAtStart
        {
            get
            {
                // Also false when the current node is null, because IndexOf then returns -1.
                return mNodes.IndexOf(mCurrentNode) == 0;
            }
        }

        public bool IsPathFinished
        {
            get
            {
                return bPathFinished;
            }
        }

        /// <summary>
        /// Eases the throttle toward LastNode's throttle at 2 per second. For a delay node it first
        /// slows to 0 until DelayTime has passed. LastNode is set only by NextNode, so Update must
        /// not run before NextNode has been called once.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;


            if (LastNode.UseDelay)
            {
                mCurrentDelayedTime += elapsed;
            }


            // Example: with a throttle of 1.0 and a target of 0.5 at 60 fps, each frame removes
            // about 0.033, so the target is reached in about 0.25 seconds.
            if (!LastNode.UseDelay || mCurrentDelayedTime > LastNode.DelayTime)
            {

                if (mThrottlePercentage < LastNode.ThrottlePercentage)
                {
                    mThrottlePercentage += mThrottlePercentageChangeRate * elapsed;
                    if (mThrottlePercentage > LastNode.ThrottlePercentage)
                        mThrottlePercentage = LastNode.ThrottlePercentage;
                }
                else if (mThrottlePercentage > LastNode.ThrottlePercentage)
                {
                    mThrottlePercentage -= mThrottlePercentageChangeRate * elapsed;
                    if (mThrottlePercentage < LastNode.ThrottlePercentage)
                        mThrottlePercentage = LastNode.ThrottlePercentage;
                }
            }
            else
            {
                mThrottlePercentage -= mThrottlePercentageChangeRate * elapsed;
                if (mThrottlePercentage < 0) mThrottlePercentage = 0;
            }

        }

        public void AddPathNode(EnemyPathNode node)
        {
            mNodes.Add(node);

            // The first node added becomes the current node, so a newly filled path is ready to
            // walk.
            if (mNodes.Count == 1)
            {
                mCurrentNode = node;
                mCurrentNode.SetNewTargetPosition();
            }
        }

        public void NextNode()
        {
            // After the last node, the path either finishes or jumps back to mLoopNodeIndex.
            // mLoopNodeIndex is used without a range check here.
            int currentNodeIndex = mNodes.IndexOf(mCurrentNode);

            if (mNodes.Count > 0)
            {
                if (currentNodeIndex < mNodes.Count - 1)
                {
                    mLastNode = mCurrentNode;
                    mCurrentNode = mNodes[currentNodeIndex + 1];
                    mCurrentDelayedTime = 0;
                }
                else if (currentNodeIndex == mNodes.Count - 1)
                {
                    if (mLoopNodeIndex == -1)
                    {
                        // The current node stays on the last node. The path only reports that it
                        // has finished.
                        bPathFinished = true;
                    }
                    else
                    {
                        mLastNode = mCurrentNode;
                        mCurrentNode = mNodes[mLoopNodeIndex];
                        mCurrentDelayedTime = 0;
                    }
                }
            }
        }

        public EnemyPathNode GetLoopNode()
        {
            // Returns null both for "no loop" (-1) and for an index outside the node list.
            if ((mLoopNodeIndex >= 0) && (mLoopNodeIndex < Nodes.Count))
            {
                return Nodes[mLoopNodeIndex];
            }
            return null;
        }

        public void SetLoopNode(EnemyPathNode node)
        {
            if (Nodes.Contains(node))
            {
                mLoopNodeIndex = Nodes.IndexOf(node);
            }
            else
            {
                mLoopNodeIndex = -1;
            }
        }

        public void RestartPath()
        {
            if (mNodes.Count > 0)
            {
                mCurrentNode = mNodes[0];
                // The throttle jumps straight to the first node's value, with no easing, and every
                // node picks a new target position.
                mThrottlePercentage = mCurrentNode.ThrottlePercentage;
                bPathFinished = false;
                for (int i = 0; i < mNodes.Count; i++)
                {
                    EnemyPathNode node = mNodes[i];
                    node.SetNewTargetPosition();
                }
            }
        }

        public void TranslatePath(float xAmount, float yAmount)
        {
            for (int i = 0; i < mNodes.Count; i++)
            {
                EnemyPathNode node = mNodes[i];
                node.XPosition += xAmount;
                node.YPosition += yAmount;
            }
        }

        public void MirrorPathYAxis(float yMirrorPosition)
        {
            for (int i = 0; i < mNodes.Count; i++)
            {
                EnemyPathNode node = mNodes[i];
                // Reflects across the line y = yMirrorPosition. Example: mirroring y = 3 about 1
                // gives -1.
                node.YPosition = yMirrorPosition - (node.YPosition - yMirrorPosition);
            }
        }

        public void MirrorPathXAxis(float xMirrorPosition)
        {
            for (int i = 0; i < mNodes.Count; i++)
            {
                EnemyPathNode node = mNodes[i];
                node.XPosition = xMirrorPosition - (node.XPosition - xMirrorPosition);
            }
        }

        /// <summary>
        /// Write this path to a file
        /// </summary>
        /// <param name="filename">the name of the file without the extension</param>
        /// <returns>true if filewrite was a success, else false</returns>
        public bool SaveToFile(string filename)
        {
            Stream stream = null;
            try
            {
                // If Serialize throws, the stream is closed in the catch, and the file may be left
                // partly written.
                stream = File.Create(filename);
                Type[] types = new Type[1];
                types[0] = typeof(EnemyPathNode);
                XmlSerializer serializer = msSaveSerializer ?? (msSaveSerializer = new XmlSerializer(typeof(EnemyPath), types));
                serializer.Serialize(stream, this);
                stream.Close();
                return true;
            }
            catch
            {
                if (stream != null)
                    stream.Close();
                return false;
            }
        }

        public bool SaveToStream(Stream stream)
        {
            try
            {
                Type[] types = new Type[1];
                types[0] = typeof(EnemyPathNode);
                XmlSerializer serializer = msSaveSerializer ?? (msSaveSerializer = new XmlSerializer(typeof(EnemyPath), types));

                serializer.Serialize(stream, this);

                return true;
            }
            catch
            {
                return false;
            }
        }

        public static EnemyPath LoadFromFile(string filename)
        {
            Stream stream = null;
            try
            {
                stream = File.OpenRead(filename);

                // No extra types are passed here, unlike when saving. EnemyPathNode is found
                // through the EnemyPath members.
                XmlSerializer serializer = new XmlSerializer(typeof(EnemyPath));
                EnemyPath newPath = (EnemyPath)serializer.Deserialize(stream);

                stream.Close();

                return newPath;
            }
            catch
            {
                if (stream != null)
                    stream.Close();
                return null;
            }
        }
        public static EnemyPath LoadFromStream(Stream stream)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(EnemyPath));

                EnemyPath newPath = (EnemyPath)serializer.Deserialize(stream);

                return newPath;
            }
            catch
            {
                return null;
            }
        }

        public static EnemyPath LoadFromContent(string pathName)
        {
            if (GameCore.mContent != null)
            {
                // Cloned so the instance cached by the content manager is never changed by an
                // enemy walking the path. A file the reader could not parse gives null.
                EnemyPath path = GameCore.mContent.Load<EnemyPath>(pathName);
                return path != null ? path.Clone() : null;
            }

            return null;
        }

        /// <summary>
        /// Deep copy of the nodes and the loop index. Walking state (current node, throttle,
        /// finished flag) starts fresh.
        /// </summary>
        public EnemyPath Clone()
        {
            EnemyPath newPath = new EnemyPath();

            for (int i = 0; i < mNodes.Count; i++)
            {
                EnemyPathNode node = mNodes[i];
                newPath.AddPathNode(node.Clone());
            }
            newPath.LoopNodeIndex = LoopNodeIndex;

            return newPath;
        }

    }

    /// <summary>
    /// allows an EnemyPath object to be directly loaded from the pipeline
    /// </summary>
    public class EnemyPathReader : ContentTypeReader<EnemyPath>
    {
        protected override EnemyPath Read(ContentReader input, EnemyPath existingInstance)
        {
            // Content files store the same XML as .path files. If parsing fails, null is returned
            // instead of an exception.
            return EnemyPath.LoadFromStream(input.BaseStream);
        }
    }

}
