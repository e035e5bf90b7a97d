/*
 * Formats a duration in seconds as minutes:seconds, or as minutes:seconds:milliseconds.
 */
using UnityEngine;

namespace SolveTec {
    public static class TypeExtensions {
        public static string FloatToFormattedTime(this float floatTime) {
            // For example, 125.5 gives 02:05; minutes above 99 print in full, such as 100:00.
            float minutes = Mathf.Floor(floatTime / 60);
            float seconds = Mathf.Floor(floatTime % 60);

            return string.Format("{0:00}:{1:00}", minutes, seconds);
        }

        public static string FloatToFormattedTimeMS(this float floatTime) {
            float minutes = Mathf.Floor(floatTime / 60);
            float seconds = Mathf.Floor(floatTime % 60);
            // For example, 65.25 becomes 65250, and taking it mod 1000 leaves 250, giving
            // 01:05:250.
            float miliseconds = floatTime * 1000;
            miliseconds = Mathf.Floor(miliseconds % 1000);

            return string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, miliseconds);
        }
    }
}
