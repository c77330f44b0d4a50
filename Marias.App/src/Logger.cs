/*
 * Static logging holder that keeps a fixed log file name and one shared lock object.
 */
namespace Marias.App {
    class Logger {
        const string name = "marias.log";

        static object syncroot = new object();

        public static void Log(string text) {
        }
    }
}
