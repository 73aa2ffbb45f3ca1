using System;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;

namespace GameGlobals
{
    /// <summary>
    /// The game config class contains the persistent sound and music volume settings
    /// </summary>
    public class GameConfig
    {
        /// <summary>
        /// The default game sound volume
        /// </summary>
        private float mSoundVolume = 1.0f;

        /// <summary>
        /// The default game music volume
        /// </summary>
        private float mMusicVolume = 1.0f;

        /// <summary>
        /// The volume of all sounds played in the game, valid range is 0.0 - 1.0
        /// </summary>
        public float SoundVolume
        {
            get { return mSoundVolume; }
            set 
            {
                // Values outside 0 to 1 are clamped before they are stored or applied. Example:
                // 1.4 becomes 1.
                mSoundVolume = value;
                if (mSoundVolume < 0)
                {
                    mSoundVolume = 0;
                }
                if (mSoundVolume > 1)
                {
                    mSoundVolume = 1;
                }
                // Setting the property also applies the volume right away. This includes when the
                // XML serializer sets it while loading, so Sounds must be ready before a config is
                // loaded.
                Sounds.DefaultCategory.SetVolume(mSoundVolume);
            }
        }

        /// <summary>
        /// The volume of the background music in the game, valid range is 0.0 - 1.0
        /// </summary>
        public float MusicVolume
        {
            get { return mMusicVolume; }
            set 
            { 
                mMusicVolume = value;
                if (mMusicVolume < 0)
                {
                    mMusicVolume = 0;
                }
                if (mMusicVolume > 1)
                {
                    mMusicVolume = 1;
                }
                // Songs played through MediaPlayer use half the setting. Example: 0.8 gives a
                // volume of 0.4.
                MediaPlayer.Volume = mMusicVolume * 0.5f; // 50% overall volume for all songs
                Sounds.MusicCategory.SetVolume(mMusicVolume);
            }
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

                XmlSerializer serializer = new XmlSerializer(typeof(GameConfig));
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
        /// Returns null on any failure, including a missing file. A caller that gets null keeps
        /// whatever settings it already has.
        /// </summary>
        public static GameConfig LoadFromFile(StorageDevice device, string gameTitle, string filename)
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

                XmlSerializer serializer = new XmlSerializer(typeof(GameConfig));
                GameConfig deserializedConfig = (GameConfig)serializer.Deserialize(sourceFile);
                sourceFile.Close();
                container.Dispose();
                return deserializedConfig;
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
