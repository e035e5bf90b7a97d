/*
 * Kinds of item that can be collected: shells and pearls.
 */
namespace SolveTec
{
    public enum CollectableType
    {
        Shell,
        Pearl
    }
}
