/*
 * Sends exceptions to the ICrashLogger registered with MvvmCross, or to standard error with
 * severity and properties when no container or logger is there; Track writes only to standard
 * error. Format builds the shared property suffix for both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenveTro.MVVM.Services;
using MvvmCross;

namespace FenveTro.MVVM.Helpers
{
    /// <summary>
    /// Reports exceptions to the registered ICrashLogger (standard error when none is registered)
    /// and writes tracked messages to standard error.
    /// </summary>
    public static class Logger
    {
        public static void Report(Exception exception, IDictionary<string, string> properties = null, LoggerSeverity severity = LoggerSeverity.Error)
        {
            // The crash logger gets only the exception; severity and properties are dropped on
            // that path.
            if (Mvx.IoCProvider != null && Mvx.IoCProvider.TryResolve(out ICrashLogger crashLogger))
                crashLogger.LogException(exception);
            else
                Console.Error.WriteLine($"[{severity}] {exception}{Format(properties)}");
        }

        public static void Track(string message, IDictionary<string, string> properties = null)
        {
            Console.Error.WriteLine($"[Track] {message}{Format(properties)}");
        }

        private static string Format(IDictionary<string, string> properties)
        {
            // Null gives no suffix; entries a=1 and b=2 give " a=1, b=2".
            return properties == null ? string.Empty : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
        }
    }
}
