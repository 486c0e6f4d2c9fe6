#region

using System.Globalization;

#endregion

namespace DalsaTix.Common.Logging
{
	/// <summary>
	/// Retrives localized strings.
	/// </summary>
	public static class LogMessages
	{
		#region Public Methods

		/// <summary>
		/// Retrieves the value of the string resource that has the specified name and from the .NET assembly resources with a culture matching the current thread's UI culture.
		/// </summary>
		/// <param name="name">The name of the resource to retrieve.</param>
		/// <returns>The value of the resource that has the specified name, or null if a resource with <paramref name="name"/> cannot be found.</returns>
		public static string GetString(LogMessage name)
		{
			// The resource key is the enum member's name, so renaming a member without renaming
			// its resource makes the lookup return null.
			string returnVar = LogMessageResources.ResourceManager.GetString(name.ToString());
			return returnVar;
		}

		/// <summary>
		/// Retrieves the value of a string that has the specified name, then formats it with the specified custom parameters.
		/// </summary>
		/// <param name="name">The name of the resource to retrieve.</param>
		/// <param name="customParameters">Additional values to insert into the formatted string.</param>
		/// <returns>The formatted value of the resource that has the specified name.</returns>
		public static string GetString(LogMessage name, params object[] customParameters)
		{
			string message = LogMessageResources.ResourceManager.GetString(name.ToString());
			// Invariant culture keeps numbers and dates in the same form on every server. A
			// missing resource, or a placeholder index with no matching parameter, makes Format
			// throw.
			message = string.Format(CultureInfo.InvariantCulture, message, customParameters);

			return message;
		}
		#endregion
	}
}
