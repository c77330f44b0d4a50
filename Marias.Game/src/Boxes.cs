/*
 * Builds the layout for one of two window sizes and creates the shared box objects that the rest
 * of the game reaches through static fields. Init fills a WindowSettings with card sizes, window
 * size and box positions. It takes one branch for WindowSize.Small and the other for every other
 * value, and it creates CallBox inside that branch. It then publishes the settings in
 * CurrentSettings before it constructs the hand, trick, drop, trump and talon boxes, so none of
 * these exist until Init has run. Every array here is an ArrayOf indexed from 1, and HandBox slot
 * 1 holds the human box.
 */
using System.Windows;

namespace Marias.Game {
    /// <summary>
    /// A plain holder of layout values. The constructor sets only WindowSize, so the numbers stay
    /// 0, FocusHighlight stays false and the box settings stay null until Boxes.Init assigns them.
    /// </summary>
    public class WindowSettings {

        public WindowSettings(WindowSize windowSize) {
            WindowSize = windowSize;
        }

        public WindowSize WindowSize { get; set; }

        /// <summary>
        /// In the large layout, Init derives the Y of HandBoxes[1] and of CallBox[1] from
        /// CARD_HEIGHT.
        /// </summary>
        public int CARD_HEIGHT { get; set; }
        public int CARD_WIDTH { get; set; }
        public int CARD_RADIUS { get; set; }
        public bool FocusHighlight { get; set; }

        public double DialogsScale { get; set; }

        public int WindowWidth { get; set; }
        public int WindowHeight { get; set; }

        /// <summary>
        /// These are public fields, not properties, and each is indexed from 1; Init fills three
        /// hand slots and three trick slots.
        /// </summary>
        public ArrayOf<THandBoxSetting> HandBoxes;
        public ArrayOf<TTrickBoxSetting> TrickBoxes;
        public TTrickBoxesCommonSetting TrickBoxesCommon;
        public TDropBoxSetting DropBox;
        public TTrumpBoxSetting TrumpBox;
        public TTalonBoxSetting TalonBox;
    }

    public class Boxes {
        /// <summary>
        /// Slot 1 is the same object as HumanBox; slots 2 and 3 are TCompHandBox instances built
        /// with 1 and 2.
        /// </summary>
        public static ArrayOf<THandBox> HandBox;   //[3]
        public static THumanHandBox HumanBox;
        public static ArrayOf<TTrickBox> TrickBox;
        public static TDropBox DropBox;
        public static TTrumpBox TrumpBox;
        public static TTalonBox TalonBox;
        public static ArrayOf<TCallBox> CallBox;

        /// <summary>
        /// Null until Init runs; Init sets it after the layout step.
        /// </summary>
        public static WindowSettings CurrentSettings { get; set; }

        static Boxes() {
        }

