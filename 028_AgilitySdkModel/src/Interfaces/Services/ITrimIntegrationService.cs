using Agility.Sdk.Model.Document;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.Trim;
using DalsaTix.Integration.Common.ErrorHandling;

using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

namespace Agility.Sdk.Model.Interfaces.Services
{
	/// <summary>
	/// A service contract for the TRIM integration service.
	/// </summary>
	[SuppressMessage(
		"Microsoft.Design",
		"CA1040:AvoidEmptyInterfaces",
		Justification = "Required")]
	[ServiceContract(
		Namespace = "http://www.galtarix.com/agility/services/sdk",
		Name = "ITrimIntegrationService")]
	public interface ITrimIntegrationService
	{
		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string CreateFolder(
			string sessionId,
			IntegrationSiteIdentity integrationSiteIdentity,
			string relativePath,
			string mainFolderTitle,
			string folderTitle,
			string recordType,
			DocumentFieldCollection documentFields);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string CreateFolder2(
			string sessionId,
			AddTrimFolderInput folderInput);
		
		/// <remarks/>
		[SuppressMessage(
			"Microsoft.Design",
			"CA1054:UriParametersShouldNotBeStrings",
			MessageId = "1#",
			Justification = "Ported as in 5.5")]
		[OperationContract]
		bool ValidateDataSetId(string sessionId, string url, string dataSetId, bool raiseException);
		
		/// <remarks/>
		[SuppressMessage(
			"Microsoft.Design",
			"CA1054:UriParametersShouldNotBeStrings",
			MessageId = "1#",
			Justification = "Ported as in 5.5")]
		[OperationContract]
		IntegrationDataCollection GetMetadata(
			string sessionId,
			string url,
			string dataSetId);

		/// <remarks/>
		[SuppressMessage(
			"Microsoft.Design",
			"CA1054:UriParametersShouldNotBeStrings",
			MessageId = "1#",
			Justification = "Ported as in 5.5")]
		[OperationContract]
		FilePlanCollection GetDocuments(
			string sessionId,
			string url,
			string classificationName,
			string folderPath,
			DateTime searchCriteriaDocumentAddedDateFrom,
			DateTime searchCriteriaDocumentAddedDateTo,
			DocumentFieldCollection searchCriteriaDocumentMetadata,
			string searchCriteriaTitle,
			string searchCriteriaDocumentType,
			string searchCriteriaAuthor,
			string searchCriteriaContent,
			string dataSetId);
		
		/// <remarks/>
		[SuppressMessage(
			"Microsoft.Design",
			"CA1054:UriParametersShouldNotBeStrings",
			MessageId = "1#",
			Justification = "Ported as in 5.5")]
		[OperationContract]
		FilePlanCollection GetDocuments2(
			string sessionId,
			string url,
			string classificationName,
			string folderPath,
			bool useDateRange,
			DateTime searchCriteriaDocumentAddedDateFrom,
			DateTime searchCriteriaDocumentAddedDateTo,
			DocumentFieldCollection searchCriteriaDocumentMetadata,
			string searchCriteriaTitle,
			string searchCriteriaDocumentType,
			string searchCriteriaAuthor,
			string searchCriteriaContent,
			string dataSetId);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string AddDocument(
			string sessionId,
			IntegrationSiteIdentity integrationSiteIdentity,
			string relativePath,
			string folderTitle,
			string filePath,
			string documentTitle,
			bool declareAsRecord,
			string recordType,
			DocumentFieldCollection documentFields);

		/// <remarks/>
		[OperationContract]
		string AddDocument2(
			string sessionId,
			AddTrimDocumentInput documentInput);


		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string CheckIn(
			string sessionId,
			IntegrationSiteIdentity integrationSiteIdentity,
			string relativePath,
			string folderTitle,
			string filePath,
			string documentTitle,
			bool declareAsRecord,
			DocumentFieldCollection documentFields,
			string recNumber);

		/// <remarks/>
		[OperationContract]
		string CheckIn2(
			string sessionId,
			AddTrimDocumentInput documentInput);

		/// <remarks/>
		[SuppressMessage(
			"Microsoft.Design",
			"CA1054:UriParametersShouldNotBeStrings",
			MessageId = "1#",
			Justification = "Ported as in 5.5")]
		[OperationContract]
		TrimDocument GetDocument(string sessionId, string url, int uniqueIdentifier, string dataSetId);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		IntegrationEventCategoryCollection GetRecordTypes(string sessionId, IntegrationSiteIdentity siteIdentity);

		/// <remarks/>
		[SuppressMessage(
			"Microsoft.Design",
			"CA1026:DefaultParametersShouldNotBeUsed",
			Justification = "This is safe as it will never be called from WCF")]
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void CheckoutDocument(
			string sessionId,
			IntegrationSiteIdentity integrationSiteIdentity,
			string relativePath,
			string folderTitle,
			string documentTitle,
			string checkoutLocation,
			bool isCheckout,
			string recordNumber,
			string integrationSiteName = null);

		/// <remarks/>
		[SuppressMessage(
			"Microsoft.Design",
			"CA1054:UriParametersShouldNotBeStrings",
			MessageId = "1#",
			Justification = "Ported as in 5.5")]
		[OperationContract]
		FolderPlanCollection GetFolders(
			string sessionId,
			string url,
			string filePlan,
			string dataSetId);
	}
}
