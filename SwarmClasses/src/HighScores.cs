using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;

namespace SwarmClasses
{
    /// <summary>
    /// The table of the best 10 scores, highest first, with the name entered for each. An empty
    /// slot holds a score of 0 and no name.
    /// </summary>
    public class HighScores
    {
        /// <summary>
        /// How many scores the table holds
        /// </summary>
        private const int NumScores = 10;

        /// <summary>
        /// The scores, highest first
        /// </summary>
        public int[] mHighScores = new int[NumScores];

        /// <summary>
        /// The name of each score, at the same index as the score
        /// </summary>
        public string[] mNames = new string[NumScores];

        /// <summary>
        /// Returns the 0-based place the score would take, or -1 when it does not make the table.
        /// A score equal to a stored one goes above it, so a score just added still reports its
        /// own place. Example: with 500, 300, 0, ... stored, 300 gives 1 and 200 gives 2.
        /// </summary>
        public int GetScoreRank(int score)
        {
            for (int i = 0; i < mHighScores.Length; i++)
            {
                if (score >= mHighScores[i])
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Puts the score and name at their place and pushes the lower entries down one, dropping
        /// the last. A score that does not make the table changes nothing.
        /// </summary>
        public void AddScore(int score, string name)
        {
            int rank = GetScoreRank(score);
            if (rank == -1)
            {
                return;
            }

            for (int i = mHighScores.Length - 1; i > rank; i--)
            {
                mHighScores[i] = mHighScores[i - 1];
                mNames[i] = mNames[i - 1];
            }
            mHighScores[rank] = score;
            mNames[rank] = name;
        }

        /// <summary>
        /// Returns false on any failure. The catch closes the file and disposes the container so
        /// neither is left open.
        /// </summary>
        public bool SaveToFile(StorageDevice device, string gameTitle, string filename)
        {
            // Open a storage container
            Stream sourceFile = null;
            StorageContainer container = null;

            try
            {
                container = device.OpenContainer(gameTitle);

                // Combine the path and file name:
                filename = Path.Combine(container.Path, filename);

                // Open and serialize the document:
                sourceFile = File.Create(filename);

                XmlSerializer serializer = new XmlSerializer(typeof(HighScores));
                serializer.Serialize(sourceFile, this);

                sourceFile.Close();
                container.Dispose();
                return true;
            }
            catch (Exception)
            {
                if (sourceFile != null)
                    sourceFile.Close();

                if (container != null)
                    if (!container.IsDisposed)
                        container.Dispose();

                return false;
            }
        }

        /// <summary>
        /// Returns null on any failure, including a missing file or a table that does not hold
        /// 10 entries.
        /// </summary>
        public static HighScores LoadFromFile(StorageDevice device, string gameTitle, string filename)
        {
            // Open a storage container
            Stream sourceFile = null;
            StorageContainer container = null;

            try
            {
                container = device.OpenContainer(gameTitle);

                // Combine the path and file name:
                filename = Path.Combine(container.Path, filename);

                // Open and deserialize the document:
                sourceFile = File.OpenRead(filename);

                XmlSerializer serializer = new XmlSerializer(typeof(HighScores));
                HighScores deserializedScores = (HighScores)serializer.Deserialize(sourceFile);
                sourceFile.Close();
                container.Dispose();

                if (deserializedScores.mHighScores == null || deserializedScores.mHighScores.Length != NumScores ||
                    deserializedScores.mNames == null || deserializedScores.mNames.Length != NumScores)
                {
                    return null;
                }
                return deserializedScores;
            }
            catch (Exception)
            {
                if (sourceFile != null)
                    sourceFile.Close();

                if (container != null)
                    if (!container.IsDisposed)
                        container.Dispose();

                return null;
            }
        }
    }
}
