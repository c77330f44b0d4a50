namespace Marias.Game
{
    /// <summary>
    /// The waits that TGame.Delay schedules before the timer's next step.
    /// </summary>
    public enum GameDelay
    {
        gdNothing,
        gdTrump,
        gdTalon,
        gdBubble,
        gdLastBubble,
        gdCard,
        gdTrick,
        gdCaught
    }
}
