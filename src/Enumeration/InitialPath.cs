/*
 * The path the installer session started in.
 */
namespace InstallerAPI.Enumeration
{
    /// <summary>
    ///     Path the session started in
    /// </summary>
    public enum InitialPath
    {
        Install,
        Edit
    }
}
