/*
 * The example bootstrapper application's engine wrapper: it stands for the Burn engine and writes
 * each line with its level to the console. The host program sets the level it gives.
 */
using System;
using System.ComponentModel.Composition;
using InstallerAPI.Common;
using InstallerAPI.Enumeration;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace InstallerAPI.Example.Bootstrapper
{
    /// <summary>
    ///     Engine wrapper writing to the console
    /// </summary>
    [Export(typeof(IEngineWrapper))]
    public sealed class ConsoleEngine : IEngineWrapper
    {
        /// <summary>
        ///     The level every instance gives, as the program sets it
        /// </summary>
        public static SeverityLevel Level { get; set; } = SeverityLevel.Info;

        /// <summary>
        ///     The engine's log level
        /// </summary>
        public SeverityLevel EngineLogLevel => Level;

        /// <summary>
        ///     Writes the message with its level to the console
        /// </summary>
        public void Log(LogLevel level, string message)
        {
            Console.WriteLine($"[{level}] {message}");
        }
    }
}
