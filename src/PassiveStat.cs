using SQLite;

namespace SolveTec
{
    /// <summary>
    /// One bought upgrade of a stat type ("Life", "Attack", "Speed" or "Size") and the price paid.
    /// </summary>
    public class PassiveStat
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string type { get; set; }
        public int price { get; set; }
    }
}
