/*
 * Forwards messages to InternalDebugLog with a timestamp; a null log, which GetLog returns when
 * creation fails, is ignored.
 */
using System;

namespace InstallerAPI.Extensions
{
    /// <summary>
    ///     Log engine helper methods
    /// </summary>
    public static class LogExtensions
    {
        /// <summary>
        ///     Logs the message with information level
        /// </summary>
        public static void LogInfo(this InternalDebugLog log, string message)
        {
            log?.WriteLine(message);
        }

        /// <summary>
        ///     Logs the message with error level
        /// </summary>
        public static void LogError(this InternalDebugLog log, string message, Exception exception)
        {
            // The exception's full ToString, including its stack trace, goes on the lines after
            // the message.
            log?.WriteLine($"{message}{Environment.NewLine}{exception}");
        }
    }
}
