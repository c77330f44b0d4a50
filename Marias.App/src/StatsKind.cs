namespace Marias.App
{
    /// <summary>
    /// Which of PlayerStats' three tables StatsWindow shows.
    /// </summary>
    public enum StatsKind
    {
        Attack,
        Defence,
        Money
    }
}
