/*
 * Holds only the integer constants 0 to 3, named for card states.
 */
namespace Marias.Game {
    public class CardState {
        public const int stUnknown = 0;
        public const int stInHand = 1;
        public const int stInTalon = 2;
        public const int stInTrick = 3;
        public CardState() {
        }
    }
}
