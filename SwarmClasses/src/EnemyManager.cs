using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix;

namespace SwarmClasses
{
    /// <summary>
    /// Static holder for every wave, formation and ship in play. Init must run before Update or
    /// PrepareForNewGame, since both use the lists it creates.
    /// </summary>
    public static class EnemyManager
    {
        #region Declarations
        private static WaveEndedEventHandler mWaveEnded;

        public static event WaveEndedEventHandler WaveEndedEvent
        {
            add { mWaveEnded += value; }
            remove { mWaveEnded -= value; }
        }

        ///<summary>
        ///The current wave of enemies. Null if there is currently no
        ///enemy wave.
        ///</summary>
        public static EnemyWave mCurrentWave = null;
        //number of ships to spawn in the current wave
        private static int mEnemiesToSpawn = 0;
        //number of spawned ships during current wave
        private static int mEnemiesSpawned = 0;

        //number of ships to spawn in this round
        public static int ShipsTotalThisWave
        {
            get { return mEnemiesToSpawn; }
        }

        public static int ShipsLeftThisWave
        {
            get { return mEnemiesToSpawn - mEnemiesSpawned; }
        }

        public static int ShipsSpawnedThisWave
        {
            get { return mEnemiesSpawned; }
        }

        ///<summary>
        ///The list of Formations we control. Each formation has a list
        ///of EnemyShips that we should never touch.
        ///</summary>
        public static List<EnemyFormation> mFormations;

        ///<summary>
        ///The list of all EnemyShips in the game. When shooting, colliding, etc
        ///etc, they should be doing these things with all ships in this list.
        ///only the enemymanager is allowed to add to and remove from this list.
        ///</summary>
        public static List<EnemyShip> mEnemyShips;

        ///<summary>
        ///A queue that ALL of our waves will go into when we first load them. When 
        ///you actually start the "next wave" in a game, our current wave is dequeued
        ///from this.
        ///</summary>
        public static Queue<EnemyWave> mFutureWaves = null;

        //current known time, so contents can use other time
        //sync'd off the same counter
        private static double mCurrentTime = 0.0;
        ///<summary>
        ///Flag that says whether or not we are actually spawning new ships yet.
        ///Set this to "true" to make the enemymanager actually start releasing
        ///ships (bonus: make this NOT true at the beginning of a game to hold
        ///things off until a player actually presses start)
        ///</summary>
        private static bool bWaveStarted = false;
        public static bool WaveStarted
        {
            get { return bWaveStarted; }
        }

        
        /// <summary>
        /// Reset to this small positive value on every wave change rather than zero. The countdown
        /// in Update ticks only when the whole-second part changes.
        /// </summary>
        public static float mTimeSinceWaveChange = 0.0005f;
        public static float TimeSinceWaveChange
        {
            get { return mTimeSinceWaveChange; }
        }

        public static EnemyWave[] mWaves = null;

        private static int mWaveNumber = 0;
        public static int WaveNumber
        {
            get { return mWaveNumber; }
        }

        public static bool bWavesLoaded = false;
        private static bool bWaveLoadingStarted = false;

        public static int nCurrentWaveLoaded = 0;

        ///<summary>
        ///Gets the current enemy wave
        ///</summary>
        public static EnemyWave CurrentWave
        {
            get { return mCurrentWave; }
        }

        public static bool bCurrentWaveJustSet = true;
        #endregion Declarations

        public static void Init()
        {
            //do whatever initialization you need to set up
            //the enemymanager, including creating the lists for
            //holding both enemyship instances and formations.
            //Also note the current time at startup

            //NOTE THAT PARTICILE SYSTEM STUFF IS INITIALIZED IN THE 
            //ENEMYSHIP CONSTRUCTOR
            mEnemyShips = new List<EnemyShip>(250);
            mFormations = new List<EnemyFormation>(50);
            mCurrentTime = 0.0;
        }

