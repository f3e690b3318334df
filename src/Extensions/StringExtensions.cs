/*
 * String helpers.
 */
namespace InstallerAPI.Extensions
{
    /// <summary>
    ///     Class extension for work with strings
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        ///     True when the text holds anything but white space
        /// </summary>
        public static bool IsNotNullOrWhiteSpace(this string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
