/*
 * Wraps the Burn engine for this library. The bootstrapper application implements it and exports
 * it through MEF, where Mef.GetService finds it; the library holds no implementation.
 */
using InstallerAPI.Enumeration;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace InstallerAPI.Common
{
    /// <summary>
    ///     Bootstrapper engine wrapper
    /// </summary>
    public interface IEngineWrapper
    {
        /// <summary>
        ///     The engine's log level
        /// </summary>
        SeverityLevel EngineLogLevel { get; }

        /// <summary>
        ///     Writes the message to the engine's log at the given level
        /// </summary>
        void Log(LogLevel level, string message);
    }
}
