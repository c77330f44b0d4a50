/*
 * Holds one player's attack, defence and money statistics, six slots of each, and turns them into
 * a flat semicolon-separated string and back. LoadFromString reads fields in exactly the order
 * SaveToString writes them: six Losses and Wins pairs for Attack, then for Defence, then for
 * Money, 36 fields in all. Money values are written and parsed with the invariant culture, so the
 * decimal point is always a dot.
 */
namespace Marias.App
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Statistics of the individual player
    /// </summary>
    public class PlayerStats
    {
        public StatsItem[] Attack { get; set; }
        public StatsItem[] Defence { get; set; }
        public MoneyStatsItem[] Money { get; set; }

        /// <summary>
        /// Private, so instances come only from LoadFromString; every slot is filled here, so no
        /// array entry is ever null.
        /// </summary>
        PlayerStats()
        {
            this.Attack = new StatsItem[6];
            this.Defence = new StatsItem[6];
            this.Money = new MoneyStatsItem[6];

            for (int i = 0; i < 6; i++)
            {
                this.Attack[i] = new StatsItem();
                this.Defence[i] = new StatsItem();
                this.Money[i] = new MoneyStatsItem();
            }
        }

        public static PlayerStats LoadFromString(string s)
        {
            PlayerStats stats = new PlayerStats();

            // A null or empty string yields stats with every count and amount at zero.
            if (!string.IsNullOrEmpty(s))
            {
                // Fewer than 36 fields makes the index run past the array and throw; fields beyond
                // the 36th are ignored, and non-numeric text makes Parse throw.
                string[] items = s.Split(';');

                int idx = 0;
                for (int i = 0; i < 6; i++)
                {
                    stats.Attack[i].Losses = int.Parse(items[idx++]);
                    stats.Attack[i].Wins = int.Parse(items[idx++]);
                }

                for (int i = 0; i < 6; i++)
                {
                    stats.Defence[i].Losses = int.Parse(items[idx++]);
                    stats.Defence[i].Wins = int.Parse(items[idx++]);
                }

                for (int i = 0; i < 6; i++)
                {
                    stats.Money[i].Losses = decimal.Parse(items[idx++],System.Globalization.CultureInfo.InvariantCulture);
                    stats.Money[i].Wins = decimal.Parse(items[idx++], System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            return stats;
        }

        public string SaveToString()
        {
            List<string> items = new List<string>();

            for (int i = 0; i < 6; i++)
            {
                items.Add(this.Attack[i].Losses.ToString());
                items.Add(this.Attack[i].Wins.ToString());
            }

            for (int i = 0; i < 6; i++)
            {
                items.Add(this.Defence[i].Losses.ToString());
                items.Add(this.Defence[i].Wins.ToString());
            }

            for (int i = 0; i < 6; i++)
            {
                items.Add(this.Money[i].Losses.ToString(CultureInfo.InvariantCulture));
                items.Add(this.Money[i].Wins.ToString(CultureInfo.InvariantCulture));
            }

            // Fresh stats save as 36 zeros joined by semicolons, "0;0;...;0".
            return string.Join(";", items.ToArray());
        }
    }

    public class StatsItem
    {
        public int Wins { get; set; }
        public int Losses { get; set; }
        /// <summary>
        /// Number of games counted in this slot, e.g. 3 wins and 2 losses give 5.
        /// </summary>
        public int Total { get { return this.Wins + this.Losses; } }
    }

    public class MoneyStatsItem
    {
        public decimal Wins { get; set; }
        public decimal Losses { get; set; }
        /// <summary>
        /// Net money rather than a sum, e.g. Wins 12.5 and Losses 20 give -7.5.
        /// </summary>
        public decimal Total { get { return this.Wins - this.Losses; } }
    }
}
