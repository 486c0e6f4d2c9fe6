/*
 * Wraps one logged-on session with a document-management integration server. The constructor logs
 * on in one of two ways: with the username and password from the integration site settings, or by
 * reusing a session hash cached in those settings, which it then persists if it changed. Each
 * public operation calls ValidateSession, builds a short-lived manager object around the shared
 * IntegrationServerCaller and forwards the call. Failures go through
 * ExceptionHandler.ProcessException and are rethrown, except in CreateFolder when
 * suspendJobOnError is false. UpdateDocument and AddDocument reshape input models into the
 * server's document or capture formats before sending, and Dispose disconnects only sessions
 * opened by a normal logon.
 */
namespace DalsaTix.Core.Integration.PerceptiveContent
{
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Security;
    using DalsaTix.Core.Integration.PerceptiveContent.IntegrationServerWrapper;
    using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Integration.PerceptiveContent;
    using DalsaTix.Core.Model.Integration.PerceptiveContent.API;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using Model.Variables;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required")]
    public class PerceptiveContentCommunicator : IDisposable
    {
        /// <summary>
        /// Empty until a logon stores the caller's hash; ValidateSession treats an empty or
        /// whitespace value as no connection, so public calls throw until this is set.
        /// </summary>
        private string sessionHash = string.Empty;
        /// <summary>
        /// Created by each logon path and handed to every manager object built by the public
        /// methods, so all of them talk over the same session.
        /// </summary>
        private IntegrationServerCaller caller;
        /// <summary>
        /// Kept so Dispose can call Disconnect on the same connection that the normal logon opened.
        /// </summary>
        private ConnectionManager connectionManager;
        /// <summary>
        /// Source of the web service URL, credentials and cached session hash; silent logon writes
        /// the new hash back into this object's settings collection.
        /// </summary>
        private DalsaTix.Core.Model.Integration.IntegrationSite integrationSite;
        /// <summary>
        /// Guards Dispose(bool) so the disconnect is attempted at most once after it completes.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Chooses the logon path in the constructor and decides in Dispose whether the session is
        /// disconnected.
        /// </summary>
        private bool isSilentLogOn;
        /// <summary>
        /// Read by GetPassword only when the site has no "EncryptedPassword" setting.
        /// </summary>
        private bool passwordAlreadyEncrypted;

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is ok as we are using only one default parameter")]
        public PerceptiveContentCommunicator(Model.Integration.IntegrationSite integrationSite, bool isSilentLogOn = false, bool passwordAlreadyEncrypted = false)
        {
            // The constructor talks to the server at once, so construction throws if logon fails
            // and no instance is returned in that case.
            this.integrationSite = integrationSite;
            this.isSilentLogOn = isSilentLogOn;
            // With passwordAlreadyEncrypted the plain "Password" setting holds the encrypted text.
            this.passwordAlreadyEncrypted = passwordAlreadyEncrypted;

            // A normal logon opens a session that Dispose later closes; silent logon may reuse a
            // cached hash and is never disconnected by Dispose.
            if (!this.isSilentLogOn)
            {
                this.OpenConnection();
            }
            else
            {
                this.OpenConnectionUsingSilentLogon();
            }
        }

        /// <summary>
        /// Returns the hash from the last logon, or the empty string if none was stored.
        /// </summary>
        public string SessionHash => this.sessionHash;

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method")]
        public ViewIdentityCollection GetViews()
        {
            // Delegates to InternalGetViews, which lists only document-category views.
            return this.InternalGetViews();
        }

        public PerceptivePageData GetDocument(string documentId)
        {
            try
            {
                // Throws a user exception before any server call when no session hash was
                // obtained.
                this.ValidateSession();
                DocumentManager documentManager = new DocumentManager(this.caller);
                return documentManager.GetDocument(documentId);
            }
            catch (Exception ex)
            {
                // The shared handler processes the exception and the bare throw rethrows it with
                // its original stack; every public method here follows the same pattern.
                ExceptionHandler.ProcessException(ex);
                throw;
            }
        }

