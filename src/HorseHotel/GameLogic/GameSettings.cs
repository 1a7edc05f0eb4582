/*
 * Holds tunable game values in a ScriptableObject and serves them through static accessors that
 * all read one lazily loaded instance. Lookup helpers pick random rewards, debriefing keys and
 * collectibles. They also find attribute icons, colours and per-minigame costs by matching list
 * entries.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using HorseHotel.GameLogic.Horses;
using elbeRo.Math;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Minigames;

namespace HorseHotel.GameLogic
{
    public class GameSettings : ScriptableObject
    {
        #region Structs

        /// <summary>
        /// Entries are matched by type, and the first match wins.
        /// </summary>
        [Serializable]
        public struct HorseAttributeIconStruct
        {
            [SerializeField]
            public HorseAttributeType type;
            [SerializeField]
            public Sprite icon;
            [SerializeField]
            public Color barColor;
        }

        [Serializable]
        public struct MinigameCostsAndReward
        {
            [SerializeField]
            public MinigameSettings minigame;
            [SerializeField]
            public int energyCost;
            [SerializeField]
            public int attributeReward;
        }

        #endregion

        #region Fields

        [SerializeField]
        private int maxCollectiblesSpawn = 5;
        /// <summary>
        /// Stored in seconds; DailySpinInterval turns the default 120 into a two-minute TimeSpan.
        /// </summary>
        [SerializeField, elbeRo.Attributes.TimeSpan]
        private float dailySpinInterval = 120;
        [SerializeField]
        private int rewardPerDay = 10;

        [SerializeField]
        private int[] defaultRewardTable = new int[] { 25, 50, 60, 75 };
        [SerializeField]
        private string[] defaultDebriefing = new string[] { "Mission.Debriefing.Version1", "Mission.Debriefing.Version2", "Mission.Debriefing.Version3", "Mission.Debriefing.Version4" };

        [SerializeField, elbeRo.AssetVerifier.Attributes.VerifyContiguous]
        private List<WeightedRandomItemSettings> collectibles = new List<WeightedRandomItemSettings>();

        [SerializeField]
        private List<HorseAttributeIconStruct> attributeIcons = new List<HorseAttributeIconStruct>();

        [SerializeField]
        private List<MinigameCostsAndReward> minigameCostsAndRewards = new List<MinigameCostsAndReward>();

        #endregion

        #region Static Properties

        private static GameSettings instance;

        /// <summary>
        /// On first use, loads the asset named GameSettings from a Resources folder. If none
        /// exists, a hidden in-memory instance with the field defaults is created, so the static
        /// accessors still return values. The null tests use Unity's object check, so a destroyed
        /// instance is loaded again.
        /// </summary>
        public static GameSettings Instance
        {
            get
            {
                if (!instance)
                {
                    instance = Resources.Load<GameSettings>("GameSettings");
                    if (!instance)
                    {
                        instance = CreateInstance<GameSettings>();
                        instance.hideFlags = HideFlags.HideAndDontSave;
                    }
                }

                return instance;
            }
        }

        public static int MaxCollectiblesSpawn { get { return Instance.maxCollectiblesSpawn; } }
        public static TimeSpan DailySpinInterval { get { return TimeSpan.FromSeconds(Instance.dailySpinInterval); } }
        public static int RewardPerDay { get { return Instance.rewardPerDay; } }

        #endregion

        #region Static Methods

        /// <summary>
        /// The integer overload of Random.Range excludes the maximum, so with four entries the
        /// index runs from 0 to 3, each equally likely.
        /// </summary>
        public static int GetRandomReward()
        {
            return Instance.defaultRewardTable[UnityEngine.Random.Range(0, Instance.defaultRewardTable.Length)];
        }

        /// <summary>
        /// Clamps the value into the array's range: with four keys, 7 picks index 3 and -2 picks
        /// index 0.
        /// </summary>
        public static string GetDebriefingBySucess(int success)
        {
            return Instance.defaultDebriefing[UnityEngine.Mathf.Clamp(success, 0, Instance.defaultDebriefing.Length - 1)];
        }

        /// <summary>
        /// Builds a fresh weighted list from the collectibles on every call and passes it a uniform
        /// random value from 0 to 1.
        /// </summary>
        public static ItemSettings GetRandomItem()
        {
            WeightedRandomList<WeightedRandomItemSettings> list = new WeightedRandomList<WeightedRandomItemSettings>(Instance.collectibles);

            return list.GetItem(UnityEngine.Random.value).ItemSettings;
        }

        /// <summary>
        /// List.Find returns a default struct when no entry matches, giving a null sprite here and
        /// a zero colour in GetColorForHorseAttribute.
        /// </summary>
        public static Sprite GetIconForHorseAttribute(HorseAttributeType type)
        {
            return Instance.attributeIcons.Find(e => e.type == type).icon;
        }

        public static Color GetColorForHorseAttribute(HorseAttributeType type)
        {
            return Instance.attributeIcons.Find(e => e.type == type).barColor;
        }

        /// <summary>
        /// Entries are matched by minigame Id rather than by reference; an unmatched minigame
        /// yields a reward of zero here and a cost of zero in GetEnergyCostForMinigame.
        /// </summary>
        public static int GetAttributeRewardForMinigame(MinigameSettings minigame)
        {
            return Instance.minigameCostsAndRewards.Find(e => e.minigame.Id.Equals(minigame.Id)).attributeReward;
        }

        public static int GetEnergyCostForMinigame(MinigameSettings minigame)
        {
            return Instance.minigameCostsAndRewards.Find(e => e.minigame.Id.Equals(minigame.Id)).energyCost;
        }

        #endregion
    }
}
