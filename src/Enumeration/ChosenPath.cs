/*
 * The install path to act on, as CalculateChosenPath returns it and as the user chooses it.
 * Undefined, the default, means no path applies.
 */
namespace InstallerAPI.Enumeration
{
    /// <summary>
    ///     Install path to take
    /// </summary>
    public enum ChosenPath
    {
        Undefined,
        Install,
        Edit,
        Upgrade,
        Repair,
        Uninstall
    }
}
