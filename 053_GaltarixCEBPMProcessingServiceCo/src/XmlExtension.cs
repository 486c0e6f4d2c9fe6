using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

using Galtarix.CEBPM.ProcessingService.Interfaces;

namespace Galtarix.CEBPM.ProcessingService.Core
{
	/// <summary>
	/// Extension methods to program against the "XElement" (XML) based interface.
	///
	/// Use of the extension methods below allows code to be written with minimal type checking, defaults and exception handling.
	/// </summary>
	public static class XmlExtension
	{
		/// <summary>
		/// Returns an integer value from the attribute with the given name from the current element.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="attributeName">The name of the attribute from which to give the value.</param>
		/// <param name="defaultValue">The default value if not found (or unable to convert).</param>
		/// <returns></returns>
		public static int Read(this XElement element, string attributeName, int defaultValue)
		{
			return element.GetParsableAttribute(attributeName, defaultValue);
		}

		/// <summary>
		/// Returns a boolean value from the attribute with the given name from the current element.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="attributeName">The name of the attribute from which to give the value.</param>
		/// <param name="defaultValue">The default value if not found.</param>
		/// <returns></returns>
		public static bool Read(this XElement element, string attributeName, bool defaultValue)
		{
			// The converter parses "true"/"false" in any case; "1" or "yes" is not accepted.
			return element.GetParsableAttribute(attributeName, defaultValue);
		}

		/// <summary>
		/// Returns a string from the sub-element with the given name from the current element.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="descendantName">The name of the attribute from which to give the value.</param>
		/// <returns></returns>
		public static string Read(this XContainer element, string descendantName)
		{
			// Searches all descendants, not just direct children, and SingleOrDefault throws if
			// the name occurs more than once; absence returns null.
			var p = element.Descendants(descendantName).SingleOrDefault();
			return p?.Value;
		}

		/// <summary>
		/// Returns an enumerated type value from the sub-element with the given name from the current element.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="attributeName">The name of the attribute from which to give the value.</param>
		/// <param name="defaultValue">The default value if not found (or unable to convert).</param>
		/// <returns></returns>
		public static T Read<T>(this XElement element, string attributeName, T defaultValue)
			where T : struct
		{
			// Enum.TryParse is case-sensitive and also accepts numeric strings, so a number
			// outside the defined members is returned as a value; other unparsable text gives the
			// default.
			return element.GetAttribute(attributeName, defaultValue, x => Enum.TryParse(x, out T e) ? e : defaultValue);
		}

		private static T GetAttribute<T>(this XElement element, string descendantName, T defaultValue, Func<string, T> extractValueFunc)
		{
			// Only a missing element is logged; an element that is present but fails to convert
			// falls back silently.
			var p = element.Descendants(descendantName).SingleOrDefault();
			if (p == null)
			{
				var log = Galtarix.CEBPM.CPUServer.Common.Diagnostics.OldLogger.GetCurrentAssemblyLogger();
				log.LogInfo("VRS profile setting '{0}' was not found in VRS profile: '{1}'", descendantName, element.ToString());
				return defaultValue;
			}
			return (extractValueFunc(p.Value));
		}

		private static T GetParsableAttribute<T>(this XElement element, string attributeName, T defaultValue)
		{
			return element.GetAttribute(attributeName, defaultValue, x =>
			{
				try
				{
					// Unsupported conversions and malformed text such as "abc" for an int give the
					// default value.
					var p = TypeDescriptor.GetConverter(typeof(T));
					return (T)p.ConvertFromString(x);
				}
				catch (NotSupportedException)
				{
					return defaultValue;
				}
				catch (Exception e) when (e is FormatException || e.InnerException is FormatException)
				{
					return defaultValue;
				}
			});
		}

	}
}
