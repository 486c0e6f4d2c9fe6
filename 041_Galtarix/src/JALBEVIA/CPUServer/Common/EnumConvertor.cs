using System;
using System.Diagnostics.CodeAnalysis;

namespace Galtarix.CEBPM.CPUServer.Common
{
	/// <summary>
	/// Provides convertion between different enums
	/// </summary>
	/// <typeparam name="T">Enum type of return value</typeparam>
	public static class EnumConvertor<T>
	{
		/// <summary>
		/// Convert one enum to another
		/// </summary>
		/// <typeparam name="TEnumItem">Enum type of argument</typeparam>
		/// <param name="enumValue">Argument</param>
		/// <returns>Converted value</returns>
		[SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "it's ok for this type")]
		public static T Convert<TEnumItem>(TEnumItem enumValue)
		{
			Type targetType = typeof(T);
			bool isValidEnumItem;
			try
			{
				// IsDefined throws for a null value, for a T that is not an enum, or for a value
				// whose type it does not accept; those failures are rethrown below with the value
				// in the message.
				// Enum.IsDefined refuses a value of another enum type, so the value is
				// compared as a number of the target's underlying type.
				isValidEnumItem = Enum.IsDefined(targetType, System.Convert.ChangeType(enumValue, Enum.GetUnderlyingType(targetType), System.Globalization.CultureInfo.InvariantCulture));
			}
			catch (Exception ex)
			{
				throw new CPUServerException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "Unsupported enum value: {0}", enumValue), ex);
			}
			// Only values declared as members of T pass, so combined flag values with no member of
			// their own are rejected.
			if (!isValidEnumItem)
			{
				throw new CPUServerException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "Unsupported enum value: {0}", enumValue));
			}
			// Conversion goes by numeric value, not by member name.
			return (T)Enum.ToObject(targetType, enumValue);
		}
	}
}
