/*
 * Named integer player codes: gpHuman equals 1 and gpComp2 equals 3.
 */
namespace Marias.Game
{
    public class GamePlayer
    {
        public const int gpHuman = 1;
        public const int gpComp2 = 3;
    }
}
