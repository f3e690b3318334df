/*
 * Level-specific shortcuts that forward to the engine wrapper's Log; a null engine makes every
 * call do nothing, so callers can log before an engine exists.
 */
using InstallerAPI.Common;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace InstallerAPI.Extensions
{
    /// <summary>
    ///     Log engine helper methods
    /// </summary>
    public static class EngineExtensions
    {
        /// <summary>
        ///     Logs the message with verbose level
        /// </summary>
        public static void LogVerbose(this IEngineWrapper engine, string message)
        {
            engine?.Log(LogLevel.Verbose, message);
        }

        /// <summary>
        ///     Logs the message with error level
        /// </summary>
        public static void LogError(this IEngineWrapper engine, string message)
        {
            engine?.Log(LogLevel.Error, message);
        }

        /// <summary>
        ///     Logs the message with debug level
        /// </summary>
        public static void LogDebug(this IEngineWrapper engine, string message)
        {
            engine?.Log(LogLevel.Debug, message);
        }

        /// <summary>
        ///     Logs the message with information level
        /// </summary>
        public static void LogInfo(this IEngineWrapper engine, string message)
        {
            // Information messages go out at the engine's Standard level, because Burn's levels
            // have no separate information level.
            engine?.Log(LogLevel.Standard, message);
        }
    }
}
