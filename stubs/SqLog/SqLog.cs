// Stand-in for the maker's logging library, which no registry serves: only the members that
// CFunction.cs calls. Log writes one line with the time, the level and the message to standard output.
using System;

namespace ZalvitixLog
{
    /// <summary>
    /// Level of a log line.
    /// </summary>
    public enum LogLevel
    {
        Info
    }

    /// <summary>
    /// Writes log lines to standard output.
    /// </summary>
    public static class SqLog
    {
        public static void Log(string message, LogLevel level)
        {
            Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, level, message);
        }
    }
}
