/*
 * What detection found of the product: present, or anything else.
 */
namespace InstallerAPI.Enumeration
{
    /// <summary>
    ///     Detection state of the product
    /// </summary>
    public enum InstallationState
    {
        DetectedAbsent,
        DetectedPresent
    }
}
