namespace Agility.Sdk.Model.Interfaces.Services
{
	using System.ServiceModel;
	using DalsaTix.Integration.Common.ErrorHandling;
	using Agility.Sdk.Model.Integration;
	using Agility.Sdk.Model.Integration.SharePoint;

	/// <summary>
	/// WCF Service Contract for use with the Sharepoint Integration Web Service Client
	/// </summary>
	[ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ISharepointIntegrationService")]
	public interface ISharepointIntegrationService
	{
		#region Protocol Document Methods

		/// <summary>
		/// Adds an item to a SharePoint document library.
		/// </summary>
		/// <remarks>
		/// This operation allows a client to add an item to a SharePoint document library.
		/// Only document library type is accepted.
		/// any other list type will result in an error.
		/// 
		/// </remarks>
		///
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="integrationSite">Provides access identifier(description) of the Sharepoint
		/// Site on which the list is being maintained. This will be looked up in Integration Mapping
		/// list.</param>
		/// <param name="integrationEventCategory">Constitutes the identifier of the document library
		/// to whice the item will be added.</param>
		/// <param name="integrationDataCollection">A collection of key value pairs  which will 
		/// mapped to the appropriate metadata in Sharepoint.</param>
		/// <param name="sourceDocFilePath">Details about the source document. This could represent the
		/// actual file url if the document represents a file.</param>
		/// <param name="parentCategories">
		/// <para>
		/// This is a collection of event categories representing the parent folders in the document library.
		/// As per restrictions imposed by sharepoint, only two levels of parent folders are allowed. This is 
		/// valid for LOB Systems as well.
		/// </para>
		///
		/// <para>
		/// The hierarchy of folders is preserved for sharepoint events only. This hierarchy is 
		/// created in the SharepointSubmissionHistory table in the database. 
		/// </para>
		/// 
		/// <para>
		/// Examples:-
		/// </para>
		/// <list type="number">
		/// <item>
		/// <description>To add an item to the *Employee* folder within the document library,
		/// both parent categories should be populated with name of the folder and description 
		/// of the task.(*HumanResources* and *Paycheck documents*  respectively)</description>
		/// </item>
		/// <item>
		/// <description>To add an item to the *New Hires* folder which is within the *Employee* folder
		/// parent categories should be populated with name of grand parent folder
		/// and description of the of the task. (*Employee File* and *Paycheck documents * respectively)
		/// </description>
		/// </item>
		/// <item>
		/// <description>If DCO is configured for the event, the item will be added to the DCO queue
		/// instead of sharepoint. This is valid for LOB Systems as well.
		/// </description>
		/// </item>
		/// </list>
		/// </param>
		/// <param name="relativePath">
		/// Parent categories may not be enough if the item to be added is under a subfolder
		/// which is not standard. For example if a document is to be added under 4 levels of parent
		/// folders. This is valid for LOB Systems as well.
		/// The Relative path can be specified in this sceneario. The number of folders to be created in sharepoint
		/// should be constant and can be configured at the event level in AgilityAdmin.
		/// Note:- DCO should be enabled if relative path is used and no parent categories are specified.
		/// </param>
		/// <param name="checkInDocument">
		///		Checks in the document after  it is added
		///		to the Document library
		/// </param>
		/// <param name="declareAsRecord">
		///		Declares the document as a 
		///		record after it is added to the Document library. Check in
		///		is not possible after declaring the document as a record.
		/// </param>
		/// <param name="isUniqueIdentifierMapped">
		///		Maps the unique identifier of the document
		///		in Sharepoint system to the document GUID in Agility
		/// </param>
		/// <param name="online">
		///		if set to <c>true</c> [online].
		/// </param>
		/// <param name="overwrite">
		///		 Overwrites document if document pre exist with same name.
		///	</param>
		/// <returns>
		///		Returns the string representing
		///		the unique document identifier of 
		///		the added document item
		///	</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string AddItem(
			string sessionId,
			IntegrationSite integrationSite,
			IntegrationEventCategory integrationEventCategory,
			IntegrationDataCollection integrationDataCollection,
			string sourceDocFilePath,
			IntegrationEventCategoryCollection parentCategories,
			string relativePath,
			bool checkInDocument,
			bool declareAsRecord,
			bool isUniqueIdentifierMapped,
			bool online,
			bool overwrite);

		/// <summary>
		/// Uploads a single document to the specified SharePoint Url.
		/// </summary>
		/// <remarks>
		/// This operation allows a client to upload a document to the specified Sharepoint Url
		/// </remarks>
		///
		/// <param name="sessionId">The session Identifier.</param>
		/// <param name="integrationSite">Provides access identifier(Description) of the
		/// Sharepoint Site on which the list is being maintained. This will
		/// be looked up in Integration Mapping list.</param>
		/// <param name="sourceDocFilePath">Provides the path of the document to be uploaded</param>
		/// <param name="targetDocUrl">The url to which the document is to be uploaded</param>
		/// <param name="docContentType">The document content type.</param>
		/// <param name="declareAsRecord">
		///		Declares the document as a 
		///		record after it is added to the Document library. Check in
		///		is not possible after declaring the document as a record.
		///	</param>
		/// <param name="isUniqueIdentifierMapped">
		///		Maps the unique identifier of the document
		///		in Sharepoint system to the document GUID in Agility
		/// </param>
		/// <param name="online">
		///		When set to false, the process will be pushed to the DCO.</param>
		/// <returns>
		///		Returns the string representing
		///		the unique document identifier of 
		///		the added document item
		///	</returns>
		[OperationContract]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "3#", Justification = "Url is valid name")]
		string UploadDocument(
			string sessionId,
			IntegrationSite integrationSite,
			string sourceDocFilePath,
			string targetDocUrl,
			string docContentType,
			bool declareAsRecord,
			bool isUniqueIdentifierMapped,
			bool online);

		/// <summary>
		/// Creates a folder on SharePoint at the specified URL
		/// </summary>
		/// <remarks>
		/// This operation allows a client to create a subfolder in a document library on SharePoint
		/// </remarks>
		///
		/// <param name="sessionId">The session Identifier.</param>
		/// <param name="integrationSiteIdentity">The integration site identity.</param>
		/// <param name="relativeFolderUrl">
		/// The relative URL of the folder to be created.
		/// </param>
		/// <param name="folderName">Name of the folder to be created.</param>
		/// <param name="isAlreadyExists"> 
		/// Indicates whether the folder being created already exists.
		/// If set to true, the system would raise an Event of type 
		/// "SharepointAppendListFolder" to request the new folder URL.
		///</param>
		/// <param name="isUniqueIdentifierMapped">
		///		Maps the unique identifier of the folder
		///		in Sharepoint system to the folder GUID in Agility
		/// </param>
		/// <returns>
		///		Returns the string representing
		///		the unique folder identifier of 
		///		the added folder item
		///	</returns>
		[OperationContract]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "2#", Justification = "Url is valid param name")]
		string CreateFolder(
			string sessionId,
			IntegrationSiteIdentity integrationSiteIdentity,
			string relativeFolderUrl,
			string folderName,
			bool isAlreadyExists,
			bool isUniqueIdentifierMapped);

		/// <summary>
		/// Creates a folder on SharePoint at the specified URL
		/// </summary>
		/// <remarks>
		/// This operation allows a client to create a subfolder in a document library on SharePoint
		/// </remarks>
		///
		/// <param name="sessionId">The session Identifier.</param>
		/// <param name="integrationSiteIdentity">The integration site identity.</param>
		/// <param name="relativeFolderUrl">
		/// The relative URL of the folder to be created.
		/// </param>
		/// <param name="folderName">Name of the folder to be created.</param>
		/// <param name="isAlreadyExists"> 
		/// Indicates whether the folder being created already exists.
		/// If set to true, the system would raise an Event of type 
		/// "SharepointAppendListFolder" to request the new folder URL.
		///</param>
		/// <param name="isUniqueIdentifierMapped">
		///		Maps the unique identifier of the folder
		///		in Sharepoint system to the folder GUID in Agility
		/// </param>
		/// <returns>
		///		Returns the string representing
		///		the unique folder identifier of 
		///		the added folder item
		///	</returns>
		[OperationContract]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "2#", Justification = "Url is valid param name")]
		string CreateFolder2(
			string sessionId,
			IntegrationSiteIdentity2 integrationSiteIdentity,
			string relativeFolderUrl,
			string folderName,
			bool isAlreadyExists,
			bool isUniqueIdentifierMapped);

		/// <summary>
		/// Checks out or downloads the specified document in SharePoint 
		/// </summary>
		/// <remarks>
		/// This operation allows a client to checkout or downloads a document in SharePoint.
		/// </remarks>
		///
		/// <param name="sessionId">The session Identifier.</param>
		/// <param name="site">Provides access identifier(Description) of the
		/// Sharepoint Site on which the list is being maintained</param>
		/// <param name="list">The Name of the Sharepoint library from which the document is to be downloaded</param>
		/// <param name="parentCategories">
		/// The collection of parent categories representing the sub-folders within the
		/// Sharepoint library
		/// </param>
		/// <param name="relativePath">
		/// Alternative to parent categories.
		/// </param>
		/// <param name="documentName">The name of the document to be checked out</param>
		/// <param name="documentSavePath">The path where the document will be saved</param>
		/// <param name="checkout">indicates if the file should be checked out or downloaded only.</param>
		/// <param name="mappedGuid">Unique identifier for the checked out document.This will be stored in the Agility database
		/// ,it will be listed in the action item for that version.
		/// This is normally the unique identifier of the actual document in sharepoint.
		/// which is used for identifying the version.
		/// </param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void GetDocument(
			string sessionId,
			IntegrationSite site,
			IntegrationEventCategory list,
			IntegrationEventCategoryCollection parentCategories,
			string relativePath,
			string documentName,
			string documentSavePath,
			bool checkout,
			string mappedGuid);

		#endregion Protocol Document Methods

		#region dotNET methods

		/// <summary>
		/// Gets the document2.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="getDocumentInput">The get document input.</param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string GetDocument2(
			string sessionId,
			GetDocumentInput getDocumentInput);

		/// <summary>
		/// Creates a site on SharePoint (Online).
		/// </summary>
		/// <remarks>
		/// This operation creates a site in SharePoint.
		/// </remarks>
		///
		/// <param name="sessionId">The session Identifier.</param>
		/// <param name="integrationSite">The integration site.</param>
		/// <param name="webUrl">URL of the site to be created.</param>
		/// <param name="title">Title of the Site.</param>
		/// <param name="description">Description of the site to be created.</param>
		/// <param name="template">Template to be used while creating the site.</param>
		/// <param name="useUniquePermissions">Specifies whether to inherit permissions for the site or not.</param>
		/// <param name="sharedNavigation"> 
		/// Shared navigation allows child sites share parent sites navigation and list will not be shown under Quick Launch.
		/// Navigation nodes are also not inherited by default in this mode.
		/// Always set this to false, if you are creating a subsite.
		///</param>
		/// <param name="isAlreadyExists">
		/// Indicates whether the site being created already exists.
		/// If set to true, the system would raise an Event of type
		/// "SharepointAppendSite" to request the new site URL.
		/// </param>
		/// <param name="isUniqueIdentifierMapped">
		///		Maps the unique identifier of the site
		///		in Sharepoint system to the site GUID in Agility
		/// </param>
		/// <returns>
		///		Returns the string representing
		///		the unique website identifier of 
		///		the added website item
		///	</returns>
		[OperationContract]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "2#", Justification = "Url is valid name")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "template", Justification = "tamplate is valid name")]
		string CreateSite(
			string sessionId,
			IntegrationSite integrationSite,
			string webUrl,
			string title,
			string description,
			string template,
			bool useUniquePermissions,
			bool sharedNavigation,
			bool isAlreadyExists,
			bool isUniqueIdentifierMapped);

		/// <summary>
		/// Deletes an item from SharePoint.
		/// Use deleteFolder parameter to delete the folder as well.
		/// If that is set to false, only the documents will be deleted leaving the folder structure intact.
		/// </summary>
		/// <remarks>
		/// This operation deletes a list or list item or document in SharePoint.
		/// </remarks>
		///
		/// <param name="sessionId">The session Identifier.</param>
		/// <param name="integrationSite">Provides access identifier(Description) of the
		/// Sharepoint Site on which the list is being maintained.
		/// This will be looked up in Integration Mapping list.</param>
		/// <param name="sharepointList">Agility business item. (Document library)</param>
		/// <param name="itemName">Item name to delete.</param>
		/// <param name="parentCategories">Path to item.</param>
		/// <param name="relativePath">Mandatory for online transactions,</param>
		/// <param name="mappedGuid">Unique Identifier of the item</param>
		/// <param name="deleteFolder">If set to <c>true</c> [delete folder].</param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void DeleteItem(
			string sessionId,
			IntegrationSite integrationSite,
			IntegrationEventCategory sharepointList,
			string itemName,
			IntegrationEventCategoryCollection parentCategories,
			string relativePath,
			string mappedGuid, 
			bool deleteFolder);

        /// <summary>
        /// Moves an item to another folder in teh same site 
        /// </summary>
        /// <remarks>
        /// This operation moves a list item or document in SharePoint.
        /// </remarks>
        ///
        /// <param name="sessionId">The session Identifier.</param>
        /// <param name="integrationSite">The integration site name.</param>
        /// <param name="fields">if required adds additional fields like document type</param>
        /// <param name="integrationEventCategory">Agility business item. (Document library)</param>
        /// <param name="relativePath">Relative path</param>
        /// <param name="sourceCategories">If an item is to be moved, the user must supply the parent folders</param>
        /// <param name="targetIntegrationEventCategory">Target path to move to in add doc</param>
        /// <param name="targetRelativePath">Target path to move to</param>
        /// <param name="targetCategories">Target categories</param>
        /// <param name="itemName">Item name to move.</param>
        /// <param name="mappedGuid">Unique Identifier of the item</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MoveItem(
			string sessionId,
			IntegrationSite integrationSite,
			IntegrationDataCollection fields, 
			IntegrationEventCategory integrationEventCategory,
			string relativePath,
			IntegrationEventCategoryCollection sourceCategories, 
			IntegrationEventCategory targetIntegrationEventCategory, 
			string targetRelativePath, 
			IntegrationEventCategoryCollection targetCategories, 
			string itemName, 
			string mappedGuid, 
			bool checkInDocument, 
			bool declareAsRecord, 
			bool overwrite);


        /// <summary>
        /// Moves an item to another folder in the same site 
        /// </summary>
        /// <remarks>
        /// This operation moves a list item or document in SharePoint.
        /// </remarks>
        ///
        /// <param name="sessionId">The session Identifier.</param>
        /// <param name="moveItemInput">The move item input.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MoveItem2(
			string sessionId,
			SharepointMoveItemInput moveItemInput);

        /// <summary>
        /// Gets the templates.
        /// </summary>
        /// <param name="sessionId">The session Identifier.</param>
        /// <param name="integrationSite">The integration site.</param>
		[OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
		IntegrationTemplateDataCollection GetTemplates(
            string sessionId,
            IntegrationSiteSummary integrationSite);

        /// <summary>
        /// Uploads a single document to the specified SharePoint Url.
        /// </summary>
        /// <remarks>
        /// This operation allows a client to upload a document to the specified Sharepoint Url
        /// </remarks>
        ///
        /// <param name="sessionId">The session Identifier.</param>
        /// <param name="integrationSite">Provides access identifier(Description) of the
        /// Sharepoint Site on which the list is being maintained. This will
        /// be looked up in Integration Mapping list.</param>
        /// <param name="sourceDocument">The document to be uploaded</param>
        /// <param name="targetDocUrl">The url to which the document is to be uploaded</param>
        /// <param name="docContentType">The document content type.</param>
        /// <param name="declareAsRecord">
        ///		Declares the document as a 
        ///		record after it is added to the Document library. Check in
        ///		is not possible after declaring the document as a record.
        ///	</param>
        /// <param name="isUniqueIdentifierMapped">
        ///		Maps the unique identifier of the document
        ///		in Sharepoint system to the document GUID in Agility
        /// </param>
        /// <param name="online">
        ///		When set to false, the process will be pushed to the DCO.</param>
        /// <returns>
        ///		Returns the string representing
        ///		the unique document identifier of 
        ///		the added document item
        ///	</returns>
        [OperationContract]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "3#", Justification = "Url is valid name")]
		string UploadDocument2(
			string sessionId,
			IntegrationSite integrationSite,
			SourceDocument sourceDocument,
			string targetDocUrl,
			string docContentType,
			bool declareAsRecord,
			bool isUniqueIdentifierMapped,
			bool online);

        /// <summary>
        /// Adds the item2.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="integrationSite">The integration site.</param>
        /// <param name="integrationEventCategory">The integration event category.</param>
        /// <param name="integrationDataCollection">The integration data collection.</param>
        /// <param name="sourceDocument">The source document.</param>
        /// <param name="parentCategories">The parent categories.</param>
        /// <param name="relativePath">The relative path.</param>
        /// <param name="checkInDocument">if set to <c>true</c> [check in document].</param>
        /// <param name="declareAsRecord">if set to <c>true</c> [declare as record].</param>
        /// <param name="isUniqueIdentifierMapped">if set to <c>true</c> [is unique identifier mapped].</param>
        /// <param name="online">if set to <c>true</c> [online].</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <returns></returns>
        [OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string AddItem2(
			string sessionId,
			IntegrationSite integrationSite,
			IntegrationEventCategory integrationEventCategory,
			IntegrationDataCollection integrationDataCollection,
			SourceDocument sourceDocument,
			IntegrationEventCategoryCollection parentCategories,
			string relativePath,
			bool checkInDocument,
			bool declareAsRecord,
			bool isUniqueIdentifierMapped,
			bool online,
			bool overwrite);

        /// <summary>
        /// Adds the item3.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="addItemInput">The add item input.</param>
		/// <returns>
		///		Returns the string representing
		///		the unique document identifier of 
		///		the added document item
		///	</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string AddItem3(
			string sessionId,
			SharepointAddItemInput addItemInput);

        /// <summary>
        /// Uploads the document3.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="uploadDocumentInput">The upload document input.</param>
		/// <returns>
		///		Returns the string representing
		///		the unique document identifier of 
		///		the added document item
		///	</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string UploadDocument3(
			string sessionId,
			SharepointUploadDocumentInput uploadDocumentInput);

		/// <summary>
		/// Gets the retention labels.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="integrationSiteIdentity">The integration site identity.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		RetentionLabelCollection GetRetentionLabels(
			string sessionId,
			IntegrationSiteIdentity integrationSiteIdentity);

        #endregion dotNET methods
    }
}
