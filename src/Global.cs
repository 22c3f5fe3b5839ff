/*
 * Holds the program-wide MessLog, which writes DBClient log files numbered by weekday, without
 * start or end lines.
 */
using NorleRio;

namespace DBSync
{
    class Global
    {
        public Global()
        {
        }

        public static MessLog messLog = new MessLog("log\\DBClient.log", true);
    }
}
