using SQLite;

namespace SolveTec
{
    /// <summary>
    /// Stored record of one level, one row per levelKey.
    /// </summary>
    public class LevelProgress
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string levelKey { get; set; }
        public int bestScore { get; set; }
        public float bestTime { get; set; }
        public int stars { get; set; }
        public float size { get; set; }
        public bool isCompleted { get; set; }
        public bool isStarUnlocked { get; set; }
    }
}
