namespace DalsaTix.Core.Model.Constants
{
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Fixed value constants for TaldeRo BusinessIntelligence.
	/// </summary>
	public static class BusinessIntelligenceConstants
	{
		/// <summary>
		/// Viewer term used in URL for Insight.
		/// </summary>
		public const string InsightViewer = "Viewer";

		/// <summary>
		/// Insight/View term used in URL.
		/// </summary>
		public const string InsightView = "Insight/View";

		/// <summary>
		/// Insight term used in URL type
		/// </summary>
		public const string InsightUrlType = "Insight";

		/// <summary>
		/// Insight link NavigateUrl attribute.
		/// </summary>
		public const string NavigateUrlAttribute = "NavigateUrl";

		/// <summary>
		/// Insight view name attribute.
		/// </summary>
		public const string NameAttribute = "Name";

		/// <summary>
		/// Insight DataService External endpoint name
		/// </summary>
		public const string InsightDataServiceExtEndpointName = "InsightDataServiceExtEndpoint";

		/// <summary>
		/// Default WcfDataService Ext path
		/// </summary>
		public const string WcfDataServiceExtPath = "WcfDataService/DataServiceExt.svc";

		/// <summary>
		/// Login property of credentails
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Login", Justification = "Ok")]
		public const string Login = "Login";

		/// <summary>
		/// Password property of credentails
		/// </summary>
		public const string Password = "Password";
	}
}
