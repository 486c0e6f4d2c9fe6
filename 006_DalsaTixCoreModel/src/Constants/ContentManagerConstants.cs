namespace DalsaTix.Core.Model.Constants
{
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Built in Parameter Constants
	/// </summary>
	public static class ContentManagerConstants
	{
		/// <summary>
		/// Field details for the AddTRIM 7.1 Document Input
		/// </summary>
		public const string AddTrimDocumentInputXmlTag = "documentInput";

		/// <summary>
		/// Field identity name for AddTrim document
		/// </summary>
		public const string IntegrationSiteIdentityXmlTag = "IntegrationSiteIdentity";

		/// <summary>
		/// Field name for AddTrim document
		/// </summary>
		public const string IntegrationSiteNameXmlTag = "IntegrationSiteName";

		/// <summary>
		/// Field FilePath for AddTrim document
		/// </summary>
		public const string FilePathXmlTag = "FilePath";

		/// <summary>
		/// Field Title for AddTrim document
		/// </summary>
		public const string DocumentTitleXmlTag = "DocumentTitle";

		/// <summary>
		/// Field Path for AddTrim document
		/// </summary>
		public const string DocumentPathXmlTag = "DocumentPath";

		/// <summary>
		/// Field Path for AddTrim document
		/// </summary>
		public const string FolderPathXmlTag = "FolderPath";

		/// <summary>
		/// Field Return URI for AddTrim document
		/// </summary>
		public const string ReturnUriXmlTag = "Return Value";

		/// <summary>
		/// Field details for the AddTRIM 7.1 Folder Input
		/// </summary>
		public const string AddTrimFolderInputXmlTag = "folderInput";

		/// <summary>
		/// Field details for AddTRIM 7 Folder Input. Old versions of CFAR map are broken and so need the old variable name
		/// </summary>
		public const string AddTrimFolderInputXmlTagForOlderMaps = "documentInput";

		/// <summary>
		/// Field FilePath for AddTrim document
		/// </summary>
		public const string FolderTitleXmlTag = "FolderTitle";

		/// <summary>
		/// Field RecordType for AddTrim document
		/// </summary>
		public const string RecordTypeXmlTag = "RecordType";

		/// <summary>
		/// Integration Site Identity XmlTag when running Get Document
		/// </summary>
		public const string IntegrationSiteIdentityGetDocumentXmlTag = "integrationSiteIdentity";

		/// <summary>
		/// Identity XmlTag when running Get Document
		/// </summary>
		public const string IdGetDocumentXmlTag = "Id";

		/// <summary>
		/// Location XmlTag when running Get Document
		/// </summary>
		public const string LocationGetDocumentXmlTag = "Location";

		/// <summary>
		/// Check out location XmlTag when running Get Document
		/// </summary>
		public const string CheckoutLocationGetDocumentXmlTag = "checkoutLocation";

		/// <summary>
		/// Download location XmlTag when running Get Document
		/// </summary>
		public const string DownloadLocationGetDocumentXmlTag = "downLoadLocation";

		/// <summary>
		/// Title XmlTag when running Get Document
		/// </summary>
		public const string DocumentTitleGetDocumentXmlTag = "documentTitle";

		/// <summary>
		/// Record Number XmlTag when running Get Document
		/// </summary>
		public const string RecordNumberGetDocumentXmlTag = "recordNumber";

		/// <summary>
		/// ContentManagerController TrimCheckInDocument2 method name
		/// </summary>
		public const string TrimCheckInDocument2MethodName = "CheckIn2";

		/// <summary>
		/// Relative path to store the files
		/// </summary>
		public const string RelativePath = "RelativePath";

		/// <summary>
		/// Main folder title used to create the folder structure in the repository
		/// </summary>
		public const string MainFolderTitle = "MainFolderTitle";

		/// <summary>
		/// Ignore the metadata update failures
		/// </summary>
		public const string IgnoreMetadataUpdateFailures = "IgnoreMetadataUpdateFailures";

		/// <summary>
		/// The list of document variable fields
		/// </summary>
		public const string DocumentFields = "DocumentFields";

		/// <summary>
		/// The list of metadata variable fields
		/// </summary>
		public const string MetadataFields = "MetadataFields";

		/// <summary>
		/// Metadata field element in document fields
		/// </summary>
		public const string MetadataField = "MetadataField";

		/// <summary>
		/// Document field element in document fields
		/// </summary>
		public const string DocumentField = "DocumentField";

		/// <summary>
		/// FolderURI for AddTrim document
		/// </summary>
		public const string FolderURI = "FolderURI";

		/// <summary>
		/// DocumentURI for AddTrim document
		/// </summary>
		public const string DocumentURI = "DocumentURI";

		/// <summary>
		/// isCheckout flag for AddTrim document
		/// </summary>
		public const string IsCheckout = "isCheckout";

		/// <summary>
		/// folderTitle for AddTrim document
		/// </summary>
		public const string FolderTitle = "folderTitle";

		/// <summary>
		/// RecordNumber for DocumentField elements
		/// </summary>
		public const string RecordNumber = "RecordNumber";

		/// <summary>
		/// The name of the CheckInDocument method
		/// </summary>
		public const string CheckInDocument = "CheckInDocument";

		/// <summary>
		/// Document tag in CheckInDocument method 
		/// </summary>
		public const string Document = "Document";

		/// <summary>
		/// Folder tag in CheckInFolder method 
		/// </summary>
		public const string Folder = "Folder";
	}
}
