/*
 * Static helpers for player progress, read from LocalRepository. They sum best times, best scores
 * and stars over all LevelProgress records, and they keep a lazily loaded cache of bought
 * PassiveStat items. Gold is the sum of best scores minus the sum of the prices of owned stats.
 * Adding or removing a stat writes to the repository, updates the cache and raises OnStatUpdate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SolveTec {
    public class PlayerStats {
        static List<PassiveStat> passiveStatList;
        public delegate void StatUpdate();
        public static event StatUpdate OnStatUpdate;

        /// <summary>
        /// Loaded on first access and reused afterwards; the cache changes only through
        /// AddPassiveStat and RemovePassiveStat.
        /// </summary>
        public static List<PassiveStat> PassiveStatList {
            get {
                if (passiveStatList == null) {
                    passiveStatList = LocalRepository.Instance.GetAll<PassiveStat>().ToList();
                }

                return passiveStatList;
            }
        }

        public static float GetTotalTime() {
            return LocalRepository.Instance.GetAll<LevelProgress>().ToList().Select(x => x.bestTime).Sum();
        }

        public static int GetTotalScore() {
            return LocalRepository.Instance.GetAll<LevelProgress>().ToList().Select(x => x.bestScore).Sum();
        }

        public static int GetAvailableGold() {
            // For example, best scores 120 and 80 with stats priced 50 and 30 give 200 - 80 = 120.
            // The result is not clamped, so it goes negative when the prices exceed the scores.
            int totalSpent = PassiveStatList.Select(x => x.price).Sum();
            int totalGain = LocalRepository.Instance.GetAll<LevelProgress>().ToList().Select(x => x.bestScore).Sum();
            int totalGold = totalGain - totalSpent;

            return totalGold;
        }

        public static List<PassiveStat> GetPassiveStats(string type) {
            // Matches the type string exactly, sorts by ascending price and returns a new list on
            // each call.
            return PassiveStatList.Where(p => p.type == type).OrderBy(x => x.price).ToList();
        }

        public static int GetTotalStars() {
            int totalStars = 0;

            foreach (LevelProgress lp in LocalRepository.Instance.GetAll<LevelProgress>().ToList()) {
                totalStars = totalStars + lp.stars;
            }

            return totalStars;
        }

        public static void AddPassiveStat(PassiveStat passiveStat) {
            LocalRepository.Instance.Insert(passiveStat);

            // Uses the field directly, so PassiveStatList must have been read at least once before
            // this call. The list is reloaded in full instead of appended to.
            passiveStatList.Clear();
            passiveStatList = LocalRepository.Instance.GetAll<PassiveStat>().ToList();

            // The null check avoids invoking an event that has no subscribers.
            if (OnStatUpdate != null) {
                OnStatUpdate();
            }
        }

        public static void RemovePassiveStat(PassiveStat passiveStat) {
            LocalRepository.Instance.Delete(passiveStat);

            // Here the cache is not reloaded. The first entry that Equals passiveStat is removed,
            // and nothing is removed if none matches. The same precondition on PassiveStatList
            // applies.
            passiveStatList.Remove(passiveStat);

            if (OnStatUpdate != null) {
                OnStatUpdate();
            }
        }
    }
}
