namespace DalsaTix.Core.Model.Interfaces.Services
{
	using System.Diagnostics.CodeAnalysis;
	using System.ServiceModel;
	using DalsaTix.Core.Model.Forms;
	using DalsaTix.Integration.Common.ErrorHandling;

	/// <summary>
	/// An interface to the Service Layer in the Process Server components.
	/// Interacts with the Business Intelligence Engine for report generation.
	/// </summary>
	[ServiceContract]
	public interface IBusinessIntelligenceService
	{
		/// <summary>
		/// Gets a collection of all views from the report source.
		/// </summary>
		/// <param name="sessionId">The id of the session associated with the request.</param>
		/// <returns>The insight collection.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		InsightIdentityCollection GetViews(string sessionId);

		/// <summary>
		/// Gets a collection of all charts from the report source.
		/// </summary>
		/// <param name="sessionId">The id of the session associated with the request.</param>
		/// <returns>The insight collection.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		InsightIdentityCollection GetCharts(string sessionId);
		
		/// <summary>
		/// Gets the insightserver url.
		/// </summary>
		/// <param name="sessionId">The id of the session associated with the request.</param>
		/// <returns>url to the server e.g. http://localhost/BP_Report</returns>
		[OperationContract]
		[SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "needed")]
		string GetInsightServerUrl(string sessionId);
	}
}
