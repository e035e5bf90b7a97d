/*
 * Roles a creature can take: Player, Hostile, Neutral or Freindly.
 */
namespace SolveTec
{
    public enum CreatureBehaviour
    {
        Player,
        Hostile,
        Neutral,
        Freindly
    }
}
