/*
 * Reads boolean switches from appSettings, returning the default when a key is missing or empty;
 * any other text that bool.Parse cannot read throws.
 */
namespace Marias.App
{
    using System.Configuration;

    class MariasConfig
    {
        static bool GetBool(string key, bool defaultValue)
        {
            var value = ConfigurationManager.AppSettings[key];

            if (string.IsNullOrEmpty(value))
                return defaultValue;

            return bool.Parse(value);
        }

        public static bool AllowReplayLastGame
        {
            get { return GetBool("AllowReplayLastGame", false); }
        }
    }
}
