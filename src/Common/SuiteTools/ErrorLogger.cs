/*
 * Writes error messages to standard error in two layouts.
 */
using System;

namespace Common.SuiteTools
{
    public static class ErrorLogger
    {
        public static void Log(string source, string message, string details)
        {
            // The details go on their own line after the source and message.
            Console.Error.WriteLine($"{source}: {message}{Environment.NewLine}{details}");
        }

        public static void LogWithTime(string source, string message)
        {
            // Starts the line with the local time in the round-trip "O" format.
            Console.Error.WriteLine($"{DateTime.Now:O} {source}: {message}");
        }
    }
}
