/*
 * Shows short Czech captions in three speech-bubble slots on an IDesktop. The constructor fills a
 * table of captions, each with an index, a text and a size class from 1 to 3. Draw finds a caption
 * by index, makes that slot's image and label visible, sets the text and picks a font size. The
 * other Draw methods only choose the index, often at random within a range through Global.GetRand,
 * whose upper bound is inclusive, so every range they use must lie wholly on defined indices. Hide
 * and HideAll set a slot's image and label back to hidden.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Linq;


namespace Marias.Game
{
    /// <summary>
    /// Class for displaying bubbles with random texts.
    /// </summary>
    public class TBubbles
    {

        /// <summary>
        /// Supplies the three image and label pairs; Draw and Hide reach them only through this
        /// reference.
        /// </summary>
        private IDesktop desktop;
        /// <summary>
        /// Caption table keyed by BubbleCaption.Index. Indices must stay unique, and every index a
        /// caller can ask for must exist, because Draw looks them up with Single.
        /// </summary>
        private List<BubbleCaption> bubCaptions = new List<BubbleCaption>();

        public TBubbles(IDesktop desktop)
        {
            this.desktop = desktop;
            // Indices are grouped in blocks of ten by purpose and are not contiguous (4, 9 and 16
            // to 20 are unused, for example), so a new caption must not take an index already
            // listed.
            bubCaptions.Add(new BubbleCaption(1, "Barva?", 2));
            bubCaptions.Add(new BubbleCaption(2, "Barva?", 2));
            bubCaptions.Add(new BubbleCaption(3, "Jaká je barva?", 2));

            bubCaptions.Add(new BubbleCaption(5, "Dobrá", 2));
            bubCaptions.Add(new BubbleCaption(6, "Dobrá", 2));
            bubCaptions.Add(new BubbleCaption(7, "U mě dobrá", 2));
            bubCaptions.Add(new BubbleCaption(8, "Špatná", 2));

            bubCaptions.Add(new BubbleCaption(10, "Trochu si to srovnám", 1));
            bubCaptions.Add(new BubbleCaption(11, "Trochu si to přeberu", 1));
            bubCaptions.Add(new BubbleCaption(12, "Okamžik...", 2));
            bubCaptions.Add(new BubbleCaption(13, "Hned to bude...", 2));
            bubCaptions.Add(new BubbleCaption(14, "Musím si to promyslet", 1));
            bubCaptions.Add(new BubbleCaption(15, "Copak tu máme...", 2));

            bubCaptions.Add(new BubbleCaption(21, "Hra", 3));
            bubCaptions.Add(new BubbleCaption(22, "Sedma", 3));
            bubCaptions.Add(new BubbleCaption(23, "Kilo", 3));
            bubCaptions.Add(new BubbleCaption(24, "Sto a sedm", 3));
            bubCaptions.Add(new BubbleCaption(25, "Betl", 3));
            bubCaptions.Add(new BubbleCaption(26, "Durch", 3));
            bubCaptions.Add(new BubbleCaption(27, "Zaplatím", 2));
            bubCaptions.Add(new BubbleCaption(28, "Špatná", 2));
            bubCaptions.Add(new BubbleCaption(30, "Dobrá", 1));
            bubCaptions.Add(new BubbleCaption(31, "Flek!", 3));
            bubCaptions.Add(new BubbleCaption(32, "Re!", 3));
            bubCaptions.Add(new BubbleCaption(33, "Tutti!", 3));
            bubCaptions.Add(new BubbleCaption(34, "Boty!", 3));
            bubCaptions.Add(new BubbleCaption(35, "Kalhoty!", 3));
            bubCaptions.Add(new BubbleCaption(36, "Výš!", 3));
            bubCaptions.Add(new BubbleCaption(37, "Tohle si zahrajem", 1));

            bubCaptions.Add(new BubbleCaption(40, "Na hru!", 2));
            bubCaptions.Add(new BubbleCaption(41, "Na sedmu!", 2));
            bubCaptions.Add(new BubbleCaption(42, "Na sto!", 2));

            bubCaptions.Add(new BubbleCaption(45, "Na hru výš!", 2));
            bubCaptions.Add(new BubbleCaption(46, "Na sedmu výš!", 2));
            bubCaptions.Add(new BubbleCaption(47, "Na sto výš!", 2));

            bubCaptions.Add(new BubbleCaption(50, "Tam a zpět!", 2));
            bubCaptions.Add(new BubbleCaption(51, "Od severu k jihu!", 1));
            bubCaptions.Add(new BubbleCaption(52, "Od Šumavy k Tatrám!", 1));
            bubCaptions.Add(new BubbleCaption(53, "Tam a zpátky!", 2));
            bubCaptions.Add(new BubbleCaption(54, "Sem a tam!", 2));
            bubCaptions.Add(new BubbleCaption(55, "Přes obě!", 2));

            bubCaptions.Add(new BubbleCaption(60, "Já to točit nebudu", 1));
            bubCaptions.Add(new BubbleCaption(61, "Mlčím", 1));
            bubCaptions.Add(new BubbleCaption(62, "Jsem zticha", 1));
            bubCaptions.Add(new BubbleCaption(63, "Nemám co bych dodal", 1));
            bubCaptions.Add(new BubbleCaption(64, "Budu mlčet", 1));
            bubCaptions.Add(new BubbleCaption(65, "Budu zticha", 1));
            bubCaptions.Add(new BubbleCaption(66, "U mě dobré", 1));
            bubCaptions.Add(new BubbleCaption(67, "Dobré", 1));

            bubCaptions.Add(new BubbleCaption(70, "Sedma proti!", 2));
            bubCaptions.Add(new BubbleCaption(71, "Sto proti!", 2));
            bubCaptions.Add(new BubbleCaption(72, "Sto a sedm proti!", 1));
            bubCaptions.Add(new BubbleCaption(73, "Flek a sedma proti!", 1));
            bubCaptions.Add(new BubbleCaption(74, "Flek a 100 proti!", 1));

            bubCaptions.Add(new BubbleCaption(80, "A je to!", 2));
            bubCaptions.Add(new BubbleCaption(81, "U Bucků zhasli!", 2));
            bubCaptions.Add(new BubbleCaption(82, "Zbytek je ložený!", 2));
            bubCaptions.Add(new BubbleCaption(83, "Zbytek jde za mnou!", 1));
            bubCaptions.Add(new BubbleCaption(84, "Nebudem si špinit karty!", 1));

            bubCaptions.Add(new BubbleCaption(90, "Už mě nechytáte!", 2));
            bubCaptions.Add(new BubbleCaption(91, "Zbytek je ložený!", 2));
            bubCaptions.Add(new BubbleCaption(92, "Už tu žádný chyták není!", 1));
            bubCaptions.Add(new BubbleCaption(93, "Nebudem si špinit karty!", 1));
        }


        /// <summary>
        /// Draw text into bubble.
        /// </summary>

        public void Draw(int ABubble, int ACaption)
        {
            // Single throws when no caption, or more than one caption, has this index.
            BubbleCaption caption = bubCaptions.Single(b => b.Index == ACaption);
            Label drawBubble = null;

            // ABubble selects the slot and must be 1, 2 or 3, since only these cases assign
            // drawBubble.
            switch (ABubble)
            {
                case 1:
                    desktop.BubbleImage1.Visibility = System.Windows.Visibility.Visible;
                    drawBubble = desktop.BubbleLabel1;
                    break;
            
                case 2:
                    desktop.BubbleImage2.Visibility = System.Windows.Visibility.Visible;
                    drawBubble = desktop.BubbleLabel2;
                    break;
            
                case 3:
                    desktop.BubbleImage3.Visibility = System.Windows.Visibility.Visible;
                    drawBubble = desktop.BubbleLabel3;
                    break;
            }

            drawBubble.Visibility = System.Windows.Visibility.Visible;
            drawBubble.Content = caption.Text;
            // In the small window size every caption uses 15, whatever its size class.
            if (Boxes.CurrentSettings.WindowSize == WindowSize.Small)
            {
                drawBubble.FontSize = 15;
            }
            else
            {
                // Size class 1, 2 or 3 maps to 15, 19 or 23; any other class leaves the label's
                // previous font size in place.
                switch (caption.Size)
                {
                    case 1:
                        drawBubble.FontSize = 15;
                        break;

                    case 2:
                        drawBubble.FontSize = 19;
                        break;

                    case 3:
                        drawBubble.FontSize = 23;
                        break;
                }
            }
        }


        /// <summary>
        /// Hide bubble.
        /// </summary>

        public void Hide(int ABubble)
        {
            switch (ABubble)
            {
                case 1:
                    desktop.BubbleImage1.Visibility = System.Windows.Visibility.Hidden;
                    desktop.BubbleLabel1.Visibility = System.Windows.Visibility.Hidden;
                    break;

                case 2:
                    desktop.BubbleImage2.Visibility = System.Windows.Visibility.Hidden;
                    desktop.BubbleLabel2.Visibility = System.Windows.Visibility.Hidden;
                    break;

                case 3:
                    desktop.BubbleImage3.Visibility = System.Windows.Visibility.Hidden;
                    desktop.BubbleLabel3.Visibility = System.Windows.Visibility.Hidden;
                    break;
            }
        }


        /// <summary>
        /// Hide all bubbles.
        /// </summary>

        public void HideAll()
        {
            // Hides slots 1 to 3 in turn, the same slots Draw can show.
            for (int i = 1; i <= 3; i++) Hide(i);
        }


        /// <summary>
        /// Draw suit question.
        /// </summary>
        ///
        public void DrawSuitQuestion(int ABubble)
        {
            // GetRand(1,3) includes both ends, so captions 1, 2 and 3 are all possible.
            Draw(ABubble, Global.GetRand(1,3));
        }


        /// <summary>
        /// Draw good suit.
        /// </summary>
        ///
        public void DrawGood(int ABubble)
        {
            // Picks among captions 5 to 7; caption 8 is kept for DrawBad.
            Draw(ABubble, Global.GetRand(5,7));
        }


        /// <summary>
        /// Draw bad suit.
        /// </summary>

        public void DrawBad(int ABubble)
        {
            Draw(ABubble, 8);
        }

        public void DrawThinking(int ABubble)
        {
            // Random pick from 10 to 15, all six of which are defined.
            Draw(ABubble, Global.GetRand(10,15));
        }


        /// <summary>
        /// Draw game mode
        /// </summary>

        public void DrawGameMode(int ABubble, int AMode, bool APayOffer)
        {
            // A pay offer always shows caption 27 whatever the mode. Otherwise the mode is offset
            // by 20, so mode 1 shows caption 21 and mode 6 shows 26.
            if (APayOffer)
                Draw(ABubble, 27);
            else
                Draw(ABubble, AMode + 20);
        }



        /// <summary>
        /// Draw flek
        /// </summary>

        public void DrawFlek(int ABubble, TGameMode AMode, TGameFlek AFlek, bool AFG, bool AF7, bool AA7, bool AA100)
        {
            // The conditions below cover every combination of the four flags, so i is always
            // replaced before Draw.
            int i = 0;

            // AA7 and AA100 are checked first and override AFG and AF7: both together give 72, AA7
            // alone gives 70 (73 with AFG), and AA100 alone gives 71 (74 with AF7). With none of
            // the four set, a random silent caption from 60 to 67 is shown.
            if (AA7 && AA100)
                i = 72;
            else if (AA7 && !AA100)
                if (!AFG) i = 70; else i = 73;
            else if (!AA7 && AA100)
                if (!AF7) i = 71; else i = 74;
            else if (!AFG && !AF7)
                i = Global.GetRand(60,67);
            else if (AFG && !AF7)
            {
                // With AFG only and AFlek.Game 1, the mode flags are tested in the order G100,
                // A100, G7, PayOffer, giving 31, 42, 40 or 37, with 31 as the fallback. The else
                // on the next line pairs with the Game == 1 test. For other Game values, a Seven
                // above 0 or a set A7 gives 47 when G100 or A100 is set and 45 otherwise; all
                // remaining cases use GetFlekIndex.
                if (AFlek.Game == 1) if (AMode.G100) i = 31; else if (AMode.A100) i = 42; else if (AMode.G7) i = 40; else if (AMode.PayOffer) i = 37; else i = 31;
                else if (AFlek.Seven > 0 || AMode.A7) if (AMode.G100 || AMode.A100) i = 47; else i = 45; else i = GetFlekIndex(AFlek);
            }
            else if (!AFG && AF7)
            {
                // With AF7 only: Seven 1 gives 41. Otherwise any Game above 0, A100 or A7 gives
                // 46, and the rest fall back to GetFlekIndex.
                if (AFlek.Seven == 1) i = 41;
                else if ((AFlek.Game > 0 || AMode.A100) || AMode.A7) i = 46;
                else i = GetFlekIndex(AFlek);
            }
            else if (AFG && AF7)
            {
                // With AFG and AF7 both set: Game 1 without A7 or A100 draws a random caption from
                // 50 to 55; all other cases use GetFlekIndex.
                if (AFlek.Game == 1 && !AMode.A7 && !AMode.A100) i = Global.GetRand(50,55); else i = GetFlekIndex(AFlek);
            }

            Draw(ABubble, i);
        }


        /// <summary>
        /// Draw "silent" bubble.
        /// </summary>

        public void DrawSilent(int ABubble)
        {
            // Same 60 to 67 range as the no-flag case of DrawFlek.
            Draw(ABubble, Global.GetRand(60,67));
        }


        /// <summary>
        /// Draw flek with bad points
        /// </summary>

        public void DrawBadFlek(int ABubble, TGameFlek AFlek, bool AFG, bool AADurch)
        {
            // AADurch takes precedence and shows 28. Without AFG the player stays silent;
            // otherwise the caption follows the flek level.
            if (AADurch)
                Draw(ABubble, 28);
            else if (!AFG)
                DrawSilent(ABubble);
            else
                Draw(ABubble, GetFlekIndex(AFlek));
        }


        /// <summary>
        /// Calculate flek index
        /// </summary>

        public int GetFlekIndex(TGameFlek AFlek)
        {
            // Takes the larger of the game and seven flek levels, offsets it by 30 and caps it at
            // 36. Game 2 with Seven 0 gives 32, both at 0 gives 30, and any level of 6 or more
            // gives 36.
            return Math.Min(30 + Math.Max(AFlek.Game, AFlek.Seven), 36);
        }


        /// <summary>
        /// Draw "I got you" bubble.
        /// </summary>

        public void DrawCaught(int ABubble)
        {
            Draw(ABubble, 80);
        }


        /// <summary>
        /// Draw cascade game bubble.
        /// </summary>

        public void DrawCascade(int ABubble, TGameMode AMode)
        {
            // Betl picks from 90 to 93 and every other mode from 81 to 84; caption 80 is left to
            // DrawCaught.
            if (AMode.Betl)
                Draw(ABubble, Global.GetRand(90, 93));
            else
                Draw(ABubble, Global.GetRand(81, 84));
        }

    }
}
