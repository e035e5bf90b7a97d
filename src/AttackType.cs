namespace SolveTec
{
    /// <summary>
    /// One scale for attacks and armor: an attack hurts when its type reaches the armor type.
    /// </summary>
    public enum AttackType
    {
        Light,
        Medium,
        Heavy
    }
}
