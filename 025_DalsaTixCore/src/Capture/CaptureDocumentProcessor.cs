namespace DalsaTix.Core.Capture
{
  using System;
  using System.Collections.Generic;
  using System.Data.SqlClient;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using Agility.Common.Validation;
  using DalsaTix.Azure.Common;
  using DalsaTix.Common;
  using DalsaTix.Common.Utilities;
  using DalsaTix.Core.Model.Capture;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Model.Forms.Events;
  using DalsaTix.Core.Model.Resources;
  using DalsaTix.Core.Resource;
  using DalsaTix.Core.TransformationServer;
  using DalsaTix.Core.Users;
  using DalsaTix.Integration.Common;
  using Galtarix.CEBPM.DataLayer.Api;
  using Galtarix.TaldeRo.DocumentServices;

  using DLDocument = Galtarix.CEBPM.ThinClient.DocumentServices.Document;
  using DLFolder = Galtarix.CEBPM.ThinClient.DocumentServices.Folder;
  using FolderSearchCriteria = DalsaTix.Core.Model.Capture.FolderSearchCriteria;

  /// <summary>
  /// Reads and manages captured Documents
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
  public partial class CaptureDocumentProcessor : CaptureProcessor
  {
    private bool getDocFolTypesFromCacheForValidationPurpose;

    public CaptureDocumentProcessor()
    {
      // By default, document and folder types are not taken from the cache for validation.
      this.getDocFolTypesFromCacheForValidationPurpose = false;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Fol", Justification = "needed")]
    public CaptureDocumentProcessor(bool getDocFolTypesFromCache)
    {
      // The caller decides whether document and folder types used for validation come from the
      // cache.
      this.getDocFolTypesFromCacheForValidationPurpose = getDocFolTypesFromCache;
    }

    /// <summary>
    /// get Document ext from its Mime Content type.
    /// </summary>
    /// <param name="mimeType">Mime content type</param>
    /// <returns>returns Extension</returns>
    public static string GetDefaultExtension(string mimeType)
    {
      string extension;

      // The registry's MIME database is tried first; a missing key, a missing "Extension" value,
      // or a blank value all leave the extension empty, which sends the lookup to MimeAssistant.
      using (var openSubKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("MIME\\Database\\Content Type\\" + mimeType, false))
      {
        var val = openSubKey != null ? openSubKey.GetValue("Extension", null) : null;
        extension = val != null ? val.ToString() : string.Empty;
      }

      // Whitespace counts as not found, so a registry value of "  " still falls back to
      // MimeAssistant rather than being returned.
      if (string.IsNullOrWhiteSpace(extension))
      {
        extension = MimeAssistant.GetFileExtension(mimeType);
      }

      return extension;
    }

    /// <summary>
    /// Performs fuzzy database search [only local database]
    /// </summary>
    /// <param name="sessionId">session Id</param>
    /// <param name="databaseIdentity">database identity</param>
    /// <param name="query">search query</param>
    /// <param name="documentTypeIdentity">document type identity</param>
    /// <returns>returns search result</returns>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sessionId", Justification = "Ok")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "query", Justification = "Ok")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "databaseIdentity", Justification = "Ok")]
    public SearchResult SearchFuzzyDatabase(string sessionId, FuzzyDatabaseIdentity databaseIdentity, SearchQuery query, DocumentTypeIdentity documentTypeIdentity)
    {
      ArgumentValidator.ValidateForNotNull("databaseIdentity", databaseIdentity);
      ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
      ArgumentValidator.ValidateForNotNull("query", query);
      // The session is validated after the arguments, so a null argument is reported before any
      // session error.
      SessionValidator.Validate(ref sessionId);

      SearchResult result = new SearchResult();

      CaptureConfigurationReader reader = new CaptureConfigurationReader();
      // When no database name is given, nothing is looked up and the caller gets an empty
      // SearchResult with no field mappings.
      if (!string.IsNullOrEmpty(databaseIdentity.Name))
      {
        FuzzyDatabase database = reader.GetFuzzyDatabaseForDocumentType(documentTypeIdentity, databaseIdentity);

        // Only Local and Remote are handled; any other type keeps the empty SearchResult created
        // above, but the database fields are still added to it below.
        switch (database.FuzzyDatabaseType)
        {
          case FuzzyDatabaseType.Local:
            TransformationServerCommunicator communicator = new TransformationServerCommunicator();
            result = communicator.GetSearchResultsFromLocalFuzzyDatabase(databaseIdentity, database, query, documentTypeIdentity);
            break;
          case FuzzyDatabaseType.Remote:
            result = InternalGetSearchResultsFromRemoteFuzzyDatabase(databaseIdentity, database, query);
            break;
        }

        //// add fields to result
        database.Fields.ForEach(field =>
        {
          FuzzyDatabaseFieldMapping fieldMapping = new FuzzyDatabaseFieldMapping();
          fieldMapping.DatabaseField = field;
          result.FieldMappingCollection.Add(fieldMapping);
        });
      }

      return result;
    }

    /// <summary>
    ///	This method gets the fields for virtual documents
    /// </summary>
    /// <param name="sessionId">
    /// Session Id for login user
    /// </param>
    /// <param name="reportingData">
    /// Reporting Data object. If some query is getting executed. Also, this parameter is optional and can be null
    /// </param>
    /// <param name="captureObject">
    /// The CaptureObject entity for which Fields are needed to be returned
    /// </param>
    /// <param name="fieldIdentities">
    /// RuntimeFieldsIdentity of Fields for which details are required
    /// </param>    
    /// <param name="resourceIdentity">
    /// The Resource Identity on which security check should be performed. Pass null to skip the security check.
    /// </param>
    /// <param name="associatedGroups">
    /// The Associated Groups of the Resource (Has Security Check if resource identity has been passed). Pass null to skip the security check.
    /// </param>
    /// <returns>
    /// List of Document field value including their complete details
    /// </returns>
    /// <exception cref="SessionInvalidException">
    /// Thrown if the session is invalid
    /// </exception>
    /// <exception cref="SessionExpiredException">
    /// Thrown if the session has expired
    /// </exception>
    /// <exception cref="EnvironmentNotFoundException">
    /// Thrown if the session does not have an environment o which the user is connected
    /// </exception>
    public DocumentFieldValueCollection GetDocumentFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentityCollection fieldIdentities, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedGroups, IDocument dlDoc)
    {
      DocumentFieldValueCollection valueCollection = new DocumentFieldValueCollection();

      // The session is validated even when there is nothing to read, so an invalid or expired
      // session throws before the null checks below.
      ResourceIdentity sessionResourceIdentity = SessionValidator.Validate(ref sessionId);
      // A null capture object or null identity collection returns an empty collection rather than
      // throwing.
      if (captureObject != null && fieldIdentities != null)
      {
        FieldGroupCollection fieldGroups = null;
        // Field groups and associated groups are loaded only when a security check is required;
        // otherwise both stay as passed in, and fieldGroups stays null.
        bool requiresSecurityCheck = IsSecurityCheckRequired(sessionId, resourceIdentity, null);
        if (requiresSecurityCheck)
        {
          fieldGroups = this.GetDocumentOrFolderFieldGroups(sessionId, captureObject, true, reportingData);

          // Groups supplied by the caller are used as they are; they are fetched only when the
          // caller passed none or an empty collection.
          if (associatedGroups == null || associatedGroups.Count == 0)
          {
            // With no usable resource identity, the session's own resource is used, so groups are
            // read for the logged-in user.
            if (resourceIdentity == null || string.IsNullOrEmpty(resourceIdentity.Id))
            {
              resourceIdentity = sessionResourceIdentity;
            }

            ResourceReader reader = new ResourceReader();
            associatedGroups = reader.GetRuntimeAssociatedGroups(resourceIdentity);
          }
        }

        foreach (RuntimeFieldIdentity fieldIdentity in fieldIdentities)
        {
          // A field given only by name has its Id filled in from the loaded field groups. The
          // match ignores case through ToUpperInvariant, so "Amount" matches "AMOUNT", and the
          // first match across all groups wins.
          if (string.IsNullOrEmpty(fieldIdentity.Id) && fieldGroups != null)
          {
            CaptureField matchedField = (from fieldGroup in fieldGroups from captureField in fieldGroup.Fields select new { fieldGroup, captureField }).Where(pair => pair.captureField.Name.ToUpperInvariant() == fieldIdentity.Name.ToUpperInvariant()).Select(pair => pair.captureField).FirstOrDefault();
            if (matchedField != null)
            {
              // This writes the Id onto the caller's RuntimeFieldIdentity, so the caller's
              // collection carries resolved Ids after the call.
              fieldIdentity.Id = matchedField.Identity.Id;
            }
          }

          // Values are added in the same order as fieldIdentities, one value per identity.
          DocumentFieldValue fieldValue = this.ApplySecurityCheckAndGetDocumentFieldValue(sessionId, reportingData, captureObject, fieldIdentity, resourceIdentity, fieldGroups, associatedGroups, sessionResourceIdentity, dlDoc);
          valueCollection.Add(fieldValue);
        }
      }

      return valueCollection;
    }

    /// <summary>
    /// <para>
    /// This method gets the fields for virtual documents
    /// </para>
    /// </summary>
    /// <param name="sessionId">
    /// Session Id for login user
    /// </param>
    /// <param name="reportingData">
    /// Reporting Data object. If some query is getting executed. Also, this parameter is optional and can be null
    /// </param>
    /// <param name="captureObject">
    /// The CaptureObject entity for which Fields are needed to be returned
    /// </param>
    /// <param name="fieldIdentities">
    /// RuntimeFieldsIdentity of Fields for which details are required
    /// </param>    
    /// <param name="resourceIdentity">
    /// The Resource Identity on which security check should be performed. Pass null to skip the security check.
    /// </param>
    /// <param name="associatedGroups">
    /// The Associated Groups of the Resource (Has Security Check if resource identity has been passed). Pass null to skip the security check.
    /// </param>
    /// <returns>
    /// List of Document field value including their complete details
    /// </returns>
    /// <exception cref="SessionInvalidException">
    /// Thrown if the session is invalid
    /// </exception>
    /// <exception cref="SessionExpiredException">
    /// Thrown if the session has expired
    /// </exception>
    /// <exception cref="EnvironmentNotFoundException">
    /// Thrown if the session does not have an environment o which the user is connected
    /// </exception>
    public DocumentFieldValueCollection GetDocumentFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentityCollection fieldIdentities, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedGroups)
    {
      DocumentFieldValueCollection valueCollection = new DocumentFieldValueCollection();

      // The session is validated first, so a bad session throws even when the other arguments are
      // null.
      ResourceIdentity sessionResourceIdentity = SessionValidator.Validate(ref sessionId);
      if (captureObject != null && fieldIdentities != null)
      {
        FieldGroupCollection fieldGroups = null;
        bool requiresSecurityCheck = IsSecurityCheckRequired(sessionId, resourceIdentity, null);
        if (requiresSecurityCheck)
        {
          fieldGroups = this.GetDocumentOrFolderFieldGroups(sessionId, captureObject, true, reportingData);

          if (associatedGroups == null || associatedGroups.Count == 0)
          {
            if (resourceIdentity == null || string.IsNullOrEmpty(resourceIdentity.Id))
            {
              resourceIdentity = sessionResourceIdentity;
            }

            ResourceReader reader = new ResourceReader();
            associatedGroups = reader.GetRuntimeAssociatedGroups(resourceIdentity);
          }
        }

        // When no field groups were loaded, the identities are populated from the capture object
        // instead, before the name-to-Id lookup in the loop.
        if (fieldGroups == null || fieldGroups.Count == 0)
        {
          this.PopulateRuntimeFieldIdentitiesIfRequired(fieldIdentities, captureObject, null, null);
        }

        foreach (RuntimeFieldIdentity fieldIdentity in fieldIdentities)
        {
          // A field given only by name has its Id resolved by a case-insensitive name match
          // against the field groups; the first match wins, and the Id is written back onto the
          // caller's identity.
          if (string.IsNullOrEmpty(fieldIdentity.Id))
          {
            CaptureField matchedField = (from fieldGroup in fieldGroups from captureField in fieldGroup.Fields select new { fieldGroup, captureField }).Where(pair => pair.captureField.Name.ToUpperInvariant() == fieldIdentity.Name.ToUpperInvariant()).Select(pair => pair.captureField).FirstOrDefault();
            if (matchedField != null)
            {
              fieldIdentity.Id = matchedField.Identity.Id;
            }
          }

          // This overload has no IDocument argument, so the value is read through the variant that
          // applies the security check only if required.
          DocumentFieldValue fieldValue = this.ApplySecurityCheckIfRequiredAndGetDocumentFieldValue(sessionId, reportingData, captureObject, fieldIdentity, resourceIdentity, fieldGroups, associatedGroups, sessionResourceIdentity);
          valueCollection.Add(fieldValue);
        }
      }

      return valueCollection;
    }

    /// <summary>
    ///	<para>
    /// This method gets the fields for virtual folders
    /// </para>
    /// </summary>
    /// <param name="sessionId">
    /// Session Id for login user
    /// </param>
    /// <param name="reportingData">
    /// Reporting Data object. If some query is getting executed. Also, this parameter is optional and can be null
    /// </param>
    /// <param name="captureObject">
    /// The CaptureObject entity for which Fields are needed to be returned
    /// </param>
    /// <param name="fieldIdentities">
    /// RuntimeFieldsIdentity of Fields for which details are required
    /// </param>    
    /// <param name="resourceIdentity">
    /// The Resource Identity on which security check should be performed. Pass null to skip the security check.
    /// </param>
    /// <param name="associatedGroups">
    /// The Associated Groups of the Resource (Has Security Check if resource identity has been passed). Pass null to skip the security check.
    /// </param>
    /// <returns>
    /// List of Folder field value including their complete details
    /// </returns>
    /// <exception cref="SessionInvalidException">
    /// Thrown if the session is invalid
    /// </exception>
    /// <exception cref="SessionExpiredException">
    /// Thrown if the session has expired
    /// </exception>
    /// <exception cref="EnvironmentNotFoundException">
    /// Thrown if the session does not have an environment o which the user is connected
    /// </exception>
    public FolderFieldValueCollection GetFolderFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentityCollection fieldIdentities, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedGroups)
    {
      FolderFieldValueCollection valueCollection = new FolderFieldValueCollection();

      // The session is validated first; a null capture object or null identity collection then
      // returns an empty collection.
      ResourceIdentity sessionResourceIdentity = SessionValidator.Validate(ref sessionId);
      if (captureObject != null && fieldIdentities != null)
      {
        FieldGroupCollection fieldGroups = null;
        bool requiresSecurityCheck = IsSecurityCheckRequired(sessionId, resourceIdentity, null);
        if (requiresSecurityCheck)
        {
          // Passing false asks for folder field groups rather than document field groups.
          fieldGroups = this.GetDocumentOrFolderFieldGroups(sessionId, captureObject, false, reportingData);

          // Caller-supplied groups are kept; they are fetched only when none or an empty
          // collection is passed, and then for the session's resource if no resource identity is
          // given.
          if (associatedGroups == null || associatedGroups.Count == 0)
          {
            if (resourceIdentity == null || string.IsNullOrEmpty(resourceIdentity.Id))
            {
              resourceIdentity = sessionResourceIdentity;
            }

            ResourceReader reader = new ResourceReader();
            associatedGroups = reader.GetRuntimeAssociatedGroups(resourceIdentity);
          }
        }

        // When no field groups are available, the identities are populated from the capture object
        // before the loop resolves names to Ids.
        if (fieldGroups == null || fieldGroups.Count == 0)
        {
          this.PopulateRuntimeFieldIdentitiesIfRequired(fieldIdentities, captureObject, null, null);
        }

        foreach (RuntimeFieldIdentity fieldIdentity in fieldIdentities)
        {
          if (string.IsNullOrEmpty(fieldIdentity.Id))
          {
            CaptureField matchedField = (from fieldGroup in fieldGroups from captureField in fieldGroup.Fields select new { fieldGroup, captureField }).Where(pair => pair.captureField.Name.ToUpperInvariant() == fieldIdentity.Name.ToUpperInvariant()).Select(pair => pair.captureField).FirstOrDefault();
            if (matchedField != null)
            {
              fieldIdentity.Id = matchedField.Identity.Id;
            }
          }

          // Results keep the order of fieldIdentities, and any Id resolved by name stays set on
          // the caller's identity.
          FolderFieldValue fieldValue = this.ApplySecurityCheckIfRequiredAndGetFolderFieldValue(sessionId, reportingData, captureObject, fieldIdentity, resourceIdentity, fieldGroups, associatedGroups, sessionResourceIdentity);
          valueCollection.Add(fieldValue);
        }
      }

      return valueCollection;
    }

    /// <summary>
    /// <para>
    /// This method gets the fields for virtual folders
    /// </para>
    /// </summary>
    /// <param name="sessionId">
    /// Session Id for login user
    /// </param>
    /// <param name="reportingData">
    /// Reporting Data object. If some query is getting executed. Also, this parameter is optional and can be null
    /// </param>
    /// <param name="captureObject">
    /// The CaptureObject entity for which Fields are needed to be returned
    /// </param>
    /// <param name="fieldIdentities">
    /// RuntimeFieldsIdentity of Fields for which details are required
    /// </param>    
    /// <param name="resourceIdentity">
    /// The Resource Identity on which security check should be performed. Pass null to skip the security check.
    /// </param>
    /// <param name="associatedGroups">
    /// The Associated Groups of the Resource (Has Security Check if resource identity has been passed). Pass null to skip the security check.
    /// </param>
    /// <returns>
    /// List of Folder field value including their complete details
    /// </returns>
    /// <exception cref="SessionInvalidException">
    /// Thrown if the session is invalid
    /// </exception>
    /// <exception cref="SessionExpiredException">
    /// Thrown if the session has expired
    /// </exception>
    /// <exception cref="EnvironmentNotFoundException">
    /// Thrown if the session does not have an environment o which the user is connected
    /// </exception>
    public FolderFieldValueCollection GetFolderFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentityCollection fieldIdentities, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedGroups, IFolder dlFolder)
    {
      FolderFieldValueCollection valueCollection = new FolderFieldValueCollection();

      // The session is validated first; null inputs then return an empty collection.
      ResourceIdentity sessionResourceIdentity = SessionValidator.Validate(ref sessionId);
      if (captureObject != null && fieldIdentities != null)
      {
        FieldGroupCollection fieldGroups = null;
        bool requiresSecurityCheck = IsSecurityCheckRequired(sessionId, resourceIdentity, null);
        if (requiresSecurityCheck)
        {
          // Folder field groups are loaded only when a security check is required.
          fieldGroups = this.GetDocumentOrFolderFieldGroups(sessionId, captureObject, false, reportingData);

          // Groups are fetched here only when the caller supplied none; a missing resource
          // identity falls back to the session's resource.
          if (associatedGroups == null || associatedGroups.Count == 0)
          {
            if (resourceIdentity == null || string.IsNullOrEmpty(resourceIdentity.Id))
            {
              resourceIdentity = sessionResourceIdentity;
            }

            ResourceReader reader = new ResourceReader();
            associatedGroups = reader.GetRuntimeAssociatedGroups(resourceIdentity);
          }
        }

        foreach (RuntimeFieldIdentity fieldIdentity in fieldIdentities)
        {
          if (string.IsNullOrEmpty(fieldIdentity.Id) && fieldGroups != null)
          {
            // A field given only by name gets its Id from the first case-insensitive name match
            // across the groups, written back onto the caller's identity.
            CaptureField matchedField = (from fieldGroup in fieldGroups from captureField in fieldGroup.Fields select new { fieldGroup, captureField }).Where(pair => pair.captureField.Name.ToUpperInvariant() == fieldIdentity.Name.ToUpperInvariant()).Select(pair => pair.captureField).FirstOrDefault();
            if (matchedField != null)
            {
              fieldIdentity.Id = matchedField.Identity.Id;
            }
          }

          // The supplied IFolder is passed through so the value is read from that folder.
          FolderFieldValue fieldValue = this.ApplySecurityCheckAndGetFolderFieldValue(sessionId, reportingData, captureObject, fieldIdentity, resourceIdentity, fieldGroups, associatedGroups, sessionResourceIdentity, dlFolder);
          valueCollection.Add(fieldValue);
        }
      }

      return valueCollection;
    }

    /// <summary>
    /// <para>
    /// This method returns the single Folder value for a specific field 
    /// </para>
    /// </summary>
    /// <param name="sessionId">
    /// Session Id for login user
    /// </param>
    /// <param name="reportingData">
    /// Reporting Data object. If some query is getting executed. Also, this param meter is optional and can be null
    /// </param>
    /// <param name="captureObject">
    /// The Capture Object entity against which the field value are required to be gotten
    /// </param>
    /// <param name="fieldIdentity">
    /// The Runtime Field Identity for which value needs to be gotten
    /// </param>
    /// <param name="resourceIdentity">
    /// The Resource Identity on which security check should be performed. Pass null to skip the security check.
    /// </param>
    /// <param name="dlFolder">
    /// Folder
    /// </param>
    /// <returns>
    /// Folder Field Value along with its complete details
    /// </returns>
    /// <exception cref="SessionInvalidException">
    /// Thrown if the session is invalid
    /// </exception>
    /// <exception cref="SessionExpiredException">
    /// Thrown if the session has expired
    /// </exception>
    /// <exception cref="EnvironmentNotFoundException">
    /// Thrown if the session does not have an environment o which the user is connected
    /// </exception>
    public FolderFieldValue GetFolderFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity, ResourceIdentity resourceIdentity, IFolder dlFolder)
    {
      ResourceIdentity sessionResourceIdentity = SessionValidator.Validate(ref sessionId);
      // No field groups or associated groups are passed, so the callee has to resolve them itself.
      return this.ApplySecurityCheckAndGetFolderFieldValue(sessionId, reportingData, captureObject, fieldIdentity, resourceIdentity, null, null, sessionResourceIdentity, dlFolder);
    }

    /// <summary>
    /// <para>
    /// This method returns the single Folder value for a specific field 
    /// </para>
    /// </summary>
    /// <param name="sessionId">
    /// Session Id for login user
    /// </param>
    /// <param name="reportingData">
    /// Reporting Data object. If some query is getting executed. Also, this param meter is optional and can be null
    /// </param>
    /// <param name="captureObject">
    /// The Capture Object entity against which the field value are required to be gotten
    /// </param>
    /// <param name="fieldIdentity">
    /// The Runtime Field Identity for which value needs to be gotten
    /// </param>
    /// <param name="resourceIdentity">
    /// The Resource Identity on which security check should be performed. Pass null to skip the security check.
    /// </param>
    /// <returns>
    /// Folder Field Value along with its complete details
    /// </returns>
    /// <exception cref="SessionInvalidException">
    /// Thrown if the session is invalid
    /// </exception>
    /// <exception cref="SessionExpiredException">
    /// Thrown if the session has expired
    /// </exception>
    /// <exception cref="EnvironmentNotFoundException">
    /// Thrown if the session does not have an environment o which the user is connected
    /// </exception>
    public FolderFieldValue GetFolderFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity, ResourceIdentity resourceIdentity)
    {
      ResourceIdentity sessionResourceIdentity = SessionValidator.Validate(ref sessionId);
      // As above, groups are passed as null and are left for the callee to resolve.
      return this.ApplySecurityCheckIfRequiredAndGetFolderFieldValue(sessionId, reportingData, captureObject, fieldIdentity, resourceIdentity, null, null, sessionResourceIdentity);
    }

    /// <summary>
    /// <para>
    /// This method returns the folder information against the Capture Object
    /// </para>
    /// </summary>
    /// <param name="sessionId">
    /// Session Id for login user
    /// </param>
    /// <param name="captureObject">
    /// The Capture Object entity for which Folder details are required
    /// </param>
    /// <returns>
    /// Folder information for the given Capture Object
    /// </returns>
    /// <exception cref="SessionInvalidException">
    /// Thrown if the session is invalid
    /// </exception>
    /// <exception cref="SessionExpiredException">
    /// Thrown if the session has expired
    /// </exception>
    /// <exception cref="EnvironmentNotFoundException">
    /// Thrown if the session does not have an environment o which the user is connected
    /// </exception>
    public Folder GetFolder(string sessionId, CaptureObject captureObject)
    {
      // Null is returned when the capture object or its FolderId is null.
      Folder folder = null;

      // The context is built before the null checks, so it is built even when no folder is loaded.
      var commonInfo = CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), null, true);
      if (captureObject != null && captureObject.FolderId != null)
      {
        using (var svc = GetSdkDocumentServices(commonInfo))
        {
          // The folder is loaded with its metadata, document types and fields only.
          folder = new Folder(svc.GetFolder(captureObject.FolderId, Galtarix.TaldeRo.DocumentServices.Context.FolderLoadFlags.MetaData | Galtarix.TaldeRo.DocumentServices.Context.FolderLoadFlags.DocumentTypes | Galtarix.TaldeRo.DocumentServices.Context.FolderLoadFlags.Fields), true);
          // Properties are encrypted against the session before the folder leaves this method.
          folder.EncryptProperties(sessionId);
        }
      }

      return folder;
    }

    /// <summary>
    /// <para>
    /// This method searches for folders using a given folder search criteria
    /// </para>
    /// </summary>
    /// <param name="sessionId">
    /// Session Id for login user
    /// </param>
    /// <param name="folderSearchCriteria">
    /// The folder search criteria used to search for Folders in Capture
    /// </param>
    /// <returns>
    /// The collection of folders which matched the search criteria
    /// </returns>
    public FolderCollection SearchFolders(string sessionId, FolderSearchCriteria folderSearchCriteria)
    {
      FolderCollection foundFolders = new FolderCollection();

      // Null or empty criteria return an empty collection without opening the document service.
      if (folderSearchCriteria != null && !folderSearchCriteria.IsEmpty)
      {
        using (Galtarix.TaldeRo.DocumentServices.Api.ISdkService svc = this.GetSdkDocumentServices(sessionId, null, null, true))
        {
          // Each result is wrapped in a Folder and encrypted for the session before it is added;
          // the order is the order returned by the service.
          foreach (Folder f in svc.SearchFolders(folderSearchCriteria.ConvertToDLModel()).Select(x => new Folder(x, true)))
          {
            foundFolders.Add(f.EncryptProperties(sessionId));
          }
        }
      }

      return foundFolders;
    }
  }
}
