/*
 * Adds value seconds to the current level's time limit.
 */
namespace SolveTec
{
    public class Timeup : Powerup
    {
        public override void GetPower(Player player)
        {
            LevelManager.Instance.AddTime(value);
        }
    }
}
