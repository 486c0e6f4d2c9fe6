namespace DalsaTix.Core.Model.Constants
{
	/// <summary>
	/// Constant identifiers for use with intrinsic categories
	/// </summary>
	public static class CategoryConstants
	{
		/// <summary>
		/// The unique GUID for the "Default" category. Intended for use by artifacts that are unaware of custom "User Defined" categories
		/// </summary>
		public const string DefaultCategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";

		/// <summary>
		/// The unique GUID for the "System Category". Used with items not intended for use by client applications, such as "Smart Process App"
		/// </summary>
		public const string SystemCategoryId = "FBCB88103B4D414FAE8E38058F46CCF4";

		/// <summary>
		/// The unique GUID that is used to identify all user-defined and system categories
		/// </summary>
		public const string AllCategoriesId = "DF6F07856D1D47BBB68F35901162EAD1";

		/// <summary>
		/// Maximum length of a category name
		/// </summary>
		public const int CategoryNameLength = 64;

		/// <summary>
		/// The unique GUID that is used to identify that the Category owner is the local TaldeRo system
		/// </summary>
		public const string CategoriesOwnerId = "04B74A1314E243AFB80070C9F5ECA43C";

		/// <summary>
		/// The value of a null or empty guid
		/// </summary>
		public const string NullGuid = "00000000000000000000000000000000";

		/// <summary>
		/// The maximum length of a category description
		/// </summary>
		public const int CategoryDescriptionLength = 200;
	}
}
