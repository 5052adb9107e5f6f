// Stand-in for the in-house W.Core library, which is not available: its Loger hands on to NLog.
using NLog;

namespace W.Core
{
    public static class Loger
    {
        private static readonly Logger logger = LogManager.GetLogger("W.Core.Loger");

        public static void LogStart(string title, string detail)
        {
            logger.Info(title + "\r\n" + detail);
        }

        public static void Log(string message)
        {
            logger.Info(message);
        }

        public static void LogEnd(string message)
        {
            logger.Info(message);
        }
    }
}
