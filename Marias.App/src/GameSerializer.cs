/*
 * Converts a hat value and a pack to comma-separated integers and back: the hat comes first, then
 * the cards at pack indices 1 to 32, and Deserialize hands every field after the first to the
 * TPack constructor.
 */
namespace Marias.App
{
    using System;
    using System.Linq;
    using System.Text;
    using Marias.Game;

    class GameSerializer
    {
        public static string Serialize(int hat, TPack pack)
        {
            var sb = new StringBuilder();

            sb.Append(hat.ToString());

            for (int i = 1; i <= 32; i++)
            {
                sb.Append("," + pack.Cards[i].ToString());
            }

            return sb.ToString();
        }

        public static void Deserialize(string s, out int hat, out TPack pack)
        {
            var splits = s.Split(',').Select(str => int.Parse(str)).ToArray();

            hat = splits[0];
            pack = new TPack(splits.Skip(1).ToArray());
        }
    }
}
