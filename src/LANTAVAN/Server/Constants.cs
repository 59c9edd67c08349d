namespace LANTAVAN.Server {
    using CodeStage.AntiCheat.ObscuredTypes;
    using System.Collections.Generic;

    /// <summary>
    /// Constants used for defining default User & Player.
    /// </summary>
    public class Constants {
        public static readonly ObscuredInt INITIAL_CURRENCY = 0;

        /// <summary>
        /// Keep INITIAL_HAMMER inside INITIAL_HAMMERS so that a new player's equipped hammer is one
        /// they own.
        /// </summary>
        public static readonly List<ObscuredInt> INITIAL_HAMMERS = new List<ObscuredInt> { 0 };

        public static readonly ObscuredInt INITIAL_HAMMER = 0;

        public static readonly ObscuredInt INITIAL_GIFT_TIER = 0;

        public static readonly ObscuredInt INITIAL_QUEST_TIER = 0;

        /// <summary>
        /// Castle has three flags and reads each new Lives value as the index of the flag lost.
        /// </summary>
        public static readonly ObscuredInt LIVES = 3;

        public static readonly ObscuredInt COINS_FOR_CART = 10;

        public static readonly ObscuredInt PRIZE_COST = 250;

        public static readonly ObscuredInt BONUS_COINS_WITH_PREVIEW = 250;

        public static readonly ObscuredInt BONUS_COINS_WITH_OFFER = 100;
    }
}
