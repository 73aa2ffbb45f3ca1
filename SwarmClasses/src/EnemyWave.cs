/*
 * Runs a timed enemy wave. Update adds each frame's elapsed seconds to a wave clock and passes it
 * to every still-active EnemyWaveEvent, which adds single ships or whole formations to the shared
 * EnemyManager at a fixed interval between its start time and its end. Events are read from XML,
 * and their name setters load the enemy config, path and formation from content the moment a value
 * is assigned, so deserializing a wave also loads its assets. Both waves and events keep their
 * progress, so ResetWave has to run before a wave is played again.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using LorlaRix;
using LorlaRix.GUI;

using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace SwarmClasses
{
    public class EnemyWaveEvent
    {
        [XmlElement("StartTime")]
        public float mStartTime = 0.0f;
        [XmlElement("Duration")]
        public float mDuration = 5.0f;
        [XmlElement("EnemyName")]
        public string EnemyName{
            get{return mEnemyName;} 
            set{mEnemyName = value;
                try
                {
                    // A failed load leaves the config null instead of throwing, so a bad name does
                    // not stop the wave from loading. Tick still hands that null to EnemyManager.
                    mEnemyConfig = EnemyConfig.LoadFromContent("Content\\Enemies\\"+mEnemyName);
                }
                catch {mEnemyConfig = null; }
            }
        }
        [XmlElement("PathName")]
        public string PathName
        {
            get { return mPathName; }
            set
            {
                mPathName = value;
                try
                { 
                    // The transforms use the flags and amounts already set when the name is
                    // assigned. They are applied as X mirror, then Y mirror, then one combined
                    // translation. Changing the flags later does not touch the loaded path.
                    mEnemyPath = EnemyPath.LoadFromContent("Content\\Paths\\" + mPathName);
                    if (bPerformPathXMirroring)
                    {
                        mEnemyPath.MirrorPathXAxis(mPathXMirroringPosition);
                    }
                    if (bPerformPathYMirroring)
                    {
                        mEnemyPath.MirrorPathYAxis(mPathYMirroringPosition);
                    }
                    if (bPerformPathXTranslation || bPerformPathYTranslation)
                    {
                        mEnemyPath.TranslatePath(bPerformPathXTranslation ? mPathXTranslationAmount : 0.0f, bPerformPathYTranslation ? mPathYTranslationAmount : 0.0f);
                    }
                }
                catch { mEnemyPath = null; }
            }
        }
        [XmlElement("FormationName")]
        public string FormationName
        {
            get { return mFormationName; }
            set
            {
                mFormationName = value;
                try
                {
                    mEnemyFormationData = EnemyFormationData.LoadFromContent("Content\\Formations\\" + mFormationName);
                }
                catch { mEnemyFormationData = null; }
            }
        }
        [XmlIgnore]
        public bool IsActive { get { return bIsActive; } }

        public bool bPerformPathXTranslation = false;
        public bool bPerformPathYTranslation = false;
        public bool bPerformPathXMirroring = false;
        public bool bPerformPathYMirroring = false;

        public float mPathXTranslationAmount = 0.0f;
        public float mPathYTranslationAmount = 0.0f;
        public float mPathXMirroringPosition = 0.0f;
        public float mPathYMirroringPosition = 0.0f;

        private float mWaveCurrentTime = 0.0f;
        private float mLastTickTime = 0.0f;
        private int mNumTicks = 0;
        private EnemyConfig mEnemyConfig;
        private EnemyPath mEnemyPath;
        private EnemyFormationData mEnemyFormationData;
        private bool bIsActive = true;

        /// <summary>
        /// These names are only placeholders, because field initializers bypass the setters. No
        /// asset is loaded until a setter runs, so an event whose XML omits an element keeps a null
        /// config, path or formation.
        /// </summary>
        private string mFormationName = "(none)";
        private string mPathName = "(none)";
        private string mEnemyName = "(default)";

        [XmlElement("CooldownTime")]
        public float mFrequency = 0.25f;

        /// <summary>
        /// Ticks fall at fixed multiples of mFrequency after mStartTime, not relative to when the
        /// previous one actually fired. A late frame therefore does not shift the later spawns.
        /// </summary>
        private float NextTickTime { get { return mStartTime + mNumTicks * mFrequency; } }
        [XmlIgnore]
        public int MaxTicks { get { return (int)(mDuration / mFrequency) + 1; } }
        [XmlIgnore]
        public int NumShipsSpawned { get { if (mEnemyFormationData != null) { return MaxTicks * mEnemyFormationData.FormationNodes.Count; } return MaxTicks; } }

        /// <summary>
        /// Rewinds progress only; the loaded config, path and formation stay in place.
        /// </summary>
        public void ResetEvent()
        {
            mWaveCurrentTime = 0.0f;
            mLastTickTime = 0.0f;
            bIsActive = true;
            mNumTicks = 0;
        }

        public void UpdateEvent(float waveCurrentTime)
        {
            mWaveCurrentTime = waveCurrentTime;
            // Catches up on every tick that is due, so a long frame spawns several groups at once
            // rather than dropping them, but never more than MaxTicks, the ticks up to the event's
            // end.
            while (NextTickTime < mWaveCurrentTime && mNumTicks < MaxTicks)
            {
                Tick();
            }
            // This check comes after the catch-up loop. The tick due exactly at start plus
            // duration needs a wave time strictly past it, and that same frame is the one that
            // ends the event, so the final spawn still fires.
            if (mWaveCurrentTime > mStartTime + mDuration)
            {
                bIsActive = false;
            }
        }

        /// <summary>
        /// Spawns one group at once. Calling it directly also moves the schedule on, since
        /// NextTickTime depends on mNumTicks.
        /// </summary>
        public void Tick()
        {
            mNumTicks++;
            mLastTickTime = mWaveCurrentTime;
            if (mEnemyFormationData != null)
            {
                EnemyManager.AddFormation(mEnemyFormationData,mEnemyConfig,mEnemyPath);
            }
            else
            {
                EnemyManager.AddShip(mEnemyConfig, mEnemyPath);
            }
        }
        /// <summary>
        /// Configuration is copied through the property setters, so the copy reloads its own
        /// assets. PathName is assigned last because its setter applies the mirroring and
        /// translation from the flags and amounts copied before it. The copy always starts reset,
        /// whatever the source's progress.
        /// </summary>
        public EnemyWaveEvent Clone()
        {
            EnemyWaveEvent newEvent = new EnemyWaveEvent();
            newEvent.bPerformPathXMirroring = bPerformPathXMirroring;
            newEvent.bPerformPathXTranslation = bPerformPathXTranslation;

            newEvent.bPerformPathYMirroring = bPerformPathYMirroring;
            newEvent.bPerformPathYTranslation = bPerformPathYTranslation;

            newEvent.EnemyName = EnemyName;
            newEvent.FormationName = FormationName;

            newEvent.mDuration = mDuration;
            newEvent.mFrequency = mFrequency;

            newEvent.mPathXMirroringPosition = mPathXMirroringPosition;
            newEvent.mPathXTranslationAmount = mPathXTranslationAmount;
            newEvent.mPathYMirroringPosition = mPathYMirroringPosition;
            newEvent.mPathYTranslationAmount = mPathYTranslationAmount;
            newEvent.mStartTime = mStartTime;

            newEvent.PathName = PathName;

            newEvent.ResetEvent();
            return newEvent;
        }
    }

    public class EnemyWave
    {
        public List<EnemyWaveEvent> mWaveEvents;
        float mCurrentTime = 0.0f;

        /// <summary>
        /// Length of the spawning phase in seconds, on the same clock as the events' start times.
        /// Events still running past it are not stopped.
        /// </summary>
        public float mWaveDuration = 150.0f;

        // Built on the first save and kept: the framework does not cache a serializer made with
        // extra types, and each new one loads an assembly that is never unloaded.
        private static XmlSerializer msSaveSerializer;

        [XmlIgnore]
        public int NumShipsSpawned 
        { 
            get 
            {
                int numShips = 0;
                for (int i = 0; i < mWaveEvents.Count; i++)
                {
                    numShips += mWaveEvents[i].NumShipsSpawned;
                }
                return numShips;
            } 
        }
        [XmlIgnore]
        public bool IsActive
        {
            get
            {
                // Counts every ship in the shared EnemyManager list, not only this wave's. The
                // wave therefore stays active past its duration until the whole field is clear.
                if (mCurrentTime < mWaveDuration || EnemyManager.mEnemyShips.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public EnemyWave() 
        {
            mWaveEvents = new List<EnemyWaveEvent>(25);
        }

        /// <summary>
        /// Rewinds the wave clock and every event so the whole schedule can play again; loaded
        /// assets are kept.
        /// </summary>
        public void ResetWave()
        {
            mCurrentTime = 0.0f;
            for (int i = 0; i < mWaveEvents.Count; i++)
            {
                EnemyWaveEvent waveEvent = mWaveEvents[i];
                waveEvent.ResetEvent();
            }
        }

        public bool SaveToFile(string filename)
        {
            Stream stream = null;
            try
            {
                stream = File.Create(filename);
                // The serializer is built on the first save and reused.
                Type[] TypeArray = new Type[1];
                TypeArray[0] = typeof(EnemyWaveEvent);
                XmlSerializer serializer = msSaveSerializer ?? (msSaveSerializer = new XmlSerializer(typeof(EnemyWave),TypeArray));
                serializer.Serialize(stream,this);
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
        /// <summary>
        /// The caller owns the stream: it is neither closed nor rewound here, on success or
        /// failure.
        /// </summary>
        public bool SaveToStream(Stream stream)
        {

            try
            {
                Type[] TypeArray = new Type[1];
                TypeArray[0] = typeof(EnemyWaveEvent);
                XmlSerializer serializer = msSaveSerializer ?? (msSaveSerializer = new XmlSerializer(typeof(EnemyWave),TypeArray));
                serializer.Serialize(stream,this);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static EnemyWave LoadFromFile(string filename)
        {
            Stream stream = null;
            try
            {
                stream = File.OpenRead(filename);
                // The single-type constructor is one the framework caches, so building it on each
                // load does not pile up generated assemblies. Deserializing runs the event name
                // setters, so each event loads its assets during this call.
                XmlSerializer serializer = new XmlSerializer(typeof(EnemyWave));    
                EnemyWave deserializedWave = (EnemyWave)serializer.Deserialize(stream);
                stream.Close();
                return deserializedWave;
            }
            catch
            {
                if (stream != null)
                    stream.Close();
                return null;
            }
        }
        public static EnemyWave LoadFromStream(Stream stream)
        {
            try
            {
                // Reads from the stream's current position and leaves the stream open.
                XmlSerializer serializer = new XmlSerializer(typeof(EnemyWave));
                EnemyWave deserializedWave = (EnemyWave)serializer.Deserialize(stream);
                return deserializedWave;
            }
            catch
            {
                return null;
            }
        }

        public static EnemyWave LoadFromContent(string waveName)
        {
            if (GameCore.mContent != null)
            {
                // ContentManager caches assets by name, so loading the same wave again returns the
                // same object, with its events' progress included. Call ResetWave before reusing
                // it.
                return GameCore.mContent.Load<EnemyWave>(waveName);
            }
            else
                return null;
        }

        public void Update(GameTime gameTime)
        {
            // Seconds since the last ResetWave; event start times and durations are compared
            // against this value.
            mCurrentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            EnemyWaveEvent waveEvent;
            // When several events spawn in the same frame, their groups reach EnemyManager in list
            // order.
            for (int i = 0; i < mWaveEvents.Count; i++)
            {
                waveEvent = mWaveEvents[i];
                // Finished events are skipped until ResetEvent makes them active again.
                if (waveEvent.IsActive)
                {
                    waveEvent.UpdateEvent(mCurrentTime);
                }
            }
        }
    }
    public class EnemyWaveReader : ContentTypeReader<EnemyWave>
    {
        protected override EnemyWave Read(ContentReader input, EnemyWave existingInstance)
        {
            try
            {
                // Hands the rest of the compiled content file to the XML deserializer, so the
                // asset payload must be the raw wave XML. A failure yields a null asset rather
                // than an exception.
                return EnemyWave.LoadFromStream(input.BaseStream);
            }
            catch
            {
                return null;
            }
        }
    }
}
