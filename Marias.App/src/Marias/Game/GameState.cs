namespace Marias.Game
{
    /// <summary>
    /// Steps of a deal. The order matters: TGame.SuitQuestion tests FState &lt;
    /// gsBeforeGoodQuestion, so the states it is first entered from stand before it, and
    /// gsSuitQuestion, in which the timer enters it again, after it.
    /// </summary>
    public enum GameState
    {
        gsUnknown,
        gsSelectTrump,
        gsTrumpSelected,
        gsTalonForGood,
        gsTalonForBad,
        gsAfterTalonForGood,
        gsAfterTalonForBad,
        gsCompTalon,
        gsBeforeGoodQuestion,
        gsBeforeGoodQuestion2,
        gsSuitQuestion,
        gsBadSuit,
        gsTakeTalon,
        gsCompBadSuit,
        gsCompBadTalon,
        gsGoodQuestion,
        gsBadQuestion,
        gsBeforePlay,
        gsSkipped,
        gsPlay,
        gsTrick,
        gsCaught,
        gsCascade,
        gsBill,
        gsNext,
        gsSleep
    }
}
