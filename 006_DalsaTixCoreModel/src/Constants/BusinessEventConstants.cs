namespace DalsaTix.Core.Model.Constants
{
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Fixed value constants for TaldeRo Business Events.
	/// </summary>
	public static class BusinessEventConstants
	{
		/// <summary>
		/// The name of the runtime table column that we are interested in when we query the runtime events. 
		/// </summary>
		public const string RuntimeEventDataColumnName = "DATA_VALUE_";

		/// <summary>
		/// The index number that the business logic will have to hard code to have business events display. 
		/// </summary>
		public const short RuntimeEventDataColumnZero = 1;

		/// <summary>
		/// Contains default GUID to exclude the need to dynamically retrieve the GUID from the database.
		/// </summary>
		public const string VoidGuid = "00000000000000000000000000000000";
	}
}
