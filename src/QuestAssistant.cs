/*
 * Tracks one active quest at a time, drawn from six quest families that each have three difficulty
 * steps. A family's step is stored per user under the family name and clamped to its last step,
 * while progress counts live on shared static Quest objects. Game events arrive through the static
 * report methods; their achievement unlocks run before the quest check, so they fire even with no
 * quest. Events count toward the quest only once it is marked acquired and matches the quest's
 * type. A saved time entry gates everything: until it passes, there is no current quest.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BitAnalytics;
using LANTAVAN.Server;

public class QuestAssistant : MonoBehaviour {
    private class QuestSet {
        List<Quest> _set;
        string _prefName;

        public QuestSet(string prefName, List<Quest> set) {
            _set = set;
            _prefName = prefName;
        }

        int Index {
            get {
                int difficulty = 0;
                // TryGetValue leaves difficulty at 0 when the family has no saved entry, so a new
                // user starts at the first step.
                UserAssistant.LocalUser.questIndices.TryGetValue(_prefName, out difficulty);
                return difficulty;
            }
            set {
                UserAssistant.SetQuestIndices(_prefName, value);
            }
        }

        public Quest GetCurrent() {
            // Clamping keeps the hardest step once the stored index passes the end. For example,
            // after three collections of the charge family the index is 3, but step 2, the
            // 30-charge quest, stays current.
            int index = Mathf.Clamp(Index, 0, _set.Count - 1);
            return _set[index];
        }

        public void UpdateQuestDifficulty() {
            Index = Index + 1;
        }
    }

    public abstract class Quest {
        protected int _required;
        int _completed;

        public bool Aquired {
            get;
            set;
        }

        public int Completed {
            get { return _completed; }
            // Progress is clamped to 0.._required, so extra reports past the goal are ignored and
            // IsAchieved's equality test holds once the goal is reached.
            set { _completed = Mathf.Clamp(value, 0, _required); }
        }

        public bool IsAchieved() {
            return (Completed == _required);
        }

        public void Clear() {
            // Resets progress only; Aquired is left unchanged.
            _completed = 0;
        }

        public abstract List<string> GetMessage();
    }

    private class ChargeQuest : Quest {
        public ChargeQuest(int required) {
            _required = required;
        }
        public override List<string> GetMessage() {
            return new List<string> { string.Format("{0}/{1}  -  HIT  BALL  WITH  FULLY", Completed, _required), "CHARGED  SWING" };
        }
    }

    private class ScoreQuest : Quest {
        public int score;
        public ScoreQuest(int required, int score) {
            _required = required;
            this.score = score;
        }
        public override List<string> GetMessage() {
            return new List<string> { string.Format("{0}/{1}  -  SCORE  OVER  {2}", Completed, _required, score) };
        }
    }

    private class ClearAnyQuest : Quest {
        public ClearAnyQuest(int required) {
            _required = required;
        }
        public override List<string> GetMessage() {
            return new List<string> { string.Format("{0}/{1}  -  CLEAR  ANY  BALL", Completed, _required) };
        }
    }

    private class ClearSpecificQuest : Quest {
        public BallType type;
        public ClearSpecificQuest(int required, BallType ball) {
            _required = required;
            type = ball;
        }
        public override List<string> GetMessage() {
            return new List<string> { string.Format("{0}/{1}  -  CLEAR  {2}  BALL", Completed, _required, type.ToString().ToUpper()) };
        }
    }

    private class CollateralHitQuest : Quest {
        public int collateral;
        public CollateralHitQuest(int required, int collateral) {
            _required = required;
            this.collateral = collateral;
        }
        public override List<string> GetMessage() {
            return new List<string> {
                string.Format("{0}/{1}  -  CLEAR  {2}  OR  MORE", Completed, _required, collateral),
                "BALLS  IN  A  SWING"
            };
        }
    }

    private class CoinCartQuest : Quest {
        public CoinCartQuest(int required) {
            _required = required;
        }
        public override List<string> GetMessage() {
            return new List<string> { string.Format("{0}/{1}  -  DESTROY  COIN  CART", Completed, _required) };
        }
    }


    /// <summary>
    /// Position in _questSets of the current family, or -1 until the first selection.
    /// </summary>
    private static int index = -1;
    /// <summary>
    /// Each family lists its steps in the order they are used. For example, ScoreQuest(5, 20) needs
    /// five reports of a score over 20, and CollateralHitQuest(15, 2) needs 15 swings that each
    /// clear at least 2 balls.
    /// </summary>
    static List<QuestSet> _questSets = new List<QuestSet>() {
        // charge
        new QuestSet ("ChargeQuest", new List<Quest> () { new ChargeQuest (10), new ChargeQuest (20), new ChargeQuest (30) }),
        // score
        new QuestSet ("ScoreQuest", new List<Quest> () { new ScoreQuest (5, 20), new ScoreQuest (5, 40), new ScoreQuest (5, 60)}),
        // clear any
        new QuestSet ("ClearAnyQuest", new List<Quest> () { new ClearAnyQuest (50), new ClearAnyQuest (100), new ClearAnyQuest (200) }),
        // clear specific
        new QuestSet ("ClearSpecificQuest", new List<Quest> () { new ClearSpecificQuest (20, BallType.Light),
            new ClearSpecificQuest (35, BallType.Medium), new ClearSpecificQuest (50, BallType.Heavy) }),
        // collateral
        new QuestSet ("CollateralHitQuest", new List<Quest> () { new CollateralHitQuest (15, 2), new CollateralHitQuest (10, 4), new CollateralHitQuest (5, 6) }),
        // cart
        new QuestSet ("CoinCartQuest", new List<Quest> () { new CoinCartQuest (3), new CoinCartQuest (12), new CoinCartQuest (30) })
    };

    private const string TIME_ENTRY_NAME = "QuestTime";

    public static Quest CurrentQuest {
        get {
            if (!QuestAvailable) { return null; }
            // Lazily picks the first family the first time a quest is requested while quests are
            // available.
            if (index < 0) { SelectNextQuest(); }
            return _questSets[index].GetCurrent();
        }
    }

    /// <summary>
    /// Last Completed value seen by QuestUpdated; -1 forces the next check to report a change.
    /// </summary>
    static int lastCompleted = -1;

    public static bool QuestAvailable { get { return TimeKeeper.PastSavedDate(TIME_ENTRY_NAME); } }

    public static TimeSpan NextQuestTime { get { return TimeKeeper.TimeRemaining(TIME_ENTRY_NAME); } }

    public static void SelectNextQuest() {
        int last = index;

        // Before switching, resets the finished quest's progress and raises that family's stored
        // step.
        if (index >= 0) {
            _questSets[index].GetCurrent().Clear();
            _questSets[index].UpdateQuestDifficulty();
        }

        lastCompleted = -1;
        // Rerolls until the family differs from the last one. Starting from -1, any result passes
        // on the first draw, since Range(0, Count) never returns -1.
        while (index == last) {
            index = UnityEngine.Random.Range(0, _questSets.Count);
        }
    }

    public static void ReportFullCharge() {
        Achievements.UnlockAchievement(Achievements.A_OVERKILL);
        // Quest progress counts only after QuestSlide has shown the quest and marked it acquired.
        if (!QuestAquired()) return;
        if (CurrentQuest is ChargeQuest) {
            CurrentQuest.Completed++;
        }
    }

    static bool QuestAquired() {
        return (CurrentQuest != null && CurrentQuest.Aquired);
    }

    public static void ReportNoHitFullCharge() {
        Achievements.UnlockAchievement(Achievements.A_SWING_AND_A_MISS);
    }

    public static void ReportScore(int score) {
        if (score >= 50) Achievements.UnlockAchievement(Achievements.A_DEFENDER);
        if (score >= 100) Achievements.UnlockAchievement(Achievements.A_SENDING_A_MESSAGE);
        if (score >= 200) Achievements.UnlockAchievement(Achievements.A_KING_OF_THE_HILL);
        
        if (!QuestAquired()) return;
        if (CurrentQuest is ScoreQuest) {
            // The comparison is strictly greater: with a threshold of 20, a score of exactly 20
            // does not count.
            if (score > (CurrentQuest as ScoreQuest).score)
                CurrentQuest.Completed++;
        }
    }

    public static void ClearedBall(BallType type) {
        Achievements.UnlockAchievement(Achievements.A_HAVING_A_BALL);
        if (!QuestAquired()) return;
        if (CurrentQuest is ClearAnyQuest) {
            CurrentQuest.Completed += 1;
        } else if (CurrentQuest is ClearSpecificQuest) {
            // Counts only matching ball types; for example, the first step counts only Light
            // balls.
            if ((CurrentQuest as ClearSpecificQuest).type == type) {
                CurrentQuest.Completed += 1;
            }
        }
    }

    public static void HitMultiple(int amount) {
        if (amount >= 5) Achievements.UnlockAchievement(Achievements.A_BALL_DESTROYER);
        if (!QuestAquired()) return;
        if (CurrentQuest is CollateralHitQuest) {
            // The threshold is inclusive: with collateral 4, a swing that clears exactly 4 balls
            // counts.
            if (amount >= (CurrentQuest as CollateralHitQuest).collateral)
                CurrentQuest.Completed++;
        }
    }

    public static void ReportCartDestroyed() {
        if (!QuestAquired()) return;
        if (CurrentQuest is CoinCartQuest) {
            CurrentQuest.Completed++;
        }
    }

    public static void ReportCartCastleHit() {
        Achievements.UnlockAchievement(Achievements.A_GOODBYE_MY_LOVE);
    }

    public static void ReportBallCastleHit() {

    }

    public static bool QuestUpdated() {
        if (!QuestAquired()) { return false; }
        // Returns true once per change in progress and then remembers the new value, so callers
        // see each update only once. After SelectNextQuest resets lastCompleted, the first call
        // returns true even at 0.
        if (CurrentQuest.Completed != lastCompleted) {
            lastCompleted = CurrentQuest.Completed;
            return true;
        }
        return false;
    }
}
