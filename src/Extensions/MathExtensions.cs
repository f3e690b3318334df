/*
 * Integer helpers: AsDivider turns 0 into 1 so it can be used as a divisor. Parity uses Math.Abs,
 * which throws OverflowException for int.MinValue.
 */
using System;

namespace InstallerAPI.Extensions
{
	public static class MathExtensions
	{
		public static int AsDivider(this int value)
		{
			return Math.Abs(value) == 0 ? 1 : value;
		}

		public static bool IsEven(this int value)
		{
			return Math.Abs(value) % 2 == 0;
		}

		public static bool IsOdd(this int value)
		{
			return !IsEven(value);
		}

		public static bool IsOdd(this string value)
		{
			return !IsEven(value);
		}

		public static bool IsEven(this string value)
		{
			int result;
			// Text that does not parse as an int is not even, so IsOdd returns true for it.
			return int.TryParse(value, out result) && IsEven(result);
		}
	}
}
