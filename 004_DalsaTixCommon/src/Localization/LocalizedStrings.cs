namespace DalsaTix.Common.Localization
{
	#region

	using Agility.Common;
	using Galtarix.TaldeRo.Interfaces.Core.Services;
	using System.Security;
	#endregion

	/// <summary>
	/// Retrieve localized strings.
	/// </summary>
	[SecurityCritical]
	public class LocalizedStrings : ILocalizedStrings
    {
        #region Methods

        /// <summary>
        /// Retrieves the value of a string that has the specified name.
        /// </summary>
        /// <param name="name">The name of the resource to retrieve.</param>
        /// <returns>The value of the resource that has the specified name, or null if a resource with <paramref name="name"/> cannot be found.</returns>
        [SecurityCritical]
        public string GetString(string name)
        {
            // Lookup is delegated unchanged to Strings, so a name that has no resource behaves the
            // way Strings.GetString defines.
            return Strings.GetString(name);
        }

        /// <summary>
        /// Retrieves the value of a string that has the specified name, then formats it with the specified custom parameters.
        /// </summary>
        /// <param name="name">The name of the resource to retrieve.</param>
        /// <param name="customParameters">Additional values to insert into the formatted string.</param>
        /// <returns>The value of the resource that has the specified name, or null if a resource with <paramref name="name" /> cannot be found.</returns>
        [SecurityCritical]
        public string GetString(string name, params object[] customParameters)
        {
            // The parameters are passed on as one params array. If customParameters is null, how
            // that is handled depends on Strings.GetString and is not checked here.
            return Strings.GetString(name, customParameters);
        }
        #endregion
    }
}
