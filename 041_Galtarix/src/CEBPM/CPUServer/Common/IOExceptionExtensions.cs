/*
 * Tells whether an IOException's HResult, read by reflection, has the value 112 in its low 16
 * bits.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Galtarix.CEBPM.CPUServer.Common
{
	public static class IOExceptionExtensions
	{
		private const int ErrorDiskFullCode = 112;
		private const int ErrorMask = 65535;

		public static bool NotEnoughSpace(this System.IO.IOException exception)
		{
			// Masking keeps only the low 16 bits, so 0x80070070 becomes 0x70, which is 112 and
			// counts as a match.
			int hres = HResult(exception) & ErrorMask;
			return hres == ErrorDiskFullCode;
		}

		private static int HResult(System.IO.IOException exception)
		{
			// NonPublic lets this find HResult even where it is not public; First throws
			// InvalidOperationException if no such property exists.
			PropertyInfo hProp =
				exception.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).
					First(z => z.Name.Equals("HResult"));
			return (int) hProp.GetValue(exception, null);
		}
	}
}
