/*
 * Turns a string into an enum value by comparing it, ignoring case, with the name of each defined
 * value. For example, "install" matches a value named Install. Numeric strings and flag
 * combinations never match. No match, null input or a non-enum T gives default(T); for an enum
 * that is the value 0, even when 0 is not a defined name.
 */
using System;
using System.Linq;

namespace InstallerAPI.Extensions
{
    /// <summary>
    /// Class extension for work with enums.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Converts a string object to the specified type
        /// in accordance with the possible values of this enumeration.
        /// </summary>
        /// <typeparam name="T">The enum type to be cast</typeparam>
        /// <param name="enumValueName">The source for conversion</param>
        /// <returns>
        /// The converting result.
        /// When <typeparamref name="T"/> is not enum type or <paramref name="enumValueName"/> is null
        /// - <c>default</c> for <typeparamref name="T"/> is returned,
        /// for enumerations - default value.
        /// </returns>
        public static T ToEnumValue<T>(this string enumValueName)
        {
            var type = typeof(T);
            return type.IsEnum
                       ? Enum.GetValues(type).Cast<T>().FirstOrDefault(
                           v => StringComparer.OrdinalIgnoreCase.Equals(v.ToString(), enumValueName))
                       : default(T);
        }
    }
}