        /// <summary>
        /// Loads one wave per call so loading can be spread across frames. Call it repeatedly until
        /// bWavesLoaded is true. PrepareForNewGame indexes every slot of mWaves, so it needs all
        /// waves loaded.
        /// </summary>
        public static void LoadWaves()
        {
            if (! bWaveLoadingStarted)
            {
                bWaveLoadingStarted = true;
                // The array is sized once from the settings. nCurrentWaveLoaded then fills it one
                // slot at a time.
                mWaves = new EnemyWave[GameGlobals.Settings.Waves.Length];
            }

            if (!bWavesLoaded)
            {
                //load the next wave
                mWaves[nCurrentWaveLoaded] = EnemyWave.LoadFromContent(GameGlobals.Settings.Waves[nCurrentWaveLoaded]);
                nCurrentWaveLoaded++;

                if (nCurrentWaveLoaded == mWaves.Length)
                {
                    bWavesLoaded = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the wave queue from mWaves in settings order and resets each wave. That lets a
        /// new game replay the same waves.
        /// </summary>
        public static void PrepareForNewGame()
        {

            if (mFutureWaves == null)
            {
                mFutureWaves = new Queue<EnemyWave>();
            }
            else
            {
                mFutureWaves.Clear();
            }

            for (int i = 0; i < GameGlobals.Settings.Waves.Length; i++)
            {
                mWaves[i].ResetWave();
                mFutureWaves.Enqueue(mWaves[i]);
            }


            //reset the current wave to null
            mCurrentWave = null;

            //set wave number to 0, this variable is used to determine which wave to select the next wave to use
            mWaveNumber = 0;


            //go thru the list of ships and set them to not alive
            for (int i = 0; i < mEnemyShips.Count; i++)
            {
                EnemyShip ship = mEnemyShips[i];
                // Ships are flagged dead before the list is cleared. Any other holder of a ship
                // reference then sees it as gone.
                ship.bIsAlive = false;
            }


            //clear ship list
            mEnemyShips.Clear();
        }

        ///<summary>
        ///Make sure to cause all ships in the mEnemyShips 
        ///list to load their content.
        ///</summary>
        public static void LoadContent()
        {
            foreach (EnemyShip ship in mEnemyShips)
            {
                ship.LoadContent();
            }
        }

        #region Add new enemies
        public static EnemyShip AddShip(string enemyConfigName)
        {
            return AddShip(EnemyConfig.LoadFromContent(enemyConfigName));
        }

        public static EnemyShip AddShip(string enemyConfigName, string pathName)
        {
            return AddShip(EnemyConfig.LoadFromContent(enemyConfigName), EnemyPath.LoadFromContent(pathName));
        }

        ///<summary>
        ///Build an EnemyShip from the passed in config
        ///</summary>
        public static EnemyShip AddShip(EnemyConfig config)
        {
            return AddShip(config, null);
        }
        
        /// <summary>
        /// Returns null when config is null or its class has no case here. In both cases nothing is
        /// added and mEnemiesSpawned is unchanged.
        /// </summary>
        public static EnemyShip AddShip(EnemyConfig config, EnemyPath path)
        {
            EnemyShip ship = null;
            if ( config != null)
            {
                //use the factory methods in EnemyShip to actually create an instance
                //of the EnemyShip that we are trying to create.
                if (config.mEnemyShipClass == GameGlobals.EnemyShipClass.Base)
                {
                    ship = EnemyShip.CreateFromConfig(config);
                }
                else if (config.mEnemyShipClass == GameGlobals.EnemyShipClass.SpiralFighter)
                {
                    ship = SpiralFighter.CreateFromConfig(config);
                }
                else if (config.mEnemyShipClass == GameGlobals.EnemyShipClass.CubeFighter)
                {
                    ship = CubeFighter.CreateFromConfig(config);
                }
                else if (config.mEnemyShipClass == GameGlobals.EnemyShipClass.TeleportingShip)
                {
                    ship = TeleportingShip.CreateFromConfig(config);
                }
                else if (config.mEnemyShipClass == GameGlobals.EnemyShipClass.Suicider)
                {
                    ship = Suicider.CreateFromConfig(config);
                }
                else if (config.mEnemyShipClass == GameGlobals.EnemyShipClass.CubeReloaded)
                {
                    ship = CubeReloaded.CreateFromConfig(config);
                }
                else if (config.mEnemyShipClass == GameGlobals.EnemyShipClass.Napalmer)
                {
                    ship = Napalmer.CreateFromConfig(config);
                }
                else if (config.mEnemyShipClass == GameGlobals.EnemyShipClass.Boss)
                {
                    ship = Boss.CreateFromConfig(config);
                }
                
                //unknown ship class
                else
                {
                    return null;
                }

                //attach the specified path to this ship
                if (path != null)
                {
                    // Each ship gets its own path copy. Progress along the path then never leaks
                    // between ships built from the same path.
                    ship.mPath = path.Clone();
                    ship.ResetCurrentPath();
                }

                //AddShip the ship we have created to list mEnemyShips
                mEnemyShips.Add(ship);
                // Every ship added counts toward ShipsLeftThisWave, including ships added directly
                // rather than by the wave.
                mEnemiesSpawned++;
            }

            //return the ship we created
            return ship;
        }

        ///<summary>
        ///Build an EnemyFormation from the passed in parameters
        ///</summary>
        public static EnemyFormation AddFormation(string formationName, string enemyConfigName)
        {
            return AddFormation(EnemyFormationData.LoadFromContent(formationName), EnemyConfig.LoadFromContent(enemyConfigName));
        }

        public static EnemyFormation AddFormation(string formationName, string enemyConfigName, string pathName)
        {
            return AddFormation(EnemyFormationData.LoadFromContent(formationName), EnemyConfig.LoadFromContent(enemyConfigName), EnemyPath.LoadFromContent(pathName));
        }
        
        public static EnemyFormation AddFormation(EnemyFormationData data, EnemyConfig config)
        {
            return AddFormation(data, config, null);
        }

        public static EnemyFormation AddFormation(EnemyFormationData data, EnemyConfig config, EnemyPath path)
        {
            EnemyFormation formation = null;
            // Returns null only when data is null. Without a path the formation is made with none,
            // as the overloads without a path ask.
            if (data != null)
            {
                //create an instance of the formation, then add it to the list
                //for this enemymanager
                formation = new EnemyFormation(data.Clone(), config, path != null ? path.Clone() : null);
                mFormations.Add(formation);
            }

            return formation;
        }

        #endregion

        #region Control mechanisms
        
        ///<summary>
        ///Dictates when to actually start the Waves
        ///</summary>
        public static void StartWave()
        {
            bWaveStarted = true;
        }

        /// <summary>
        /// Raises WaveEndedEvent with the number the next wave will have, then moves to that wave
        /// if one is queued.
        /// </summary>
        public static void NextWave()
        {
            if (mWaveEnded != null)
            {
                mWaveEnded(mWaveNumber + 1);
            }

            if (mFutureWaves.Count > 0)
            {
                SetCurrentWave(mFutureWaves.Dequeue());
            }
        }
        #endregion

        #region Front Updates
        /// <summary>
        /// Every new wave starts paused: bWaveStarted is false, so the countdown must run before
        /// ships spawn. The fader and state change are skipped only while a new game is starting.
        /// </summary>
        private static void SetCurrentWave(EnemyWave wave)
        {
            mCurrentWave = wave;
            mEnemiesSpawned = 0;
            mEnemiesToSpawn = mCurrentWave.NumShipsSpawned;
            bWaveStarted = false;
            mTimeSinceWaveChange = 0.0005f;

            if (GameGlobals.Globals.mCurrentGameState != GameGlobals.GameStateOld.NewGameStarting)
            {
                GameGlobals.Globals.mCurrentGameState = GameGlobals.GameStateOld.InBetweenWaves;
                GameGlobals.Globals.mCountDownResizingFader.FadeIn();
            }

            // Incremented after setup, so WaveNumber is 1 for the first wave.
            mWaveNumber++;

            bCurrentWaveJustSet = true;
        }

        ///<summary>
        ///Calls update for all of the enemies that we control. To add
        ///new enemy types, add their management here.
        ///</summary>
        public static void Update(GameTime gameTime)
        {
            //if wave is not currently loaded
            //if it is time to wave start tick even if wave start is not true
            if (mCurrentWave == null)
            {
                // Once the queue is empty, the clock keeps running so callers can time the end of
                // the last wave.
                if (mFutureWaves.Count > 0)
                {
                    
                    EnemyWave wave = mFutureWaves.Dequeue();
                    SetCurrentWave(wave);
                }
                else
                {
                    mTimeSinceWaveChange += (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
            }

            //time to spawn ships
            else if (bWaveStarted)
            {

                mCurrentWave.Update(gameTime);

                //if no ships are left in the wave, set mCurrentWave to null
                //for the next time update is called
                if (mEnemyShips.Count <= 0 && ShipsLeftThisWave <= 0)
                {
                    mCurrentWave = null;
                    mTimeSinceWaveChange = 0.0005f;

                    if (mWaveEnded != null)
                    {
                        mWaveEnded(mWaveNumber + 1);
                    }
                }
            }
            else if (GameGlobals.Globals.mCurrentGameState == GameGlobals.GameStateOld.InBetweenWaves)
            {                
                // The old value is kept so a whole-second boundary can be detected. For example,
                // going from 2.98 to 3.01 gives int values 2 and 3, so one tick plays.
                float tempTimeSinceWaveChange = mTimeSinceWaveChange;
                mTimeSinceWaveChange += (float)gameTime.ElapsedGameTime.TotalSeconds;

                //Make the wavestarttick sound play on every full second
                if ((int)tempTimeSinceWaveChange != (int)mTimeSinceWaveChange)
                {
                    // The tick stops at the countdown length, which is 5 seconds in trial and 10
                    // in full. The final second then starts the wave with no tick.
                    if (mTimeSinceWaveChange < (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode ? 5f : 10f))
                    {
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Wave.StartTick);
                        GameGlobals.Globals.mCountDownResizingFader.FadeIn();
                    }
                }

                //be sure to set bWaveStarted to true after some particular
                //amount of time (5 seconds in trial, 10 seconds in full)
                if (mTimeSinceWaveChange >= (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode ? 5f : 10f))
                {
                    bWaveStarted = true;
                    GameGlobals.Globals.mCurrentGameState = GameGlobals.GameStateOld.PlayingMainGame;
                }
            }

            //keeping track of game time
            mCurrentTime += gameTime.ElapsedGameTime.TotalSeconds;

            //NOW deal with specific particle types that we control
            //Do housekeeping on the enemy ships
            for (int i = 0; i < mFormations.Count; i++)
            {
                // Formations update before ships, so ships they move are updated in the same
                // frame.
                EnemyFormation f = mFormations[i];
                f.Update(gameTime);
            }

            //update ships before we remove stuff from them
            for (int i = 0; i < mEnemyShips.Count; i++)
            {
                EnemyShip ship = mEnemyShips[i];
                if (ship.bIsAlive)
                {
                    ship.Update(gameTime);
                }
            }

            //remove dead ships from mEnemyShips
            for (int i = mEnemyShips.Count - 1; i >= 0; i--)
            {
                if (!mEnemyShips[i].bIsAlive)
                {
                    mEnemyShips.RemoveAt(i);
                }
            }

            //remove dead formations from mFormations
            for (int i = mFormations.Count - 1; i >= 0; i--)
            {
                // Ships of a dead or empty formation are killed, and then removed on the next
                // frame's pass over mEnemyShips.
                if (mFormations[i].IsFormationEmpty || !mFormations[i].IsAlive)
                {
                    for (int j = 0; j < mFormations[i].Ships.Length; j++ )
                    {
                        EnemyShip ship = mFormations[i].Ships[j];

                        if (ship != null)
                        {
                            ship.bIsAlive = false;
                        }
                    }
                    mFormations.RemoveAt(i);
                }
            }
                
        }

        /// <summary>
        /// Once a projectile reports a hit (skip is true), the scan for that projectile stops at
        /// the next live ship. EMP and PlagueCloud never set skip, so they test every live ship.
        /// </summary>
        public static void ProcessCollisions()
        {
            //only checking collisions with player projectiles
            foreach (Projectile projectile in ProjectileManager.mActivePlayerProjectiles)
            {
                if (projectile.bIsAlive)
                {
                    //set once the projectile has hit something
                    bool skip = false;
                    
                    for (int i = 0; i < mEnemyShips.Count; i++)
                    {
                        EnemyShip enemy = mEnemyShips[i];

                        //First determine if the bullet is alive, and the enemy is alive
                        if (enemy.bIsAlive)
                        {
                            //Then see if a collision has occurred
                            if (!skip)
                            {
                                if (projectile.ProjectileClass == GameGlobals.ProjectileClass.Flak)
                                {
                                    // The extra float is passed as a per-class argument: 4 for
                                    // Flak, 7 for Plague and 10 for EMP.
                                    skip = projectile.CollideWithDamageableObject(enemy, 4f);
                                }
                                else if (projectile.ProjectileClass == GameGlobals.ProjectileClass.Plague)
                                {
                                    skip = projectile.CollideWithDamageableObject(enemy, 7f);
                                }
                                else if (projectile.ProjectileClass == GameGlobals.ProjectileClass.EMP)
                                {
                                    //continue collision detection to see if the projectile hit a second ship
                                    projectile.CollideWithDamageableObject(enemy, 10f);
                                }
                                else if (projectile is PlagueCloud)
                                {
                                    projectile.CollideWithDamageableObject(enemy);
                                }
                                else
                                {
                                    skip = projectile.CollideWithDamageableObject(enemy);
                                }
                            }
                            else // skip case
                            {
                                //break the for loop - no way that two projectiles can hit the same object
                                //this will remove most all unnec collision detection calls and help with efficiency
                                break;
                            }
                        }
                        //no chance of hitting the ship, skip.
                        else
                        {
                            continue;
                        }
                    }
                }
            }
        }
	    #endregion
        
        ///<summary>
        ///Draw the ships
        ///</summary>
        public static void DrawShips()
        {
            for (int i = 0; i < mEnemyShips.Count; i++)
            {
                EnemyShip ship = mEnemyShips[i];
                ship.Draw();
                // Every ship must have a non-null mTurret here.
                ship.mTurret.Draw();
            }
        }
        ///<summary>
        ///Draw the 2d bounding spheres on the enemyships
        ///</summary>
        public static void DrawShips2dBoundingSpheres()
        {
           for (int i = 0; i < mEnemyShips.Count; i++)
            {
                EnemyShip ship = mEnemyShips[i];
                UtilityFunctions.Draw2dBoundingSphere(ship.ObjectBoundingSphere, 0.3f, Color.White);
            }
        }

        ///<summary>
        ///If we have enemies that use 2d graphics, now is the time to draw
        ///them over what we've drawn in 3d. (if none exist, this method
        ///can be empty)
        ///</summary>
        public static void Draw2d()
        {
            
        }

        ///<summary>
        ///Tells whether any enemies are on screen.
        ///</summary>
        ///<returns>True if enemies can be seen on-screen</returns>
        public static bool AreEnemiesOnScreen()
        {
            for (int i = 0; i < mEnemyShips.Count; i++)
            {
                EnemyShip ship = mEnemyShips[i];
                if (ship.IsInViewFrustum)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
