using Marias.Game;

namespace Marias.Tests
{
    /// <summary>
    /// Three computer seats joined as TGame joins them: the deal from the hatter, the card play of
    /// TGame.SelectCard and the trick's end of TGame.PlayCardAnimated.
    /// </summary>
    class Table
    {
        public readonly TPlayers Players = new TPlayers();
        public readonly TGameMode Mode = new TGameMode();
        public readonly TGameFlek Flek = new TGameFlek();
        public readonly TTricks Tricks = new TTricks();
        public int Trump;
        public int Buyer;
        public int Compass;

        public Table()
        {
            for (int i = 1; i <= 3; i++)
            {
                Players[i] = new TPlayer(i);
                Players[i].Init();
            }
            Mode.Init();
            Flek.Init();
            Tricks.Init();
        }

        /// <summary>
        /// TGame.Distribute: 12 cards to the hatter, then 10 to each of the next two seats.
        /// </summary>
        public void Distribute(TPack pack, int hatter)
        {
            int count = 12, seat = hatter;
            for (int i = 1; i <= 3; i++)
            {
                for (int j = 1; j <= count; j++)
                    Players[seat].AddCard(pack.DropCard());
                seat = Global.Next(seat);
                count = 10;
            }
            Buyer = hatter;
            Compass = hatter;
        }

        public int SelectCard()
        {
            return Players[Compass].SelectCard(Mode, Trump, Buyer, Flek, Tricks);
        }

        public TLegalMoves LegalMoves()
        {
            TLegalMoves moves = new TLegalMoves(Compass);
            moves.Find(Players[Compass].Cards, Mode, Global.SuitI(Trump), Buyer, Tricks);
            return moves;
        }

        /// <summary>
        /// TGame.SelectCard, then PlayCardAnimated's move to the next seat or to the trick's holder.
        /// </summary>
        public void Play(int card)
        {
            if (Mode.IsGood && Players[Compass].GotCall(Global.SuitI(card)) && Global.ValueI(card) == 6)
                for (int i = 1; i <= 3; i++)
                    Players[i].Remember(card + 1, Compass, 1);
            Players[Compass].Hand.DropCard(card);
            for (int i = 1; i <= 3; i++)
                Players[i].Remember(card, Compass, 3);
            Tricks.AddCard(card, Compass);

            if (Tricks.Compass != 1)
                Compass = Global.Next(Compass);
            else
            {
                TBrain brain = new TBrain(0);
                brain.Init(Mode, Global.SuitI(Trump));
                Tricks.GetCurrentTrick().Holder = brain.GetTrickHolder(Tricks.GetCurrentTrick());
                Compass = Tricks.GetCurrentTrick().Holder;
            }
        }
    }
}
