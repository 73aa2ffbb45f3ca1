/*
 * Builds an EnemyWave one step at a time from a pool of template events. CloneEventsFromWave fills
 * the pool, and StartWaveGeneration creates an empty wave with a random length between 90 and 120.
 * Each ContinueWaveGeneration call then appends one cloned, randomly chosen event while the time
 * cursor is inside the wave, returning null until the wave is full and then returning the wave.
 * The cursor advances by each event's duration minus a random overlap, so events can run at the
 * same time. bEventOkay and bPreviousEventsContainEnemy keep Teleporter, Suicider and Boss events
 * apart, and each clone's frequency is given floors and caps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LorlaRix;
using SwarmClasses;

namespace Swarm
{
    public class EnemyWaveGenerator
    {
        /// <summary>
        /// Set true by StartWaveGeneration and false when ContinueWaveGeneration hands back the
        /// finished wave.
        /// </summary>
        public bool bWaveGenerationActive;
        /// <summary>
        /// Template events: ContinueWaveGeneration picks from here and clones each pick, so the
        /// templates themselves are not edited.
        /// </summary>
        private List<EnemyWaveEvent> m_oWaveEventPool = new List<EnemyWaveEvent>();

        private int nWaveNumberToGenerate;
        /// <summary>
        /// Start time for the next event, in the units of mWaveDuration. It can go negative after a
        /// large overlap, and the next call clamps it to 0.
        /// </summary>
        private float fTimeCursor;

        /// <summary>
        /// The wave being built. It is null before StartWaveGeneration and after the wave has been
        /// returned.
        /// </summary>
        private EnemyWave oGeneratingWave;

        private const float fWaveLengthMin = 90;
        private const float fWaveLengthMax = 120;

        private const float fEventLengthMin = 15;
        private const float fEventLengthMax = 30;
        private const float fEventOverlapMin = 0.0f;
        /// <summary>
        /// Each step subtracts an overlap in this range from an event duration of 15 to 30, so the
        /// cursor can move backwards: a 15-long event with a 25 overlap moves it by -10.
        /// </summary>
        private const float fEventOverlapMax = 30.0f;

        public EnemyWaveGenerator()
        {
        }

        public void ClearWaveEventPool()
        {
            m_oWaveEventPool.Clear();
        }

        /// <summary>
        /// Adds clones to the pool without clearing it, so repeated calls build up templates,
        /// duplicates included.
        /// </summary>
        public void CloneEventsFromWave(EnemyWave oWave)
        {
            for (int i = 0; i < oWave.mWaveEvents.Count; i++)
            {
                m_oWaveEventPool.Add(oWave.mWaveEvents[i].Clone());
            }
        }

        /// <summary>
        /// Must run before ContinueWaveGeneration, and again before each later wave, because
        /// handing back a wave resets oGeneratingWave to null.
        /// </summary>
        public void StartWaveGeneration(int nWaveNumber)
        {
            bWaveGenerationActive = true;
            nWaveNumberToGenerate = nWaveNumber;
            fTimeCursor = 0;

            oGeneratingWave = new EnemyWave();
            oGeneratingWave.mWaveDuration = UtilityFunctions.GenerateRandomBetween(fWaveLengthMin, fWaveLengthMax);
        }

        /// <summary>
        /// Called repeatedly. The pool must hold at least one event: with an empty pool the index-0
        /// lookup throws.
        /// </summary>
        public EnemyWave ContinueWaveGeneration()
        {
            if (fTimeCursor < oGeneratingWave.mWaveDuration)
            {
                if (fTimeCursor < 0)
                {
                    fTimeCursor = 0;
                }

                // Random picks are drawn again until bEventOkay accepts one for the wave built so
                // far.
                EnemyWaveEvent oEvent = m_oWaveEventPool[GameCore.mRandom.Next(m_oWaveEventPool.Count)];
                while (bEventOkay(oGeneratingWave, oEvent) == false)
                {
                    oEvent = m_oWaveEventPool[GameCore.mRandom.Next(m_oWaveEventPool.Count)];
                }

                // Cloning means the timing and frequency edits below change only this wave's copy.
                oEvent = oEvent.Clone();

                oEvent.mStartTime = fTimeCursor;
                oEvent.mDuration = UtilityFunctions.GenerateRandomBetween(fEventLengthMin, fEventLengthMax);

                // Minimum frequency - depends on type of spawns from event?
                if (oEvent.FormationName == null || oEvent.FormationName == "" || oEvent.FormationName == "(none)")
                {
                    // No swarms (or Suicider2) at less than 1.25
                    oEvent.mFrequency = Math.Max(oEvent.mFrequency, 1.25f);
                }
                else
                {
                    // Formation events get a floor of 6.0 and events without a formation get 1.25.
                    // For example, a formation template at 3.0 becomes 6.0.
                    oEvent.mFrequency = Math.Max(oEvent.mFrequency, 6.0f);
                }

                // Special cases for enemies
                if (oEvent.EnemyName == "Teleporter")
                {
                    // This is an exact name match, while the Suicider branch below matches any
                    // name that contains the word.
                    oEvent.mFrequency = Math.Min(oEvent.mFrequency, 1.75f);
                }
                else if (oEvent.EnemyName.Contains("Suicider"))
                {
                    // The caps run after the floors, so they win: a Suicider formation event at
                    // 3.0 is first raised to 6.0 and then cut to 1.25.
                    oEvent.mFrequency = Math.Min(oEvent.mFrequency, 1.25f);
                }
                else if (oEvent.EnemyName == "Boss")
                {
                    // Boss values overwrite both the floor and the random duration. The cursor
                    // then moves by 0.5 minus the overlap, which is at most 0.5.
                    oEvent.mFrequency = 10.0f;
                    oEvent.mDuration = 0.5f;     // For bosses, just release them one by one.
                }

                // ResetEvent runs on the clone after its fields are set and before it joins the
                // wave.
                oEvent.ResetEvent();
                oGeneratingWave.mWaveEvents.Add(oEvent);

                // Check to break loop
                if (fTimeCursor + oEvent.mDuration > oGeneratingWave.mWaveDuration)
                {
                    // An event that would run past the wave end is trimmed rather than dropped,
                    // and the trim changes the object already added. For example, wave length 100,
                    // cursor 90 and duration 20 give a final duration of 10.
                    bWaveGenerationActive = false;

                    oEvent.mDuration = oGeneratingWave.mWaveDuration - fTimeCursor;

                    EnemyWave oOutWave = oGeneratingWave;
                    oGeneratingWave = null;
                    return oOutWave;
                }

                // Subtracting the overlap lets the next event start before this one ends.
                fTimeCursor += oEvent.mDuration - UtilityFunctions.GenerateRandomBetween(fEventOverlapMin, fEventOverlapMax);

            }
            else
            {
                // The cursor is already at or past the wave length, so the wave finishes without
                // adding an event.
                bWaveGenerationActive = false;
                EnemyWave oOutWave = oGeneratingWave;
                oGeneratingWave = null;
                return oOutWave;
            }

            // Null means the wave is not finished yet and the caller should call again.
            return null;
        }

        /// <summary>
        /// Returns false when the candidate's name matches a rule and a recent event matches too.
        /// Teleporter checks the last 1 event, Suicider the last 2, and Boss every event in the
        /// wave. Names are compared with Contains, so any enemy whose name includes the word
        /// counts.
        /// </summary>
        private bool bEventOkay(EnemyWave oWave, EnemyWaveEvent oEvent)
        {
            // Special cases:
            // Teleporters never appear within 1 waveEvents of each other
            if (oEvent.EnemyName.Contains("Teleporter"))
            {
                if (bPreviousEventsContainEnemy(oWave, "Teleporter", 1))
                {
                    return false;
                }
            }

            // Suiciders never appear within 2 waveEvents of each other
            if (oEvent.EnemyName.Contains("Suicider"))
            {
                if (bPreviousEventsContainEnemy(oWave, "Suicider", 2))
                {
                    return false;
                }
            }

            // "Bosses" never appear in the same wave
            if (oEvent.EnemyName.Contains("Boss"))
            {
                if (bPreviousEventsContainEnemy(oWave, "Boss", oWave.mWaveEvents.Count))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Scans the last nNumEventsPrevious events, newest first; with 5 events and n = 2 it
        /// checks indices 4 and 3. An empty wave returns false, and an n larger than the count
        /// stops at index 0.
        /// </summary>
        private bool bPreviousEventsContainEnemy(EnemyWave oWave, string szEnemyName, int nNumEventsPrevious)
        {
            // Bail if it's too early to have previous events
            if (oWave.mWaveEvents.Count == 0)
            {
                return false;
            }

            // Iterate from the last event; return true if the enemy was found, false otherwise
            for (int j = oWave.mWaveEvents.Count - 1; j >= Math.Max(0, oWave.mWaveEvents.Count - nNumEventsPrevious); j--)
            {
                if (oWave.mWaveEvents[j].EnemyName.Contains(szEnemyName))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