        public void UpdateDocument(UpdateDocumentInput input, byte[] documentContents, string fileName)
        {
            ArgumentValidator.ValidateForNotNull("input", input);

            try
            {
                this.ValidateSession();

                DocumentManager documentManager = new DocumentManager(this.caller);

                // A fresh document is assembled instead of editing the fetched one. Only Drawer,
                // LocationId, the five Field keys, DocumentType, Name and custom properties are
                // filled, and gaps are taken from the existing document.
                PerceptiveDocument document = new PerceptiveDocument();
                document.Properties = new List<CustomPropertyInstance>();
                document.Info = new DocumentInfo();
                document.Info.Keys = new DocumentKeys();

                // Fetched first because an unchanged location, a missing document type, empty
                // Field keys and an empty name all fall back to its values.
                PerceptiveDocument existingDocument = documentManager.GetDocumentForUpdate(input.PerceptiveContentDocumentId);

                // Without ChangeLocation the document keeps its drawer and location whatever
                // DrawerName or FolderId say.
                if (!input.ChangeLocation)
                {
                    document.Info.Keys.Drawer = existingDocument.Info.Keys.Drawer;
                    document.Info.LocationId = existingDocument.Info.LocationId;
                }
                else
                {
                    // DocumentSourceLocation is cast to the enum; a value matching neither case
                    // leaves Drawer and LocationId as the new DocumentInfo created them.
                    switch ((PerceptiveDocumentLocation)input.DocumentSourceLocation)
                    {
                        case PerceptiveDocumentLocation.Drawer:
                            // Moves when the drawer name differs, ignoring case, or when the
                            // document's LocationId is not its drawer id. So a document whose
                            // location is not the drawer itself is moved into the drawer even when
                            // the names match.
                            if (
                                !existingDocument.Info.Keys.Drawer.Equals(input.DrawerName, StringComparison.OrdinalIgnoreCase)
                                || !existingDocument.Info.Keys.DrawerId.Equals(existingDocument.Info.LocationId, StringComparison.OrdinalIgnoreCase))
                            {
                                document.Info.Keys.Drawer = input.DrawerName;

                                DrawerManager drawerManager = new DrawerManager(this.caller);
                                // The drawer id is resolved by an exact, case-sensitive name match
                                // among the drawers the current user can access.
                                DrawerCollection drawerInformation = drawerManager.GetDrawersUserHasAccessTo();
                                document.Info.LocationId = drawerInformation.FirstOrDefault(x => x.Name == input.DrawerName).Id;
                            }
                            else
                            {
                                document.Info.Keys.Drawer = existingDocument.Info.Keys.Drawer;
                                document.Info.LocationId = existingDocument.Info.LocationId;
                            }

                            break;

                        case PerceptiveDocumentLocation.Folder:
                            // For folders only the ids are compared. On a change the Drawer key is
                            // set to the folder's path from the server, so in this case the key
                            // carries a path rather than a drawer name.
                            if (!existingDocument.Info.LocationId.Equals(input.FolderId, StringComparison.OrdinalIgnoreCase))
                            {
                                document.Info.LocationId = input.FolderId;

                                FolderManager folderManager = new FolderManager(this.caller);
                                string folderPath = folderManager.GetFolderPath(input.FolderId);

                                document.Info.Keys.Drawer = folderPath;
                            }
                            else
                            {
                                document.Info.Keys.Drawer = existingDocument.Info.Keys.Drawer;
                                document.Info.LocationId = existingDocument.Info.LocationId;
                            }

                            break;
                    }
                }

                // Each key is looked up by RuntimeName "Field1" to "Field5". A missing entry gives
                // null and a null value gives the empty string, and UpdateDocumentProperties later
                // replaces both with the existing value, so an input cannot clear a key to empty.
                document.Info.Keys.Field1 = this.GetDocumentProperty("Field1", input.DocumentProperties);
                document.Info.Keys.Field2 = this.GetDocumentProperty("Field2", input.DocumentProperties);
                document.Info.Keys.Field3 = this.GetDocumentProperty("Field3", input.DocumentProperties);
                document.Info.Keys.Field4 = this.GetDocumentProperty("Field4", input.DocumentProperties);
                document.Info.Keys.Field5 = this.GetDocumentProperty("Field5", input.DocumentProperties);

                // Custom properties are sent only when a document type is given; with no type the
                // existing type is kept and the new Properties list stays empty.
                if (!string.IsNullOrWhiteSpace(input.DocumentType))
                {
                    document.Info.Keys.DocumentType = input.DocumentType;

                    foreach (IntegrationData item in input.CustomProperties)
                    {
                        // Items with a null value are left out instead of being sent as empty
                        // properties.
                        if (item.Value != null)
                        {
                            document.Properties.Add(new CustomPropertyInstance().ConvertFrom(item));
                        }
                    }
                }
                else
                {
                    document.Info.Keys.DocumentType = existingDocument.Info.Keys.DocumentType;
                }

                document.Info.Name = input.DocumentName;
                // Must run after the Field keys and Name are assigned, because it fills only those
                // still null or empty.
                this.UpdateDocumentProperties(existingDocument, document.Info);

                documentManager.UpdateDocument(input.PerceptiveContentDocumentId, fileName, document, documentContents);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }
        }

