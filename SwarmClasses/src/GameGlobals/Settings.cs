using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace GameGlobals
{
     public static class Settings
    {
        public const int FixedDrawingWidth = 1280;
        public const int FixedDrawingHeight = 720;

        /// <summary>
        /// Wave files in play order; the count of entries sets how many waves the game has, and
        /// each path has no extension because the content pipeline loads it by asset name.
        /// </summary>
        public static readonly string[] Waves = { "Content\\Waves\\Wave01" , "Content\\Waves\\Wave02" , "Content\\Waves\\Wave03" , "Content\\Waves\\Wave04", "Content\\Waves\\Wave05", 
        "Content\\Waves\\Wave06", "Content\\Waves\\Wave07", "Content\\Waves\\Wave08", "Content\\Waves\\Wave09", "Content\\Waves\\Wave10"}; 


        /// <summary>
        /// Seconds of pause between waves, with a shorter pause in trial mode.
        /// </summary>
        public const float TimeBetweenWavesTrialMode = 5.0f;
        public const float TimeBetweenWaves = 10.0f;

        public const float FormationNodeOffsetMax = 1f;
        public const float FormationNodeOffsetMoveSpeed = 0.25f;
        public const float FormationElasticityMultiplier = 2f;

        public const float RadialMenuToolTipMaxWidth = 250;

        /// <summary>
        /// Tower prices in resources; GenericTowerCost covers any tower type without a price of its
        /// own.
        /// </summary>
        public const float DualMGTowerCost = 100;
        public const float HomingTowerCost = 380f;
        public const float MissileTowerCost = 140;
        public const float LaserTowerCost = 180;
        public const float FlakTowerCost = 220;
        public const float EMPTowerCost = 550f;
        public const float SpreadTowerCost = 300;
        public const float PlagueTowerCost = 600f;
        public const float GenericTowerCost = 100;

        public static readonly Color ValidCostColor = new Color(25, 255, 25);
        public static readonly Color InvalidCostColor = new Color(255, 25, 25);


        /// <summary>
        /// Wave number a tower type first becomes available on; wave 1 means it can be built from
        /// the start.
        /// </summary>
        public const int DualMGTowerRequiredWave = 1;
        public const int HomingTowerRequiredWave = 6;
        public const int MissileTowerRequiredWave = 2;
        public const int LaserTowerRequiredWave = 3;
        public const int FlakTowerRequiredWave = 4;
        public const int EMPTowerRequiredWave = 7;
        public const int SpreadTowerRequiredWave = 5;
        public const int PlagueTowerRequiredWave = 8;

        /// <summary>
        /// Reload times in seconds, so SpreadReloadTime of 1/4 gives four volleys a second.
        /// </summary>
        public const float DualMGReloadTime = 0.5f;
        /// <summary>
        /// Gap between shots inside one dual machine gun burst of DualMGBurstShotCount rounds, so a
        /// burst of 4 lasts about 0.3 seconds before the 0.5 second reload.
        /// </summary>
        public const float DualMGBurstReloadTime = 0.075f;
        public const float MissileReloadTime = 0.50f;
        public const float HomingReloadTime = 0.9f;
        public const float EMPReloadTime = 3f;
        public const float FlakReloadTime = 1f;
        public const float LaserReloadTime = 1f;
        public const float SpreadReloadTime = 1f / 4f;
        public const float PlagueReloadTime = 4f;

        public const float MaxTowerYPosition = 30;
        public const float TowerAimingThreshold = 0.6f;
        /// <summary>
        /// Angle in radians, about 50 degrees.
        /// </summary>
        public const float TowerAimingRange = 0.87266f;
        public const float LaserShootDuration = 1f;

        public const int DualMGBurstShotCount = 4;

        public const int SpreadShotCount = 5;
        /// <summary>
        /// Angle in radians, about 15 degrees, for the spread of SpreadShotCount shots.
        /// </summary>
        public const float SpreadShotRange = 0.2617994f;

        public const string HighScoresFile = "SwarmScores2.dat";
        public const string GameConfigFile = "SwarmConfig2.dat";

        public const float DualMGTowerDamage = 1.5f;
        public const float MissileTowerDamage = 12f;
        public const float LaserTowerDamage = 20f;
        public const float FlakTowerDamage = 3f;
        public const float SpreadTowerDamage = 2f;
        public const float HomingTowerDamage = 20f;
        public const float EMPTowerDamage = 20f; //actually shock damage, which means damage over time
        public const float PlagueTowerDamage = 25f;

        public const int FlakShrapnelCount = 40;
        public const float EMPMaxTimeBetweenShocks = 0.1f;
        public const int EMPNumLinks = 8;
        public const int EMPLinkNumSegments = 3;
        public const float EMPMaxEnergy = 200f;
        public const float EMPBallScale = 3f / 85f;

        public const float NapalmFireMaxWidth = 20f;
        public const float NapalmFireExpandSpeed = 30f;
        public const float NapalmFireMaxLifeTime = 2.5f;
        public const float PlagueCloudMaxLifeTime = 2.5f;
        public const float NapalmFireParticleSpawnInterval = 0.125f;

        /// <summary>
        /// A laser gets LaserPeekDamageBonus after it has fired for LaserPeekDamageTime seconds.
        /// </summary>
        public const float LaserPeekDamageTime = 0.5f;
        public const float LaserPeekDamageBonus = 2f;
        public const float PlagueEffectTime = 2f;
        /// <summary>
        /// Fraction of a cloud's damage handed to ApplyPlague as the lingering poison on an enemy
        /// ship; with 25 damage the poison gets 2.5.
        /// </summary>
        public const float PlagueEffectDamagePercentage = 0.1f;
        /// <summary>
        /// Bounding radius scale given to every PlagueCloud, which makes the cloud's hit area much
        /// wider than the projectile's model.
        /// </summary>
        public const float PlagueBoundingRadiusPercentage = 19;

        public const float SuiciderTargetTolerance = 20f;




        #region Player/Tower/Factory settings
        /// Player/tower/factory settings
        public const float PlayerResourceHarvestRate = 2;
        /// <summary>
        /// Repair settings for player towers: rate of repair and its cost in resources.
        /// </summary>
        public const float PlayerTowerRepairRate = 15;
        public const float PlayerTowerRepairCost = 5;

        public const float PlayerRespawnTime = 5f;

        public const float PlayerShieldOpenSpeed = 7.5f;

        public const float PlayerShieldSize = 10f;
        public const float PlayerShieldEnergyCost = 50f;
        /// <summary>
        /// The shield needs at least this much energy left to open, and opening it costs
        /// PlayerShieldEnergyCost.
        /// </summary>
        public const float PlayerShieldEnergyThreshold = 25f;
        public const float PlayerMaxEnergy = 1000;
        public const float PlayerRegenSpeed = 1.0f;

        public const float PlayerSpecialEnergyCost = 500;

        public const float PlayerStartingResources = 200;
        public const float PlayerTrialStartingResources = 500;
        public const float PlayerStartingProjectileDamage = 5;

        /// <summary>
        /// Horizontal limits the player can move between, in world units.
        /// </summary>
        public const float PlayerLeftXBounds = -118f;
        public const float PlayerRightXBounds = 118f;
        #endregion

        #region Special Upgrade settings
        //shield upgrade
        public const float TowerRegenSpecialAmount = 0.5f;
        public const float TowerRegenSpecialSpeed = 10f;

        public const float ShieldSpecialDuration = 15f;

        public const float FactoryRegenSpeed = 1f;
        public const float FactoryStartingResourceSpeed = 1f;
        #endregion

        public const float BridgeUpperYPosition = -4.5f;

        public const float SpecialIconAlphaFadeSpeed = 255f;
    }
}
