/*
 * Provides the 1-based collection types the game code indexes with, plus fixed-size subclasses for
 * hands, packs, tricks and layout offsets. ArrayOf pre-fills its list with new T() for the
 * requested count, so every slot from 1 to count can be read at once. The subclasses only fix that
 * count. ListOf starts empty and grows through Add. THandBoxSetting is a layout record that
 * Boxes.Init fills.
 */
using System;
using System.Collections.Generic;

namespace Marias.Game {
    public class TCard {
        public int Index;
        public int Holder;
        public int State;
    }

    /// <summary>
    /// The new() constraint is what lets the constructor create default elements. It also requires
    /// every element type, such as THandBoxSetting, to have a parameterless constructor.
    /// </summary>
    public class ArrayOf<T> where T : new() {
        private List<T> elements;

        public ArrayOf(int count) {
            elements = new List<T>();
            for (int i = 0; i < count; i++) {
                // For int the slots start at 0 and for Point at (0,0); for a class, each slot gets
                // its own new instance.
                elements.Add(new T());
            }
        }

        public T this[int index] {
            get {
                // Index 1 maps to the first element. Index 0, or any index above Count, falls
                // outside the list, and the List indexer throws ArgumentOutOfRangeException.
                return elements[index - 1];
            }
            set {
                elements[index - 1] = value;
            }
        }

        public int Count {
            get {
                return elements.Count;
            }
        }
    }

    /// <summary>
    /// Unlike ArrayOf, no element exists until Add is called, so the indexer works only for 1 to
    /// Count.
    /// </summary>
    public class ListOf<T> {
        private List<T> elements;

        public ListOf() {
            elements = new List<T>();
        }

        public T this[int index] {
            get {
                return elements[index - 1];
            }
            set {
                elements[index - 1] = value;
            }
        }

        public void Add(T item) {
            elements.Add(item);
        }

        public void Remove(int index) {
            elements.RemoveAt(index);
        }

        public void Clear() {
            elements.Clear();
        }

        public int Count {
            get {
                return elements.Count;
            }
        }
    }

    /// <summary>
    /// Holds 32 TCard slots, each a separate instance, addressed 1 to 32.
    /// </summary>
    public class TCards : ArrayOf<TCard> {
        public TCards()
            : base(32) {
        }
    }

    public class ArrayOfInt : ArrayOf<int> {
        public ArrayOfInt(int count)
            : base(count) {
        }
    }

    public class TSuitCards : ArrayOfInt {
        public TSuitCards()
            : base(8) {
        }
    }

    public class THandCards : ArrayOfInt {
        public THandCards()
            : base(12) {
        }
    }

    public class TPackCards : ArrayOfInt {
        public TPackCards()
            : base(32) {
        }
    }

    public class TTalonCards : ArrayOfInt {
        public TTalonCards()
            : base(2) {
        }

    }

    /// <summary>
    /// Holds three TCard slots, addressed 1 to 3.
    /// </summary>
    public class TTrickCards : ArrayOf<TCard> {
        public TTrickCards()
            : base(3) {
        }
    }

    /// <summary>
    /// Sized to match Boxes.Init, which fills Coords slots 1 to 3. The call-offset, drop and talon
    /// offset arrays below hold 4, 3 and 2 entries, exactly the slots Init sets.
    /// </summary>
    public class TTrumpBoxCoords : ArrayOf<System.Windows.Point> {
        public TTrumpBoxCoords()
            : base(3) {
        }
    }

    public class TTalonBoxCoords : ArrayOf<System.Windows.Point> {
        public TTalonBoxCoords()
            : base(3) {
        }
    }

    public class TTrickBoxCallOff : ArrayOf<System.Windows.Point> {
        public TTrickBoxCallOff()
            : base(4) {
        }
    }

    public class TDropBoxCardOff : ArrayOf<System.Windows.Point> {
        public TDropBoxCardOff()
            : base(3) {
        }
    }

    public class TTalonBoxCardOff : ArrayOf<System.Windows.Point> {
        public TTalonBoxCardOff()
            : base(2) {
        }
    }

    public class THandBoxSetting {
        public int X;
        public int Y;
        public int Z;
        public int Width;
        public System.Windows.Point Dir;

        /// <summary>
        /// Required by the new() constraint of ArrayOf, which creates placeholder settings before
        /// Init replaces them.
        /// </summary>
        public THandBoxSetting() { }

        public THandBoxSetting(int x, int y, int z, int width, System.Windows.Point dir) {
            X = x;
            Y = y;
            Z = z;
            Width = width;
            Dir = dir;
        }
    }
}