        public void CheckoutDocument(string documentId)
        {
            try
            {
                this.ValidateSession();

                DocumentManager documentManager = new DocumentManager(this.caller);
                documentManager.CheckoutDocument(documentId);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }
        }

        public void UndoCheckoutDocument(string documentId)
        {
            try
            {
                this.ValidateSession();

                DocumentManager documentManager = new DocumentManager(this.caller);
                documentManager.UndoCheckoutDocument(documentId);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }
        }

        public CreateFolderResult CreateFolder(Model.Integration.PerceptiveContent.API.PerceptiveFolder folder, bool suspendJobOnError)
        {
            ArgumentValidator.ValidateForNotNull("folder", folder);

            // Created before the try so that, with suspendJobOnError false, failures can be
            // reported in it instead of thrown.
            CreateFolderResult result = new CreateFolderResult();
            try
            {
                this.ValidateSession();

                // Values are converted in place on the caller's property objects, so the passed
                // folder stays changed even if creation fails.
                foreach (FolderPropertyInstance property in folder.CustomProperties)
                {
                    if (property.Value != null)
                    {
                        // FLAG values become 1 or 0 through UpdateCustomPropertiesOfTypeFlag and
                        // DATE values become Unix timestamps; null values and other types are sent
                        // unchanged.
                        if (property.Type.Equals(PerceptivePropertyType.FLAG))
                        {
                            property.Value = this.UpdateCustomPropertiesOfTypeFlag(property.Value);
                        }

                        if (property.Type.Equals(PerceptivePropertyType.DATE))
                        {
                            property.Value = DateHelper.ConvertDateToUnixTimestamp(property.Value);
                        }
                    }
                }

                FolderManager folderManager = new FolderManager(this.caller);
                result = folderManager.CreateFolder(folder);
            }
            catch (CallFailedException ex)
            {
                // With suspendJobOnError false the server's error code and message go into the
                // result and the exception is swallowed. Because ValidateSession sits inside the
                // try, a missing session is also reported this way and not thrown.
                if (!suspendJobOnError)
                {
                    result.ErrorCode = ex.ErrorCode;
                    result.ErrorMessage = ex.Message;
                }
                else
                {
                    ExceptionHandler.ProcessException(ex);
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Non-server failures fill only the message; ErrorCode keeps whatever a new
                // CreateFolderResult starts with.
                if (!suspendJobOnError)
                {
                    result.ErrorMessage = ex.Message;
                }
                else
                {
                    ExceptionHandler.ProcessException(ex);
                    throw;
                }
            }

            return result;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method")]
        public DrawerCollection GetDrawers()
        {
            var drawers = new DrawerCollection();

            try
            {
                this.ValidateSession();

                DrawerManager drawerManager = new DrawerManager(this.caller);
                // Lists only drawers the current user can access, the same list UpdateDocument
                // uses to resolve drawer ids.
                drawers = drawerManager.GetDrawersUserHasAccessTo();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return drawers;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method")]
        public FolderTypeIdentityCollection GetFolderTypes()
        {
            var folderTypes = new FolderTypeIdentityCollection();

            try
            {
                this.ValidateSession();

                FolderTypeManager folderTypeManager = new FolderTypeManager(this.caller);
                folderTypes = folderTypeManager.GetFolderTypes();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return folderTypes;
        }

        public IntegrationDataCollection GetCustomPropertiesForFolderType(string folderTypeId)
        {
            // The id is checked before the session, so an empty id throws even when a session
            // exists, and throws the argument error rather than the connection error.
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(folderTypeId), folderTypeId);

            var properties = new IntegrationDataCollection();

            try
            {
                this.ValidateSession();

                FolderTypeManager folderTypeManager = new FolderTypeManager(this.caller);
                properties = folderTypeManager.GetCustomProperties(folderTypeId);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return properties;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method")]
        public DocumentTypeIdentityCollection GetDocumentTypes()
        {
            var documentTypes = new DocumentTypeIdentityCollection();

            try
            {
                this.ValidateSession();

                DocumentTypeManager documentTypeManager = new DocumentTypeManager(this.caller);
                documentTypes = documentTypeManager.GetDocumentTypes();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return documentTypes;
        }

        public IntegrationDataCollection GetCustomPropertiesForDocumentType(string documentTypeId)
        {
            // As with folder types, an empty id is rejected before the session is checked.
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(documentTypeId), documentTypeId);

            var properties = new IntegrationDataCollection();

            try
            {
                this.ValidateSession();

                DocumentTypeManager documentTypeManager = new DocumentTypeManager(this.caller);
                properties = documentTypeManager.GetCustomProperties(documentTypeId);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return properties;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method")]
        public CaptureProfileIdentityCollection GetCaptureProfiles()
        {
            var captureProfiles = new CaptureProfileIdentityCollection();

            try
            {
                this.ValidateSession();

                CaptureManager captureManager = new CaptureManager(this.caller);

                ////Query only Learn-Mode Capture profiles
                List<PerceptiveCaptureProfileSummary> result = captureManager.GetAllCaptureProfiles(CaptureSourceType.KtaPro, LearnModeCategoryType.LearnMode);
                foreach (PerceptiveCaptureProfileSummary item in result)
                {
                    // Only the id and name of each summary are kept; other summary fields are
                    // dropped.
                    captureProfiles.Add(new CaptureProfileIdentity()
                    {
                        Id = item.Id,
                        Name = item.Name
                    });
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return captureProfiles;
        }

        public IntegrationDataCollection GetCaptureProfile(string captureProfileId)
        {
            // Stays empty when the profile, its application plan or the plan's dictionary elements
            // are missing, or when no element has mapped fields.
            var properties = new IntegrationDataCollection();

            try
            {
                this.ValidateSession();

                CaptureManager captureManager = new CaptureManager(this.caller);
                CaptureProfile captureProfile = captureManager.GetCaptureProfile(captureProfileId);

                if (captureProfile != null && captureProfile.ApplicationPlan != null)
                {
                    ApplicationPlanManager applicationPlanManager = new ApplicationPlanManager(this.caller);
                    // The profile carries only a reference to its plan, so the full plan is
                    // fetched by id to reach its dictionary elements.
                    ApplicationPlan applicationPlan = applicationPlanManager.GetApplicationPlan(captureProfile.ApplicationPlan.Id);

                    if (applicationPlan != null && applicationPlan.DictionaryElements != null)
                    {
                        foreach (ApplicationPlanDictionaryElement item in applicationPlan.DictionaryElements)
                        {
                            if (item.MappedFields != null && item.MappedFields.Count > 0)
                            {
                                // One entry is added per mapped field, so an element with two
                                // mapped fields yields two entries that share the element name.
                                foreach (ApplicationPlanMappedField mappedField in item.MappedFields)
                                {
                                    // A field mapped to a custom property is described from that
                                    // property, with the element's name in Description. A property
                                    // the server does not return is dropped from the result.
                                    if (!string.IsNullOrWhiteSpace(mappedField.PropertyId))
                                    {
                                        // A new manager and one server lookup are made per
                                        // property-mapped field, so n such fields cost n calls.
                                        PropertyTypeManager propertyTypeManager = new PropertyTypeManager(this.caller);
                                        CustomProperty customProperty = propertyTypeManager.GetCustomProperty(mappedField.PropertyId);

                                        if (customProperty != null)
                                        {
                                            properties.Add(new IntegrationData
                                            {
                                                Name = customProperty.Name,
                                                Type = customProperty.PropertyType,
                                                RuntimeName = customProperty.Id,
                                                Required = customProperty.Required,
                                                Description = item.Name
                                            });
                                        }
                                    }
                                    else
                                    {
                                        // Fields without a property id use the element name as
                                        // Name and the field key as Type; RuntimeName gets the
                                        // blank PropertyId as it is.
                                        properties.Add(new IntegrationData
                                        {
                                            Name = item.Name,
                                            Type = mappedField.FieldKey,
                                            RuntimeName = mappedField.PropertyId
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return properties;
        }

        public IntegrationDataCollection GetCustomProperties(string documentTypeId)
        {
            var properties = new IntegrationDataCollection();

            try
            {
                this.ValidateSession();

                // A blank id, or the single fixed id tested here, switches to the full set of
                // custom properties from the property-type manager instead of those of one
                // document type.
                if (!string.IsNullOrWhiteSpace(documentTypeId) && documentTypeId != "C7A90F8D8BC84E71BDAA8B7C50EF7632")
                {
                    DocumentTypeManager documentTypeManager = new DocumentTypeManager(this.caller);
                    properties = documentTypeManager.GetCustomProperties(documentTypeId);
                }
                else
                {
                    PropertyTypeManager propertyTypeManager = new PropertyTypeManager(this.caller);
                    properties = propertyTypeManager.GetCustomProperties();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return properties;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "vsl is Perceptive word")]
        public StringCollection FindDocuments(string viewId, string vslText)
        {
            // Stays null, not empty, when the caller has no session hash or the view run returns
            // nothing.
            StringCollection documentIds = null;

            try
            {
                this.ValidateSession();

                // A second check, this time on the caller's own hash; when it is blank no view is
                // run and null is returned.
                if (!string.IsNullOrWhiteSpace(this.caller.SessionHash))
                {
                    ViewParameters viewParameters = new ViewParameters();
                    viewParameters.VslText = vslText;

                    if (string.IsNullOrWhiteSpace(viewId))
                    {
                        // When no view id is given, the search runs against "SysDocumentsAll";
                        // vslText is passed through unchanged as the view parameter.
                        viewId = "SysDocumentsAll";
                    }
                    
                    ViewManager viewManager = new ViewManager(this.caller);
                    View view = viewManager.GetViewDetails(viewId, ViewCategory.DOCUMENT);

                    if (view != null)
                    {
                        // When the view has a column named exactly "Document ID", only that column
                        // is selected, so each row yields one field, the id. SingleOrDefault
                        // throws if two columns carry that name.
                        ViewColumn viewColumn = view.Columns.SingleOrDefault(item => item.Name == "Document ID");

                        if (viewColumn != null)
                        {
                            ViewColumnSelector viewColumnSelector = new ViewColumnSelector();
                            viewColumnSelector.Id = viewColumn.ColumnId;

                            viewParameters.ColumnSelectors.Add(viewColumnSelector);
                        }
                    }

                    // If the view or the column is missing, no selector is added and the view
                    // still runs; the loop below then collects every returned field of every row.
                    ViewResults viewResults = viewManager.RunView(ViewCategory.DOCUMENT, viewId, viewParameters);

                    if (viewResults != null)
                    {
                        documentIds = new StringCollection();

                        foreach (ViewResultRow resultRow in viewResults.ResultRows)
                        {
                            for (int index = 0; index < resultRow.Fields.Count; index++)
                            {
                                documentIds.Add(resultRow.Fields[index].Value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return documentIds;
        }

        public AddDocumentResult AddDocument(AddDocumentInput addDocumentInput, byte[] data, string fileName)
        {
            ArgumentValidator.ValidateForNotNull("addDocumentInput", addDocumentInput);

            try
            {
                this.ValidateSession();
                AddDocumentResult result;

                // Without a capture profile, GetPerceptiveDocument converts the input and it is
                // stored directly with its versioning and overwrite options. With a profile, all
                // values are flattened into name/value string pairs and sent through the profile,
                // and only the new id is returned.
                if (string.IsNullOrWhiteSpace(addDocumentInput.CaptureProfileId))
                {
                    DocumentManager documentManager = new DocumentManager(this.caller);
                    // VersionControl is cast from the input's value to the versioning enum.
                    result = documentManager.AddDocument(addDocumentInput.GetPerceptiveDocument(), data, fileName, (PerceptiveDocumentVersioningState)addDocumentInput.VersionControl, addDocumentInput.Overwrite);
                }
                else
                {
                    CaptureManager captureManager = new CaptureManager(this.caller);
                    var documentProperties = new List<KeyValuePair<string, string>>();

                    // Document properties are keyed by Name and stringified as they are; a null
                    // value becomes the empty string.
                    foreach (IntegrationData metadata in addDocumentInput.DocumentProperties)
                    {
                        var pair = new KeyValuePair<string, string>(metadata.Name, metadata.Value != null ? metadata.Value.ToString() : string.Empty);
                        documentProperties.Add(pair);
                    }

                    // Custom properties are keyed by Description instead. GetCaptureProfile fills
                    // Description with the dictionary element name for property-mapped fields.
                    foreach (IntegrationData metadata in addDocumentInput.CustomProperties)
                    {
                        if (metadata.Type.Equals("Date", StringComparison.OrdinalIgnoreCase))
                        {
                            // Dates are normalised through VariableConverter and written in
                            // invariant culture as a four-digit year, then two-digit month and day
                            // joined by hyphens; a null result becomes empty.
                            var dateValue = VariableConverter.ConvertVariableValue(metadata.Value, VariableType.Date);
                            var pair = new KeyValuePair<string, string>(metadata.Description, dateValue != null ? Convert.ToDateTime(dateValue, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : string.Empty);
                            documentProperties.Add(pair);
                        }
                        else if (metadata.Type.Equals("Flag", StringComparison.OrdinalIgnoreCase))
                        {
                            // The value is first parsed with Convert.ToBoolean, so only "True" or
                            // "False" in any case, a bool or null, which counts as false, get
                            // through. Other strings throw and reach the catch, and the bool is
                            // then formatted by VariableConverter with the options given.
                            var flagValue = VariableConverter.ConvertVariableValue(Convert.ToBoolean(metadata.Value, CultureInfo.InvariantCulture), VariableType.Bool, null, null, false, false, true);
                            var pair = new KeyValuePair<string, string>(metadata.Description, flagValue != null ? flagValue.ToString() : string.Empty);
                            documentProperties.Add(pair);
                        }
                        else
                        {
                            var pair = new KeyValuePair<string, string>(metadata.Description, metadata.Value != null ? metadata.Value.ToString() : string.Empty);
                            documentProperties.Add(pair);
                        }
                    }

                    // Only the document id is set on the result of the capture route.
                    result = new AddDocumentResult()
                    {
                        PerceptiveContentDocumentId = captureManager.AddDocumentUsingCaptureProfile(addDocumentInput.FolderId, addDocumentInput.DocumentName, documentProperties, addDocumentInput.CaptureProfileId, data, fileName)
                    };
                }

                return result;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }
        }

        public void CheckinDocument(CheckinDocumentInput documentCheckIn)
        {
            ArgumentValidator.ValidateForNotNull("documentCheckIn", documentCheckIn);

            try
            {
                this.ValidateSession();

                // Only Comments is copied from the input into the check-in data; the document id
                // goes to the manager separately.
                DocumentCheckIn checkInData = new DocumentCheckIn
                {
                    Comments = documentCheckIn.Comments
                };

                DocumentManager documentManager = new DocumentManager(this.caller);
                documentManager.CheckInDocument(documentCheckIn.DocumentId, checkInData);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method")]
        public DocumentViewerUrlSettings GetDocumentViewerUrlSettings()
        {
            var settings = new DocumentViewerUrlSettings();

            try
            {
                this.ValidateSession();

                // Settings are matched by name ignoring case; a missing setting yields the empty
                // string, not null.
                settings.URL = this.GetValueFromSettingsBasedOnKey(this.integrationSite.IntegrationSiteSettings, "DocumentViewerUrl");
                settings.UserName = this.GetValueFromSettingsBasedOnKey(this.integrationSite.IntegrationSiteSettings, "DocumentViewerUserName");
                settings.ViewId = this.GetValueFromSettingsBasedOnKey(this.integrationSite.IntegrationSiteSettings, "ViewID");
                // After a silent logon this is the same hash that was stored in the site's
                // "SessionHash" setting.
                settings.SessionHash = this.sessionHash;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }
            return settings;
        }

        public void DeleteDocument(string documentId)
        {
            try
            {
                this.ValidateSession();

                DocumentManager documentManager = new DocumentManager(this.caller);
                documentManager.DeleteDocument(documentId);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Only a connection from a normal logon is closed, and only on an explicit
                // Dispose; silent-logon sessions and finalizer-style calls skip the disconnect.
                if (disposing && !this.isSilentLogOn)
                {
                    if (this.connectionManager != null)
                    {
                        this.DeleteConnection();
                    }
                }

                // Also set when the disconnect is skipped. If Disconnect throws, this line is not
                // reached, so a later Dispose tries again.
                this.disposed = true;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method")]
        private ViewIdentityCollection InternalGetViews()
        {
            var views = new ViewIdentityCollection();

            try
            {
                this.ValidateSession();

                ViewManager viewManager = new ViewManager(this.caller);
                // Only document-category views are listed, each reduced to its id and name.
                foreach (View item in viewManager.GetAllViews(ViewCategory.DOCUMENT))
                {
                    ViewIdentity info = new ViewIdentity();
                    info.Id = item.Id;
                    info.Name = item.Name;
                    views.Add(info);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return views;
        }

        private void OpenConnection()
        {
            // Credentials are read before the caller is built, so missing settings fail before any
            // network call.
            NetworkCredential credential = this.GetIntegrationServerCredentials();

            // A new caller is created on every logon for the site's web service URL, with UTF-8
            // encoding.
            this.caller = new IntegrationServerCaller(this.integrationSite.WebServiceUrl, PerceptiveContentConstants.Encoding.UTF_8);

            try
            {
                this.connectionManager = new ConnectionManager(this.caller);
                this.connectionManager.Connect(credential.UserName, credential.Password);
                // The hash is read from the caller after Connect, and it is this value that
                // ValidateSession later checks.
                this.sessionHash = this.caller.SessionHash;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }
        }

        private void OpenConnectionUsingSilentLogon()
        {
            try
            {
                // Looked up ignoring case; a missing setting and an empty value both mean no
                // cached session.
                string cachedSessionHash = this.GetValueFromSettingsBasedOnKey(this.integrationSite.IntegrationSiteSettings, "SessionHash");
                if (string.IsNullOrEmpty(cachedSessionHash))
                {
                    ////if there is no Session Hash then OpenConnection()
                    this.OpenConnection();
                    // The new hash is added as a setting to the in-memory site so that a later
                    // silent logon can reuse it.
                    this.integrationSite.IntegrationSiteSettings.Add(new Model.Integration.IntegrationSiteSetting
                    {
                        Name = "SessionHash",
                        Value = this.sessionHash
                    });
                }
                else
                {
                    ////perform silent logon using session hash
                    this.InternalOpenConnectionUsingSilentLogon(cachedSessionHash);
                    // Stores whatever hash the silent logon ended with, whether the cached one or
                    // a replacement.
                    this.integrationSite.IntegrationSiteSettings.UpdateSettingValue("SessionHash", this.sessionHash);
                }

                ////if there is difference in sesion hash, update value in site settings and integration site
                if (this.sessionHash != cachedSessionHash)
                {
                    var integrationWriter = new IntegrationWriter();
                    integrationWriter.UpdateIntegrationSite(true, this.integrationSite);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }
        }

        private void InternalOpenConnectionUsingSilentLogon(string cachedSessionHash)
        {
            NetworkCredential credential = this.GetIntegrationServerCredentials();

            this.caller = new IntegrationServerCaller(this.integrationSite.WebServiceUrl, PerceptiveContentConstants.Encoding.UTF_8);

            try
            {
                this.connectionManager = new ConnectionManager(this.caller);
                // Credentials are sent along with the cached hash; the hash the caller holds
                // afterwards is compared with the cached one by the method above.
                this.connectionManager.SilentLogOn(credential.UserName, credential.Password, cachedSessionHash);
                this.sessionHash = this.caller.SessionHash;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }
        }

        private void DeleteConnection()
        {
            try
            {
                // Failures are rethrown, which leaves disposed false in Dispose.
                this.connectionManager.Disconnect();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }
        }

        private void ValidateSession()
        {
            // Checks only that a hash was obtained, not that the server still accepts it.
            if (string.IsNullOrWhiteSpace(this.sessionHash))
            {
                throw ExceptionHandler.CreateUserException(PerceptiveContentConstants.Error.ConnectionIsNotEstablished, null);
            }
        }

        private NetworkCredential GetIntegrationServerCredentials()
        {
            // Requires a setting named exactly "Username", matched case-sensitively unlike
            // GetValueFromSettingsBasedOnKey; the password comes from GetPassword.
            NetworkCredential credential = new NetworkCredential
            {
                UserName = this.integrationSite.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "Username").Value,
                Password = this.GetPassword(this.integrationSite)
            };

            return credential;
        }

        private string GetPassword(DalsaTix.Core.Model.Integration.IntegrationSite site)
        {
            // An "EncryptedPassword" setting wins and is always decrypted. Otherwise "Password" is
            // used, decrypted only when passwordAlreadyEncrypted is set, and with neither setting
            // the empty string is returned.
            var encryptedPasswordSetting = site.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "EncryptedPassword");
            if (encryptedPasswordSetting != null)
            {
                // The AES salt is derived from the site's identity id and is used together with
                // the global security key.
                string salt = PasswordEncryption.GetAesSaltValue(site.Identity.Id);
                return PasswordEncryption.Decrypt(encryptedPasswordSetting.Value, salt, GlobalSettings.SecurityKey);
            }
            else
            {
                var defaultPasswordSetting = site.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "Password");
                if (defaultPasswordSetting != null)
                {
                    return this.passwordAlreadyEncrypted
                        ? PasswordEncryption.Decrypt(defaultPasswordSetting.Value, PasswordEncryption.GetAesSaltValue(site.Identity.Id), GlobalSettings.SecurityKey)
                        : defaultPasswordSetting.Value;
                }
            }

            return string.Empty;
        }

        private string GetDocumentProperty(string propertyName, IntegrationDataCollection documentProperties)
        {
            // Matches RuntimeName exactly, and the first match wins on duplicates. A present entry
            // with a null Value converts to the empty string, which UpdateDocumentProperties then
            // treats as unset.
            var data = documentProperties.FirstOrDefault(x => x.RuntimeName == propertyName);

            if (data != null)
            {
                return Convert.ToString(data.Value, CultureInfo.InvariantCulture);
            }

            return null;
        }

        private string GetValueFromSettingsBasedOnKey(IntegrationSiteSettingCollection integrationSiteSettings, string key)
        {
            // Comparing upper-invariant forms makes the match case-insensitive, and the first
            // match wins. A missing key gives the empty string, while a setting whose Value is
            // null returns null.
            var setting = integrationSiteSettings.FirstOrDefault(x => x.Name.ToUpperInvariant() == key.ToUpperInvariant());
            string value = string.Empty;

            if (setting != null)
            {
                value = setting.Value;
            }

            return value;
        }

        private object UpdateCustomPropertiesOfTypeFlag(object value)
        {
            if (value != null)
            {
                // For example "1", "true" and "TRUE" give 1, while "0", "yes" and "False" give 0;
                // a null value is returned as null.
                if (value.ToString().Equals("1", StringComparison.OrdinalIgnoreCase)
                    || value.ToString().Equals("True", StringComparison.OrdinalIgnoreCase))
                {
                    value = 1;
                }
                else
                {
                    value = 0;
                }
            }

            return value;
        }

        /// <summary>
        /// Fills each Field key and Name from the existing document when the new value is null or
        /// empty; whitespace-only values count as set and are kept as given.
        /// </summary>
        private void UpdateDocumentProperties(PerceptiveDocument existingDocument, DocumentInfo documentInfo)
        {
            ////If the document properties are not set, pichup the values from existing document
            if (string.IsNullOrEmpty(documentInfo.Keys.Field1))
            {
                documentInfo.Keys.Field1 = existingDocument.Info.Keys.Field1;
            }

            if (string.IsNullOrEmpty(documentInfo.Keys.Field2))
            {
                documentInfo.Keys.Field2 = existingDocument.Info.Keys.Field2;
            }

            if (string.IsNullOrEmpty(documentInfo.Keys.Field3))
            {
                documentInfo.Keys.Field3 = existingDocument.Info.Keys.Field3;
            }

            if (string.IsNullOrEmpty(documentInfo.Keys.Field4))
            {
                documentInfo.Keys.Field4 = existingDocument.Info.Keys.Field4;
            }

            if (string.IsNullOrEmpty(documentInfo.Keys.Field5))
            {
                documentInfo.Keys.Field5 = existingDocument.Info.Keys.Field5;
            }

            ////Pickup the Document Name from exisitng document, if not specified.
            if (string.IsNullOrEmpty(documentInfo.Name))
            {
                documentInfo.Name = existingDocument.Info.Name;
            }
        }
    }
}
