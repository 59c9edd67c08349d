/*
 * Holds one player's saved progress as serializable fields, most stored as ObscuredInt. Merge
 * combines this record with another copy of the same user and returns this instance. It keeps the
 * larger of each counter, the union of owned hammers and ads off if either copy has them off. Gift
 * timing and quest state come from whichever copy is further along in free gifts.
 */
namespace LANTAVAN.Server.Local {
    using System;
    using CodeStage.AntiCheat.ObscuredTypes;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using Random = UnityEngine.Random;

    /// <summary>
    /// Represents local user, which is server abstracted.
    /// Can be merged with a duplicate User, allowing
    /// for users to restore purchases.
    /// </summary>
    [Serializable]
    public class User {
        [SerializeField]
        public ObscuredInt highScore;

        [SerializeField]
        public ObscuredInt currency;

        [SerializeField]
        public List<ObscuredInt> hammersOwned;

        [SerializeField]
        public bool showAds;

        [SerializeField]
        public ObscuredInt equippedHammer;

        [SerializeField]
        public ObscuredInt freeGiftIndex;

        [SerializeField]
        public ObscuredInt questIndex;

        [SerializeField]
        public ObscuredInt gamesPlayed;

        [SerializeField]
        public Dictionary<string, DateTime> savedTimes;

        [SerializeField]
        public Dictionary<string, int> questIndices;

        /// <summary>
        /// altUser must be non-null, and both hammersOwned lists must be non-null, or Union throws.
        /// </summary>
        public User Merge(User altUser) {
            highScore = Mathf.Max(altUser.highScore, highScore);
            currency = Mathf.Max(altUser.currency, currency);
            // showAds can only go from true to false here, never back.
            if (!altUser.showAds) {
                showAds = false;
            }
            // Union keeps this copy's hammers in order, then appends the other copy's hammers not
            // already present by ObscuredInt equality.
            hammersOwned = new List<ObscuredInt>(hammersOwned.Union(altUser.hammersOwned));
            gamesPlayed = Mathf.Max(altUser.gamesPlayed, gamesPlayed);
            // Only a strictly higher gift index in the other copy moves its saved times, quest
            // indices and quest index over. For example, 3 there against 2 here copies them, while
            // a tie keeps this copy's values. Null dictionaries in the other copy leave this
            // copy's in place.
            if (freeGiftIndex < altUser.freeGiftIndex) {
                freeGiftIndex = altUser.freeGiftIndex;
                savedTimes = altUser.savedTimes ?? savedTimes;
                questIndices = altUser.questIndices ?? questIndices;
                questIndex = altUser.questIndex;
            }
            return this;
        }
    }
}
