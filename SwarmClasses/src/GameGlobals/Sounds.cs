/*
 * Sets up the XACT audio engine, wave bank and sound bank on the shared GameCore fields, and
 * applies volumes based on the mute flag. It also offers helpers that play cues by name.
 * Initialize must run before PlayCue, GetAndPlayCue or the Music helpers, because they use
 * GameCore.mSoundBank and the category fields it fills in. Nested static classes group the cue
 * name strings by game area. Music also keeps a handle to the title song cue so that it can be
 * restarted when it ends.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using LorlaRix;



namespace GameGlobals
{
    public static class Sounds
    {

        #region Public static members and funcs

        /// <summary>
        /// The category used for sound effects. It is null until Initialize runs.
        /// </summary>
        public static AudioCategory DefaultCategory
        {
            get { return mDefaultCategory; }
        }
        public static AudioCategory MusicCategory
        {
            get { return mMusicCategory; }
        }

        /// <summary>
        /// Order matters here. The wave bank and sound bank take the engine in their constructors,
        /// and categories are looked up by name on the engine, so the engine must exist first.
        /// GameSong is loaded through the content manager, not the sound bank.
        /// </summary>
        public static void Initialize()
        {
            GameCore.mAudioEngine = new AudioEngine("Content\\Audio\\Swarm.xgs");
            GameCore.mWaveBank = new WaveBank(GameCore.mAudioEngine, "Content\\Audio\\Swarm.xwb");
            GameCore.mSoundBank = new SoundBank(GameCore.mAudioEngine, "Content\\Audio\\Swarm.xsb");
            mDefaultCategory = GameCore.mAudioEngine.GetCategory("Default");
            mMusicCategory = GameCore.mAudioEngine.GetCategory("Music");
            Sounds.Music.GameSong = GameCore.mContent.Load<Song>("Content\\Audio\\Trance1SwarmMix");


            // set volumes based on mute
            if (Globals.bSoundMuted)
            {
                // When muted, all three outputs go to zero: the effect category, the media player
                // and the music category.
                DefaultCategory.SetVolume(0.0f);
                MediaPlayer.Volume = 0.0f;
                MusicCategory.SetVolume(0.0f);
            }
            else
            {
                DefaultCategory.SetVolume(1.0f);
                // Unmuted, the effect and music categories play at full volume. MediaPlayer, which
                // plays Song assets such as GameSong, runs at half volume.
                MediaPlayer.Volume = 0.5f;
                MusicCategory.SetVolume(1.0f);
            }
        }
        
        /// <summary>
        /// Fire-and-forget playback: no Cue is returned, so the sound cannot be stopped or checked
        /// afterwards.
        /// </summary>
        public static void PlayCue(string cueName)
        {
            GameCore.mSoundBank.PlayCue(cueName);
        }

        /// <summary>
        /// Returns the playing Cue so callers can check or stop it. UpdateTitleSong relies on this
        /// to notice when the title song has ended.
        /// </summary>
        public static Cue GetAndPlayCue(string cueName)
        {
            Cue ret = GameCore.mSoundBank.GetCue(cueName);
            ret.Play();
            return ret;
        }

        #endregion

        #region Private static members

        /// <summary>
        /// Filled by Initialize through GetCategory and exposed read-only through the properties
        /// above.
        /// </summary>
        private static AudioCategory mDefaultCategory;
        private static AudioCategory mMusicCategory;

        #endregion

        #region Music

        /// <summary>
        /// The title song is a cue played from the sound bank. GameSong is a Song asset meant for
        /// MediaPlayer.
        /// </summary>
        public static class Music
        {
            public const string TitleSong = "TitleSong";

            /// <summary>
            /// The most recent title song cue. It stays null until the first UpdateTitleSong call.
            /// </summary>
            public static Cue TitleSongCue;

            public static Song GameSong;

            public static void UpdateGameSong()
            {
            }

            /// <summary>
            /// Called repeatedly, this loops the title song. The first call starts the cue. Later
            /// calls fetch and start a fresh cue once the previous one is no longer playing or has
            /// stopped.
            /// </summary>
            public static void UpdateTitleSong()
            {
                if (TitleSongCue == null)
                {
                    TitleSongCue = GetAndPlayCue(TitleSong);
                    return;
                }

                // The old cue object is not restarted. A new cue is taken from the sound bank and
                // replaces it in TitleSongCue.
                if (TitleSongCue.IsPlaying == false || TitleSongCue.IsStopped == true)
                {
                    TitleSongCue = GetAndPlayCue(TitleSong);
                }
            }
        }

        #endregion


        #region Button

        /// <summary>
        /// The strings in these nested classes are looked up as cue names in the sound bank loaded
        /// by Initialize, so they must match the names stored there.
        /// </summary>
        public static class Button
        {
            public const string Click = "Button_Click";
            public const string RollOver = "Button_RollOver";
        }

        #endregion


        #region Enemy

        public static class Enemy
        {
            public const string Cloak = "Enemy_Cloak";
            public const string Destroyed = "Enemy_Destroyed";
            public const string Suicide = "Enemy_Suicide";
            public const string Teleport = "Enemy_Teleport";
        }

        #endregion

        #region Factory

        public static class Factory
        {
            public const string Destroyed = "Factory_Destroyed";
        }

        #endregion

        #region Misc

        public static class Misc
        {
            public const string HighScore = "HighScore";
            public const string Buzz = "Buzz";
        }
        
        #endregion

        #region Player

        public static class Player
        {
            public const string Destroyed = "Player_Destroyed";
            public const string Fire = "Player_Fire";
            public const string HarvestResource = "Player_HarvestResource";
            public const string Move = "Player_Move";
            public const string RepairTower = "Player_RepairTower";
            public const string Spawn = "Player_Spawn";
            public const string SpawnTick = "Player_SpawnTick";
            /// <summary>
            /// Shares the cue name HealthBeep with Tower.LowHealth, so both warnings play the same
            /// sound.
            /// </summary>
            public const string LowHealth = "HealthBeep";
        }

        #endregion

        #region Radial Menu

        public static class RadialMenu
        {
            public const string Close = "RadialMenu_Close";
            public const string Open = "RadialMenu_Open";
            public const string Select = "RadialMenu_Select";
        }

        #endregion

        #region Special

        public static class Special
        {
            public const string Activate = "Special_Activate";
            public const string Full = "Special_Full";
            public const string Select = "Special_Select";
        }

        #endregion

        #region Tower

        public static class Tower
        {
            public const string Destroyed = "Tower_Destroyed";
            public const string Finish = "Tower_Finish";
            public const string Rotation = "Tower_Rotation";
            public const string Start = "Tower_Start";
            public const string LowHealth = "HealthBeep";
            public const string TowerBuild = "TowerBuild";
        }

        #endregion

        #region Wave

        public static class Wave
        {
            public const string Cleared = "Wave_Cleared";
            public const string StartTick = "Wave_StartTick";
        }

        #endregion

        #region Weapon

        public static class Weapon
        {
            /// <summary>
            /// Weapon cue names follow the pattern Weapon_, then the weapon type, then the event,
            /// with one nested class per weapon.
            /// </summary>
            public static class EMP
            {
                public const string Destroyed = "Weapon_EMP_Destroyed";
                public const string DisableShip = "Weapon_EMP_DisableShip";
                public const string Fire = "Weapon_EMP_Fire";
                public const string Link = "Weapon_EMP_Link";
            }

            public static class Flak
            {
                public const string Explode = "Weapon_Flak_Explode";
                public const string Fire = "Weapon_Flak_Fire";
                public const string Hit = "Weapon_Flak_Hit";
            }

            public static class Laser
            {
                public const string Fire = "Weapon_Laser_Fire";
                public const string Hit = "Weapon_Laser_Fire";
            }

            public static class MG
            {
                public const string Fire = "Weapon_MG_Fire";
                public const string Hit = "Weapon_MG_Hit";
            }

            public static class Missile
            {
                public const string Fire = "Weapon_Missile_Fire";
                public const string Hit = "Weapon_Missile_Hit";
            }

            public static class Plague
            {
                public const string Fire = "Weapon_Plague_Fire";
                public const string Hit = "Weapon_Plague_Hit";
                public const string Spread = "Weapon_Plague_Spread";
            }
        }

        #endregion
    }
}
