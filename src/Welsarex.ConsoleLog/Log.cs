/*
 * Writes a message to the console only when its level is below a fixed cutoff.
 */
using System;

namespace Welsarex.ConsoleLog
{
    public static class Log
    {
        public static int TraceLevel;

        public static void WriteLine(string message, int level)
        {
            // Level 4999 prints, while 5000 or more is silently dropped.
            if(level < 5000)
            System.Console.WriteLine(message);
        }
    }
}