        /// <summary>
        /// Can be called again; each call replaces the settings object and every static box rather
        /// than updating them.
        /// </summary>
        public static void Init(WindowSize windowSize) {
            WindowSettings settings = new WindowSettings(windowSize);

            // Any WindowSize other than Small falls to the else branch, which holds the large
            // layout.
            if (windowSize == WindowSize.Small) {
                settings.CARD_HEIGHT = 136;
                settings.CARD_WIDTH = 84;
                settings.CARD_RADIUS = 6;
                settings.WindowWidth = 880;
                settings.WindowHeight = 700;
                settings.DialogsScale = 1.0;
                settings.FocusHighlight = true;

                settings.HandBoxes = new ArrayOf<THandBoxSetting>(3);
                // The arguments are x, y, z, width and dir; in both layouts slots 1 and 2 get Dir
                // (1,0) and slot 3 on the right gets (-1,0).
                settings.HandBoxes[1] = new THandBoxSetting(30, 450, 5, 820, new Point(1, 0));
                settings.HandBoxes[2] = new THandBoxSetting(30, 55, 5, 350, new System.Windows.Point(1, 0));
                settings.HandBoxes[3] = new THandBoxSetting(800, 55, 5, 350, new System.Windows.Point(-1, 0));

                settings.TrickBoxes = new ArrayOf<TTrickBoxSetting>(3);
                // Trick box 1 lies below the 700-high window at y 900, and boxes 2 and 3 lie above
                // it at y -200; the large layout keeps the same pattern.
                settings.TrickBoxes[1] = new TTrickBoxSetting(400, 900, 30, new System.Windows.Point(35, -160));
                settings.TrickBoxes[2] = new TTrickBoxSetting(-200, -200, 30, new System.Windows.Point(35, 64));
                settings.TrickBoxes[3] = new TTrickBoxSetting(900, -200, 30, new System.Windows.Point(35, 64));

                settings.TrickBoxesCommon = new TTrickBoxesCommonSetting();
                settings.TrickBoxesCommon.CardDiv = new System.Windows.Point(10, 10);
                // These four CallOff offsets, one for each sign pattern (-,-), (+,-), (+,+) and
                // (-,+), are the same in both layouts; only CardDiv and CallDiv grow in the large
                // one.
                settings.TrickBoxesCommon.CallOff[1] = new System.Windows.Point(-25, -20);
                settings.TrickBoxesCommon.CallOff[2] = new System.Windows.Point(25, -20);
                settings.TrickBoxesCommon.CallOff[3] = new System.Windows.Point(25, 20);
                settings.TrickBoxesCommon.CallOff[4] = new System.Windows.Point(-25, 20);
                settings.TrickBoxesCommon.CallDiv = new System.Windows.Point(5, 5);

                settings.DropBox = new TDropBoxSetting();
                settings.DropBox.X = 350;
                settings.DropBox.Y = 170;
                settings.DropBox.Z = 20;
                // Of the three CardOff entries, slot 2 is (0,0) and slot 3 is 100 to the right;
                // the large layout uses 180, with slot 1 at (90, 80).
                settings.DropBox.CardOff[1] = new System.Windows.Point(50, 40);
                settings.DropBox.CardOff[2] = new System.Windows.Point(0, 0);
                settings.DropBox.CardOff[3] = new System.Windows.Point(100, 0);
                settings.DropBox.CardDiv = new System.Windows.Point(10, 10);

                settings.TrumpBox = new TTrumpBoxSetting();
                // Slots 1 and 2 differ by 40 in x here (260 and 300), but they coincide in the
                // large layout.
                settings.TrumpBox.Coords[1] = new System.Windows.Point(260, 170);
                settings.TrumpBox.Coords[2] = new System.Windows.Point(260 + 40, 170);
                settings.TrumpBox.Coords[3] = new System.Windows.Point(580, 170);
                settings.TrumpBox.Z = 20;

                settings.TalonBox = new TTalonBoxSetting();
                settings.TalonBox.Coords[1] = new System.Windows.Point(420, 160);
                settings.TalonBox.Coords[2] = new System.Windows.Point(420, 160);
                // Slot 3 is 100 left of slots 1 and 2, giving x 320; the large layout uses 220
                // instead.
                settings.TalonBox.Coords[3] = new System.Windows.Point(420 - 100, 160);
                settings.TalonBox.Z = 30;
                settings.TalonBox.CardOff[1] = new System.Windows.Point(0, 0);
                settings.TalonBox.CardOff[2] = new System.Windows.Point(30, 20);

                // CallBox is a static field of Boxes, not part of WindowSettings, so it is built
                // here directly. The last argument is 1 for the box at the left edge and -1 for
                // the two boxes on the right.
                CallBox = new ArrayOf<TCallBox>(3);
                CallBox[1] = new TCallBox(790, 370, -1);
                CallBox[2] = new TCallBox(25, 145, 1);
                CallBox[3] = new TCallBox(790, 145, -1);
            }

            else {
                // The large-layout positions are computed from these two values; with WIDTH 1180,
                // WIDTH / 2 is 590.
                int HEIGHT = 910;
                int WIDTH = 1180;
                settings.CARD_HEIGHT = 203;
                settings.CARD_WIDTH = 117;
                settings.CARD_RADIUS = 8;
                settings.DialogsScale = 1.2;
                settings.FocusHighlight = false;
                settings.WindowWidth = WIDTH;
                settings.WindowHeight = HEIGHT;

                // HandBoxes settings
                settings.HandBoxes = new ArrayOf<THandBoxSetting>(3);
                // Y = 910 - 110 - 203 = 597 and width = 1180 - 30 - 50 = 1100, so the bottom hand
                // spans almost the whole window.
                settings.HandBoxes[1] = new THandBoxSetting(30,                         HEIGHT - 110 - settings.CARD_HEIGHT,        5,  WIDTH - 30 - 50,   new Point(1, 0));
                settings.HandBoxes[2] = new THandBoxSetting(30,                         55,         5,  500,    new System.Windows.Point(1, 0));
                // x = 1180 - 110 = 1070.
                settings.HandBoxes[3] = new THandBoxSetting(WIDTH - 110,                55,         5,  500,    new System.Windows.Point(-1, 0));

                settings.TrickBoxes = new ArrayOf<TTrickBoxSetting>(3);
                // The box sits at (590, 1110): centred horizontally and 200 below the bottom edge
                // of the window.
                settings.TrickBoxes[1] = new TTrickBoxSetting(WIDTH / 2,                HEIGHT + 200,  30, new System.Windows.Point(35, -160));
                settings.TrickBoxes[2] = new TTrickBoxSetting(-200, -200,       30, new System.Windows.Point(35, 64));
                // x = 1280, which is 100 past the right edge.
                settings.TrickBoxes[3] = new TTrickBoxSetting(WIDTH + 100, -200,       30, new System.Windows.Point(35, 64));

                settings.TrickBoxesCommon = new TTrickBoxesCommonSetting();
                settings.TrickBoxesCommon.CardDiv = new System.Windows.Point(15, 15);
                settings.TrickBoxesCommon.CallOff[1] = new System.Windows.Point(-25, -20);
                settings.TrickBoxesCommon.CallOff[2] = new System.Windows.Point(25, -20);
                settings.TrickBoxesCommon.CallOff[3] = new System.Windows.Point(25, 20);
                settings.TrickBoxesCommon.CallOff[4] = new System.Windows.Point(-25, 20);
                settings.TrickBoxesCommon.CallDiv = new System.Windows.Point(8, 8);

                settings.DropBox = new TDropBoxSetting();
                // 590 - 180 = 410.
                settings.DropBox.X = WIDTH / 2 - 180;
                settings.DropBox.Y = 220;
                settings.DropBox.Z = 20;
                settings.DropBox.CardOff[1] = new System.Windows.Point(90, 80);
                settings.DropBox.CardOff[2] = new System.Windows.Point(0, 0);
                settings.DropBox.CardOff[3] = new System.Windows.Point(180, 0);
                settings.DropBox.CardDiv = new System.Windows.Point(18, 18);

                settings.TrumpBox = new TTrumpBoxSetting();
                // Slots 1 and 2 both land at (380, 210), and slot 3 sits on the centre line at
                // (590, 210).
                settings.TrumpBox.Coords[1] = new System.Windows.Point(WIDTH / 2 - 210, 210);
                settings.TrumpBox.Coords[2] = new System.Windows.Point(WIDTH / 2 - 210, 210);
                settings.TrumpBox.Coords[3] = new System.Windows.Point(WIDTH / 2, 210);
                settings.TrumpBox.Z = 20;

                settings.TalonBox = new TTalonBoxSetting();
                settings.TalonBox.Coords[1] = new System.Windows.Point(WIDTH / 2, 190);
                settings.TalonBox.Coords[2] = new System.Windows.Point(WIDTH / 2, 190);
                settings.TalonBox.Coords[3] = new System.Windows.Point(WIDTH / 2 - 220, 190);
                settings.TalonBox.Z = 30;
                settings.TalonBox.CardOff[1] = new System.Windows.Point(0, 0);
                settings.TalonBox.CardOff[2] = new System.Windows.Point(40, 20);

                CallBox = new ArrayOf<TCallBox>(3);
                // x = 1180 - 103 = 1077 and y = 910 - 203 - 225 = 482.
                CallBox[1] = new TCallBox(WIDTH - 103, HEIGHT - settings.CARD_HEIGHT - 225, -1);
                CallBox[2] = new TCallBox(30, 170, 1);
                CallBox[3] = new TCallBox(WIDTH - 103, 170, -1);
            }

            // This is assigned before the boxes below are constructed, so any of them that reads
            // CurrentSettings in its constructor sees this layout.
            CurrentSettings = settings;

            // HumanBox is also stored as HandBox[1], so both references share one object; the
            // default elements created by the ArrayOf constructor are replaced here.
            HumanBox = new THumanHandBox();
            HandBox = new ArrayOf<THandBox>(3);
            HandBox[1] = HumanBox;
            HandBox[2] = new TCompHandBox(1);
            HandBox[3] = new TCompHandBox(2);
            TrickBox = new ArrayOf<TTrickBox>(3);
            TrickBox[1] = new TTrickBox(1);
            TrickBox[2] = new TTrickBox(2);
            TrickBox[3] = new TTrickBox(3);
            DropBox = new TDropBox();
            TrumpBox = new TTrumpBox();
            TalonBox = new TTalonBox();

        }
    }
}
