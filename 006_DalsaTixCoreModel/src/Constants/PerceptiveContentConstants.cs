using Agility.Common.Validation;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Constants used for the Perceptive Content integration.
    /// </summary>
    public static class PerceptiveContentConstants
    {
        /// <summary>
        /// Prefix on headers that are specific to Perceptive Content
        /// </summary>
        public static readonly string IntegrationServerHeaderPrefix = "X-IntegrationServer-";
        /// <summary>
        /// The header that contains the option to encode PC headers.
        /// </summary>
        public static readonly string EncodeHeaders = IntegrationServerHeaderPrefix + "Encode-Headers";
        /// <summary>
        /// Prefix on headers containing Perceptive Content Error codes
        /// </summary>
        public static readonly string ErrorCode = IntegrationServerHeaderPrefix + "Error-Code";

        /// <summary>
        /// Prefix on headers containing Perceptive Content Error messages
        /// </summary>
        public static readonly string ErrorMessage = IntegrationServerHeaderPrefix + "Error-Message";

        /// <summary>
        /// The header containing the type of the extender
        /// </summary>
        public static readonly string ExtenderType = IntegrationServerHeaderPrefix + "Extender-Type";

        /// <summary>
        /// The header containing the hardware fingerprint.
        /// </summary>
        public static readonly string HardwareFingerprint = IntegrationServerHeaderPrefix + "Hardware-Fingerprint";

        /// <summary>
        /// The session hash key for calling PC
        /// </summary>
        public static readonly string SessionHash = IntegrationServerHeaderPrefix + "Session-Hash";

        /// <summary>
        /// The header containing the token used for Connect v2
        /// </summary>
        public static readonly string Token = IntegrationServerHeaderPrefix + "Token";

        /// <summary>
        /// URL to connect a session to PCServer
        /// </summary>
        public const string ConnectUrl = "v2/connection";

        /// <summary>
        /// URL to disconnect a session from PCServer
        /// </summary>
        public const string DisconnectUrl = "v1/connection";

        /// <summary>
        /// URL to view information about the server/configuration
        /// </summary>
        public const string ViewUrl = "v1/view";

        /// <summary>
        /// URL for deleting a document with given ID
        /// </summary>
        public const string DeleteDocumentUrl = "v1/document/{0}";

        /// <summary>
        /// URL for getting the page identities of a document with a given ID
        /// </summary>
        public const string GetDocumentPageIdentitiesUrl = "v1/document/{0}/page";

        /// <summary>
        /// URL for getting document page with a given ID
        /// </summary>
        public const string GetDocumentPageFileBinaryContentUrl = "v2/document/{0}/page/{1}/file";

        /// <summary>
        /// URL for checking out a document
        /// </summary>
        public const string CheckoutDocumentUrl = "/v1/document/{0}/versionControl/checkOut";

        /// <summary>
        /// URL for checking a document in
        /// </summary>
        public const string CheckInDocumentUrl = "/v1/document/{0}/versionControl/checkIn";

        /// <summary>
        /// URL for Adding a document to Version Control
        /// </summary>
        public const string AddDocumentToVersionControlUrl = "/v1/document/{0}/versionControl/add";

        /// <summary>
        /// URL for Undo checking a document out
        /// </summary>
        public const string UndoCheckoutDocumentUrl = "/v1/document/{0}/versionControl/undoCheckOut";

        /// <summary>
        /// URL for getting document type of document
        /// </summary>
        public const string GetDocumentTypeUrl = "/v1/documentType/{0}";
       
        /// <summary>
        /// URL for getting the document types
        /// </summary>
        public const string GetDocumentTypesUrl = "/v1/documentType";

        /// <summary>
        /// URL for getting a specific document.
        /// </summary>
        public const string GetDocumentUrl = "/v2/document/{0}";

        /// <summary>
        /// Default url for adding a document as a different user.
        /// </summary>
        public const string AddDocumentUrl = "/v1/document";

        /// <summary>
        /// Url for adding a page to an existing document.
        /// </summary>
        public const string AddPageToDocumentUrl = "v1/document/{0}/page";

        /// <summary>
        /// URL for adding a document by replacing an existing one
        /// </summary>
        public const string AddDocumentByReplace = "/v1/document?action=REPLACE";

        #region Capture

        /// <summary>
        /// URL for getting the Application Plan for a Perceptive Content Document Type
        /// </summary>
        public const string GetApplicationPlanUrl = "v2/applicationPlan/{0}";

        #endregion
        /// <summary>
        /// URL to get the custom property
        /// </summary>
        public const string GetCustomPropertyUrl = "v1/property/{0}";

        #region Capture Group

        /// <summary>
        /// URL for adding a capture group as a different user.
        /// </summary>
        public const string AddCaptureGroupUrl = "v1/captureGroup";

        /// <summary>
        /// URL for add pages to a capture group
        /// </summary>
        public const string AddPageToCaptureGroupUrl = "v1/captureGroup/{0}/page";

        /// <summary>
        /// URL for updating the document composition
        /// </summary>
        public const string UpdateCaptureGroupUrl = "v1/captureGroup/{0}";

        /// <summary>
        /// URL for getting an existing capture group.
        /// </summary>
        public const string GetCaptureGroupUrl = "v1/document/{0}";
        #endregion

        #region Folder
        /// <summary>
        /// URL for creating a folder
        /// </summary>
        public const string CreateFolderUrl = "v1/folder";

        /// <summary>
        /// URL for getting a folder path
        /// </summary>
        public const string GetFolderPathUrl = "v1/folder/{0}/path";
        #endregion

        /// <summary>
        /// URL for getting a drawer
        /// </summary>
        public const string GetDrawerUrl = "v2/drawer/{0}";

        /// <summary>
        /// Authorization constant
        /// </summary>
        public const string Authorization = "Authorization";
        /// <summary>
        /// Authorization header constant.
        /// </summary>
        public const string AuthorizationHeaderName = "Authorization";
        /// <summary>
        /// True as a single positive value
        /// </summary>
        public const string PositiveSignTrue = "True";

        /// <summary>
        /// True as a single positive numeric value
        /// </summary>
        public const string PositiveSignOne = "1";

        /// <summary>
        /// False as numeric value
        /// </summary>
        public const string NegativeSignZero = "0";

        /// <summary>
        /// Date type definition
        /// </summary>
        public const string DateType = "Date";

        /// <summary>
        /// Flag type definition
        /// </summary>
        public const string FlagType = "Flag";

        /// <summary>
        /// List type definition
        /// </summary>
        public const string ListType = "List";

        /// <summary>
        /// Number type definition
        /// </summary>
        public const string NumberType = "Number";

        /// <summary>
        /// String type definition
        /// </summary>
        public const string StringType = "String";

        /// <summary>
        /// User type definition
        /// </summary>
        public const string UserType = "User";

        /// <summary>
        /// Composite type definition
        /// </summary>
        public const string CompositeType = "COMPOSITE";

        /// <summary>
        /// Array type definition
        /// </summary>
        public const string ArrayType = "ARRAY";

        /// <summary>
        /// Name of field 1
        /// </summary>
        public const string Field1Name = "Field1";

        /// <summary>
        /// Name of field 2
        /// </summary>
        public const string Field2Name = "Field2";

        /// <summary>
        /// Name of field 3
        /// </summary>
        public const string Field3Name = "Field3";

        /// <summary>
        /// Name of field 4
        /// </summary>
        public const string Field4Name = "Field4";

        /// <summary>
        /// Name of field 5
        /// </summary>
        public const string Field5Name = "Field5";


        /// <summary>
        /// Id for field 1
        /// </summary>
        public const string Field1Id = "field1";

        /// <summary>
        /// Id for field 2
        /// </summary>
        public const string Field2Id = "field2";

        /// <summary>
        /// Id for field 3
        /// </summary>
        public const string Field3Id = "field3";

        /// <summary>
        /// Id for field 4
        /// </summary>
        public const string Field4Id = "field4";

        /// <summary>
        /// Id for field 5
        /// </summary>
        public const string Field5Id = "field5";

        /// <summary>
        /// Get Document
        /// </summary>
        public const string DocumentUrl = "v1/document/{0}";

        /// <summary>
        /// Url get document page
        /// </summary>
        public const string DocumentPageUrl = "/v1/document/{0}/page/{1}/file";

        /// <summary>
        /// Header field name for the main content part of a document.
        /// </summary>
        public const string CustomHeaderResourceName = "X-IntegrationServer-Resource-Name";

        /// <summary>
        /// Custom header field name to get the file size
        /// </summary>
        public const string CustomHeaderFileSize = "X-IntegrationServer-File-Size";

        #region Keys

        /// <summary>
        /// The Key to use if you want to specify your own document viewer URL.
        /// </summary>
        public const string DocumentViewerUrlKey = "DocumentViewerUrl";

        /// <summary>
        /// The Key to use if you want to specify your own username for the document
        /// viewer.
        /// </summary>
        public const string DocumentViewerUserNameKey = "DocumentViewerUserName";

        /// <summary>
        /// The Key to use if you want to specify your own password for the document
        /// viewer.
        /// </summary>
        public const string DocumentViewerPasswordKey = "DocumentViewerPassword";

        /// <summary>
        /// Key for session hash in the special "settings" custom properties.
        /// </summary>
        public const string SessionHashKey = "SessionHash";

        /// <summary>
        /// Key to view ID
        /// </summary>
        public const string ViewId = "ViewID";

        /// <summary>
        /// Returns perceptive content identifier for creation date range search field
        /// </summary>
        public static readonly string CreationDateRangeSearchFieldText = "Creation Date Range";
        /// <summary>
        /// Returns perceptive content identifier for creation date range search field
        /// </summary>
        public static readonly string CreationDateRangeSearchFieldId = "perceptivecontent:{{createdWithin}}";
        /// <summary>
        /// Returns perceptive content identifier for creation date search field
        /// </summary>
        public static readonly string CreationDateSearchFieldText = "Creation Date";
        /// <summary>
        /// Returns perceptive content identifier for creation date search field
        /// </summary>
        public static readonly string CreationDateSearchFieldId = "perceptivecontent:{{creationDate}}";
        /// <summary>
        /// Returns perceptive content identifier for document name search field
        /// </summary>
        public static readonly string DocumentNameSearchFieldText = "Document Name";
        /// <summary>
        /// Returns perceptive content identifier for document name search field
        /// </summary>
        public static readonly string DocumentNameSearchFieldId = "perceptivecontent:{{name}}";
        /// <summary>
        /// Returns perceptive content identifier for document id search field
        /// </summary>
        public static readonly string DocumentIdSearchFieldText = "Document ID";
        /// <summary>
        /// Returns perceptive content identifier for document id search field
        /// </summary>
        public static readonly string DocumentIdSearchFieldId = "perceptivecontent:{{docID}}";
        /// <summary>
        /// Returns perceptive content identifier for document type search field
        /// </summary>
        public static readonly string DocumentTypeSearchFieldText = "Document Type";
        /// <summary>
        /// Returns perceptive content identifier for document type search field
        /// </summary>
        public static readonly string DocumentTypeSearchFieldId = "perceptivecontent:{{docType}}";
        /// <summary>
        /// Returns perceptive content identifier for drawer search field
        /// </summary>
        public static readonly string DrawerSearchFieldText = "Drawer";
        /// <summary>
        /// Returns perceptive content identifier for drawer search field
        /// </summary>
        public static readonly string DrawerSearchFieldId = "perceptivecontent:{{drawer}}";
        /// <summary>
        /// Returns perceptive content identifier for field1 of document search field
        /// </summary>
        public static readonly string Field1SearchFieldText = "Field 1";
        /// <summary>
        /// Returns perceptive content identifier for field1 of document search field
        /// </summary>
        public static readonly string Field1SearchFieldId = "perceptivecontent:{{field1}}";
        /// <summary>
        /// Returns perceptive content identifier for field2 of document search field
        /// </summary>
        public static readonly string Field2SearchFieldText = "Field 2";
        /// <summary>
        /// Returns perceptive content identifier for field2 of document search field
        /// </summary>
        public static readonly string Field2SearchFieldId = "perceptivecontent:{{field2}}";
        /// <summary>
        /// Returns perceptive content identifier for field3 of document search field
        /// </summary>
        public static readonly string Field3SearchFieldText = "Field 3";
        /// <summary>
        /// Returns perceptive content identifier for field3 of document search field
        /// </summary>
        public static readonly string Field3SearchFieldId = "perceptivecontent:{{field3}}";
        /// <summary>
        /// Returns perceptive content identifier for field4 of document search field
        /// </summary>
        public static readonly string Field4SearchFieldText = "Field 4";
        /// <summary>
        /// Returns perceptive content identifier for field4 of document search field
        /// </summary>
        public static readonly string Field4SearchFieldId = "perceptivecontent:{{field4}}";
        /// <summary>
        /// Returns perceptive content identifier for field5 of document search field
        /// </summary>
        public static readonly string Field5SearchFieldText = "Field 5";
        /// <summary>
        /// Returns perceptive content identifier for field5 of document search field
        /// </summary>
        public static readonly string Field5SearchFieldId = "perceptivecontent:{{field5}}";
        /// <summary>
        /// Returns perceptive content identifier for folder ID where a document is in
        /// </summary>
        public static readonly string FolderIdWhereTheDocumentIsInSearchFieldText = "ID of the folder the document is in";
        /// <summary>
        /// Returns perceptive content identifier for folder ID where a document is in
        /// </summary>
        public static readonly string FolderIdWhereTheDocumentIsInSearchFieldId = "perceptivecontent:{{folderID}}";
        /// <summary>
        /// Returns perceptive content identifier for user who captured document
        /// search field
        /// </summary>
        public static readonly string UserWhoCapturedDocumentSearchFieldText = "User who captured document";
        /// <summary>
        /// Returns perceptive content identifier for user who captured document
        /// search field
        /// </summary>
        public static readonly string UserWhoCapturedDocumentSearchFieldId = "perceptivecontent:{{creationUser}}";
        #endregion // keys

        /// <summary>
        /// Abstraction for encodings possible to use in Perceptive calls.
        /// </summary>
        public enum Encoding
        {
            /// <summary>
            /// <see cref="System.Text.UTF8Encoding"/>
            /// </summary>
            [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "UTF", Justification = "inline with POC")]
            [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "inline with POC")]
            [Description("UTF-8")]
            UTF_8 = 0,

            /// <summary>
            /// Latin-1, <see cref="System.Text.Encoding.GetEncoding(string)"/> of "ISO-8859-1"
            /// </summary>
            [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ISO", Justification = "inline with POC")]
            [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "inline with POC")]
            [Description("ISO-8859-1")]
            ISO_8859_1 = 1
        }

        #region Extension Methods

        /// <summary>
        /// Extension method to convert <see cref="Encoding"/> into a string value.
        /// </summary>
        /// <param name="encoding">The Encoding</param>
        /// <returns>The string value of the enum.</returns>
        public static string ToEncodingString(this Encoding encoding)
        {
            // Reads the DescriptionAttribute on the enum field that has the same name as the
            // value. The value must be a named member of Encoding: for an undefined number such as
            // (Encoding)5, ToString() gives "5", GetField finds no field, and the call chain has
            // nothing to read attributes from.
            object[] attributes = encoding.GetType().GetField(encoding.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            // A named member without a Description falls back to its identifier. For example, a
            // new member with no attribute would produce its enum name, with underscores kept.
            if (attributes.Length == 0)
            {
                return encoding.ToString();
            }

            // Only the first attribute is used, since the lookup asks for DescriptionAttribute
            // alone and excludes inherited ones. For example, UTF_8 yields "UTF-8" and ISO_8859_1
            // yields "ISO-8859-1".
            return (attributes[0] as DescriptionAttribute).Description;
        }

        /// <summary>
        /// Extension method to convert <see cref="Encoding"/> into a text encoding.
        /// </summary>
        /// <param name="encoding">The Encoding for text</param>
        /// <returns>The encoding object.</returns>
        public static System.Text.Encoding ToTextEncoding(this Encoding encoding)
        {
            // Converts the enum into the framework encoding used for reading and writing text.
            switch (encoding)
            {
                case Encoding.UTF_8:
                    return System.Text.Encoding.UTF8;
                // The default label sits directly above the ISO_8859_1 case, so any value not
                // matched above, including undefined numbers, shares that branch's result.
                default:
                case Encoding.ISO_8859_1:
                    return System.Text.Encoding.GetEncoding("ISO-8859-1");
            }
        }
        #endregion

        /// <summary>
        /// Determines if http header needs to be decoded.
        /// </summary>
        /// <param name="key">The name of the header in question</param>
        /// <returns>True if need to decode.</returns>
        public static bool IsEncodedHeader(string key)
        {
            // The key has to be a non-empty string before the prefix test runs.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("key", key);
            // A header counts as encoded when it carries the integration-server prefix, in any
            // letter case. The Encode-Headers header itself is excluded, because it carries the
            // option that switches encoding on. For example, "X-IntegrationServer-Token" returns
            // true, "x-integrationserver-encode-headers" returns false, and "Authorization"
            // returns false. Both the prefix test and the exclusion test are
            // ordinal.
            return key.StartsWith(IntegrationServerHeaderPrefix, StringComparison.OrdinalIgnoreCase)
                   && !key.Equals(PerceptiveContentConstants.EncodeHeaders, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the list of fields that are non custom.
        /// </summary>
        /// <returns>The list of non custom properties</returns>
        public static string[] PerceptiveNonCustomProperties()
        {
            // These are the search field ids that are built into the service, as opposed to custom
            // properties. A new array is built on every call, so callers may change it without
            // affecting others. Each id is a literal such as "perceptivecontent:{{docID}}". The
            // doubled braces are part of the stored text, because these strings are not passed
            // through string.Format here.
            return new string[]
                    {
                        CreationDateRangeSearchFieldId,
                        CreationDateSearchFieldId,
                        DocumentNameSearchFieldId,
                        DocumentIdSearchFieldId,
                        DocumentTypeSearchFieldId,
                        DrawerSearchFieldId,
                        Field1SearchFieldId,
                        Field2SearchFieldId,
                        Field3SearchFieldId,
                        Field4SearchFieldId,
                        Field5SearchFieldId,
                        FolderIdWhereTheDocumentIsInSearchFieldId,
                        UserWhoCapturedDocumentSearchFieldId,
                      };
        }

        /// <summary>
        /// Error codes raised by the Perceptive Content communicator.
        /// </summary>
        public static class Error
        {
            /// <summary>
            /// No session hash: no logon produced a session with the Perceptive Content server.
            /// </summary>
            public const DalsaTix.Common.ErrorHandling.ErrorCode ConnectionIsNotEstablished = DalsaTix.Common.ErrorHandling.ErrorCode.PerceptiveConnectionFailed;
        }
    }
}
