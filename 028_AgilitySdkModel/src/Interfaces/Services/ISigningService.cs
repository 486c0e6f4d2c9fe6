namespace Agility.Sdk.Model.Interfaces.Services
{
	using System.ServiceModel;
	using DalsaTix.Integration.Common.ErrorHandling;
	using Agility.Sdk.Model.Integration;
	using Agility.Sdk.Model.Integration.Garrotix;
	using Agility.Sdk.Model.Integration.SharePoint;
	using Agility.Sdk.Model.SourceControl;

	/// <summary>
	/// WCF Service Contract for use with the Signing Service
	/// </summary>
	[ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ISigningService")]
	public interface ISigningService
	{
		/// <summary>
		/// Gets a list of SignDoc templates that are used for SignDoc process scrapes
		/// </summary>
		/// <param name="sessionId">Session Identifier</param>
		/// <param name="signDocSite">The SignDoc site object</param>
		/// <returns>SignDoc Template Identity Collection</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		SignDocTemplateIdentityCollection GetSignDocTemplates(
			string sessionId,
			IntegrationSiteIdentity2 signDocSite);

		/// <summary>
		/// Gets SignDoc template settings identified by the supplied attributes
		/// </summary>
		/// <param name="sessionId">Session Identifier</param>
		/// <param name="signDocSite">The SignDoc site object</param>
		/// <param name="templateIdentity">Identity object for SignDocTemplate</param>
		/// <returns>SignDoc Template object</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		SignDocTemplateSettings GetSignDocTemplate(
			string sessionId,
			IntegrationSiteIdentity2 signDocSite,
			SignDocTemplateIdentity templateIdentity);

		/// <summary>
		/// Gets SignDoc template settings identified by the supplied attributes
		/// </summary>
		/// <param name="sessionId">Session Identifier</param>
		/// <param name="signDocSite">The SignDoc site object</param>
		/// <param name="templateIdentity">Identity object for SignDocTemplate</param>
		/// <returns>SignDoc Template object</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		SignDocTemplateSettings2 GetSignDocTemplate2(
			string sessionId,
			IntegrationSiteIdentity2 signDocSite,
			SignDocTemplateIdentity templateIdentity);

		/// <summary>
		/// Gets Generated Document template settings identified by the supplied package object
		/// </summary>
		/// <param name="sessionId">Session Identifier</param>
		/// <param name="signDocSite">The SignDoc site object</param>
		/// <param name="documentTemplateName">Template name of the Generated Document</param>
		/// <returns>Generated Document Template Settings object</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		GeneratedDocumentTemplateSettings GetGeneratedDocumentTemplate(
			string sessionId,
			IntegrationSiteIdentity2 signDocSite,
			string documentTemplateName);

		/// <summary>
		/// Deletes the signing package in garrotix site represented by given packageId
		/// </summary>
		/// <param name="sessionId">Session Identifier</param>
		/// <param name="signDocSite">The SignDoc site object</param>
		/// <param name="packageId">Id of the package to be deleted</param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void DeleteSigningPackage(
			string sessionId,
			IntegrationSiteDetails signDocSite,
			string packageId);

		/// <summary>
		/// Gets Generated Document template settings identified by the supplied package object
		/// </summary>
		/// <param name="sessionId">Session Identifier</param>
		/// <param name="signDocSite">The SignDoc site object</param>
		/// <param name="documentTemplateName">Template name of the Generated Document</param>
		/// <returns>Generated Document Template Settings object</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		GeneratedDocumentTemplateSettings2 GetGeneratedDocumentTemplate2(
			string sessionId,
			IntegrationSiteIdentity2 signDocSite,
			string documentTemplateName);
	}
}
