using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix;

namespace SwarmClasses
{
    // A class to keep track of tower ranks, for both getting ranks and setting them
    public class TowerRank
    {
        /// <summary>
        /// Ranks must be added in ascending RequiredKills order; NextRank relies on list order.
        /// </summary>
        public static List<TowerRank> TowerRanks = new List<TowerRank>(5);
        public int RequiredKills
        {
            get { return mRequiredKills; }
        }
        public float DamageBonusPercentage
        {
            get { return mDamageBonusPercentage; }
        }
        public string RankTexturePath
        {
            get { return mRankTexturePath; }
        }
        public Texture2D RankTexture
        {
            get { return mRankTexture; }
        }
        public string RankName
        {
            get { return mRankName; }
        }
        // Gets the next rank or returns null if this is the highest rank
        public TowerRank NextRank
        {
            // Linear search by reference, so a rank not in TowerRanks always yields null.
            get
            {
                // We find the index of our entry within the ranks list, then we
                // return the entry immediately after it if it exists, else return null
                for (int i = 0; i < TowerRanks.Count; ++i)
                    if (TowerRanks[i] == this)
                    {
                        // The last entry in the list is the highest rank.
                        if (i == TowerRanks.Count - 1)
                            return null;
                        return TowerRanks[i + 1];
                    }

                // Failed to find our index, how?
                return null;
            }
        }
        /// <summary>
        /// Damage bonus is a fraction: 0.25 means a quarter extra damage.
        /// </summary>
        private int mRequiredKills;
        private float mDamageBonusPercentage;
        private string mRankTexturePath;
        private Texture2D mRankTexture;
        private string mRankName;


        // Initializes the many tower ranks
        public static void InitializeTowerRanks()
        {
            // The lowly soldier is born!
            TowerRanks.Add(new TowerRank(0, 0.0f, "Soldier", ""));

            // Happy kills make a happy lieutenant!
            TowerRanks.Add(new TowerRank(10, 0.25f, "Lieutenant", @"Content\Textures\Rank1"));

            // Captain as good as you could expect!
            TowerRanks.Add(new TowerRank(25, 0.50f, "Captain", @"Content\Textures\Rank2"));

            // Your tower becomes a major powerhouse!
            TowerRanks.Add(new TowerRank(50, 1.00f, "Major", @"Content\Textures\Rank3"));
        }

        // Must be called for each tower rank to load the texture associated with it
        public static void LoadTowerRanksContent()
        {
            // InitializeTowerRanks must run first, or there is nothing to load.
            foreach (TowerRank towerRank in TowerRanks)
            {
                towerRank.LoadContent();
            }
        }


        // Constructor, simple
        public TowerRank(int requiredKills, float damageBonusPercentage, string rankName, string rankTexturePath)
        {
            mRequiredKills = requiredKills;
            mDamageBonusPercentage = damageBonusPercentage;
            mRankName = rankName;
            mRankTexturePath = rankTexturePath;
        }

        public void LoadContent()
        {
            // A rank with no texture path keeps a null RankTexture, so drawing code has to allow
            // for that.
            if (mRankTexturePath != null && mRankTexturePath != "")
            {
                mRankTexture = LorlaRix.GameCore.mContent.Load<Texture2D>(mRankTexturePath);
            }
        }
    }
}
