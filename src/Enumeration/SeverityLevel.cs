/*
 * The engine's log level as the library reads it; Trace is the most detailed and makes failures
 * report their stack and write the debug log.
 */
namespace InstallerAPI.Enumeration
{
    /// <summary>
    ///     Log level of the engine
    /// </summary>
    public enum SeverityLevel
    {
        Trace,
        Debug,
        Info,
        Error
    }
}
