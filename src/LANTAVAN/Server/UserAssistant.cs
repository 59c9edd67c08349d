/*
 * Holds the player's record in a static User and stores it after every change. Each setter changes
 * LocalUser, then calls ServerAssistant.Save. Save writes user.json and, when the player is signed
 * in, commits the same JSON to the cloud save before the callback runs. Every member reads
 * LocalUser, so ServerAssistant.Login must run first.
 */
namespace LANTAVAN.Server {
    using System;
    using System.Collections.Generic;
    using CodeStage.AntiCheat.ObscuredTypes;
    using LANTAVAN.Server.Local;

    /// <summary>
    /// Holds the logged in User. Each change is saved through ServerAssistant before the callback runs.
    /// </summary>
    public static class UserAssistant {
        /// <summary>
        /// Null until ServerAssistant.Login has run.
        /// </summary>
        public static User LocalUser { get; set; }

        /// <summary>
        /// The two dictionaries start empty, so SetTime and SetQuestIndices can index into them at
        /// once.
        /// </summary>
        public static User NewUser() {
            return new User {
                highScore = 0,
                currency = Constants.INITIAL_CURRENCY,
                hammersOwned = new List<ObscuredInt>(Constants.INITIAL_HAMMERS),
                showAds = true,
                equippedHammer = Constants.INITIAL_HAMMER,
                freeGiftIndex = Constants.INITIAL_GIFT_TIER,
                questIndex = Constants.INITIAL_QUEST_TIER,
                gamesPlayed = 0,
                savedTimes = new Dictionary<string, DateTime>(),
                questIndices = new Dictionary<string, int>()
            };
        }

        public static void SetTime(string entry, DateTime time, Action callback) {
            // The indexer adds a new key or overwrites an existing one, so each entry keeps one
            // time.
            LocalUser.savedTimes[entry] = time;
            ServerAssistant.Save(callback);
        }

        public static void AddHammer(int hammer, Action callback = null) {
            // A duplicate hammer is not added again, but the user is still saved and the callback
            // still runs.
            if (!LocalUser.hammersOwned.Contains(hammer)) {
                LocalUser.hammersOwned.Add(hammer);
            }
            ServerAssistant.Save(callback);
        }

        public static void DisableAds(Action callback = null) {
            LocalUser.showAds = false;
            ServerAssistant.Save(callback);
        }

        public static void SetEquippedHammer(int hammer) {
            LocalUser.equippedHammer = hammer;
            // These setters pass null, so nothing waits on the save; ServerAssistant.Call skips a
            // null callback.
            ServerAssistant.Save(null);
        }

        public static void SetQuestIndices(string quest, int index) {
            LocalUser.questIndices[quest] = index;
            ServerAssistant.Save(null);
        }

        public static void SetFreeGiftIndex(int index) {
            LocalUser.freeGiftIndex = index;
            ServerAssistant.Save(null);
        }

        public static void SetHighscore(int score) {
            LocalUser.highScore = score;
            ServerAssistant.Save(null);
        }

        public static void SetCurrency(int coins) {
            LocalUser.currency = coins;
            ServerAssistant.Save(null);
        }
    }
}
