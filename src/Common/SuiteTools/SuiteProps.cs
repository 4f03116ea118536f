/*
 * Static settings and message helpers shared across the whole process.
 */
using System;

namespace Common.SuiteTools
{
    public static class SuiteProps
    {
        public static class Configuration
        {
            /// <summary>
            /// Static and settable, so a single assignment changes the value for every caller in
            /// the process; 50 is only the starting value.
            /// </summary>
            public static int NoahVendorId { get; set; } = 50;
        }

        public static void ErrorMessageBox(string message)
        {
            // Only writes the message to standard error.
            Console.Error.WriteLine(message);
        }

        public static string ResourceEnumString(object value, bool shortName)
        {
            // Returns the plain member name through ToString; a null value throws
            // NullReferenceException.
            return value.ToString();
        }
    }
}
