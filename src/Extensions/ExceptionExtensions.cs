/*
 * Reports exceptions through the engine's error log and, when asked, into this library's
 * InternalDebugLog; reads the engine's log level for deciding how much to report. A null engine
 * leaves only the debug log part.
 */
using System;
using System.Diagnostics;
using InstallerAPI.Common;
using InstallerAPI.Enumeration;

namespace InstallerAPI.Extensions
{
    /// <summary>
    ///     Class extension for work with exceptions
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        ///     Reads the engine's log level
        /// </summary>
        /// <param name="logLevel">The engine's level, or the default when it can't be read</param>
        /// <param name="engine">The engine object (may be null)</param>
        /// <returns>true when the level could be read</returns>
        public static bool GetEngineLogLevel(out SeverityLevel logLevel, IEngineWrapper engine)
        {
            logLevel = default(SeverityLevel);
            if (engine == null)
            {
                return false;
            }

            try
            {
                logLevel = engine.EngineLogLevel;
                return true;
            }
            catch (Exception)
            {
                // no op if the engine cannot give its level
                return false;
            }
        }

        /// <summary>
        ///     Reports the exception through the engine's error log
        /// </summary>
        /// <param name="exception">The exception to report</param>
        /// <param name="engine">The engine object (may be null)</param>
        /// <param name="message">Text written before the exception</param>
        /// <param name="needBreak">Breaks into an attached debugger</param>
        /// <param name="logStack">Adds the stack trace</param>
        /// <param name="logError">Also writes into this library's debug log</param>
        public static void HandleException(this Exception exception, IEngineWrapper engine, string message = null,
                                           bool needBreak = false, bool logStack = false, bool logError = false)
        {
            var text = $"{exception.GetType().Name}: {exception.Message}";
            if (message.IsNotNullOrWhiteSpace())
            {
                text = $"{message}{Environment.NewLine}{text}";
            }
            if (logStack)
            {
                text = $"{text}{Environment.NewLine}{exception.StackTrace}";
            }
            engine.LogError(text);

            if (logError)
            {
                InternalDebugLog.GetLog(typeof(ExceptionExtensions).Assembly.GetName().Name)
                                .LogError(message ?? exception.Message, exception);
            }

            if (needBreak && Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }
    }
}
