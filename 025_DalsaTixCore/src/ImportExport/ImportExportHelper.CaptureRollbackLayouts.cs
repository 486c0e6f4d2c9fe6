/*
 * Records what a solution package import created or changed so it can be rolled back, and saves
 * regular expressions, capture control layouts and import connections one item at a time.
 * AddCaptureRollbackDetails turns the exported folder types, extraction groups and classification
 * groups into identities, drops those named in the import results, and adds the rest to the
 * rollback log's new items. ImportAndSaveRegularExpressionsUsedInValidators gathers the regular
 * expressions referenced by field validators and sends those not in the package's own exported
 * copy to SaveRegularExpression. Each Save method writes through a server or form writer, logs the
 * prior or new state when solution rollback is enabled, and records exceptions as per-item errors
 * or warnings on the import result instead of rethrowing them.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using GlobalSettings = DalsaTix.Core.Model.GlobalSettings;

namespace DalsaTix.Core.ImportExport
{
    public partial class ImportExportHelper
    {
        /// <summary>
        /// Adds exported capture objects to rollbackLog.NewItems, except those whose Id matches an
        /// import result of the relevant object type. Nothing happens unless both inputs and the
        /// log are non-null and the server allows solution rollback. Folder types match only
        /// FolderType results, while extraction and classification groups also match results of
        /// type All. Example: the export holds folder types A, B and C and the results hold one
        /// FolderType result with B's Id, so A and C are logged as new.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "The parameter rollbacklog can be null.")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "It is required to pass rollbackLog as ref parameter here.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required.")]
        public void AddCaptureRollbackDetails(CaptureDataExport captureDataExport,
            List<CaptureImportResult> captureImportResults, ref RollbackLog rollbackLog)
        {
            if (captureDataExport != null && captureImportResults != null && GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null)
            {
                // Add newly imported Folder types.
                if (captureDataExport.FolderTypes.Count > 0)
                {
                    // A working copy of identities: matched entries are removed from it, and only
                    // what is left gets logged.
                    FolderTypeIdentityCollection folderTypeIdentities = captureDataExport.FolderTypes.ConvertToFolderTypeIdentityCollection();

                    // Each result's Id removes at most one identity, the first match Find returns.
                    foreach (CaptureImportResult folderType in captureImportResults.FindAll(x => x.ObjectType == CaptureObjectType.FolderType))
                    {
                        FolderTypeIdentity folderTypeIdentity = folderTypeIdentities.Find(x => x.Id == folderType.Id);

                        if (folderTypeIdentity != null)
                        {
                            folderTypeIdentities.Remove(folderTypeIdentity);
                        }
                    }

                    // InitializeNewItems is called only when there is something to add, so
                    // NewItems can still be null if every identity was matched.
                    if (folderTypeIdentities.Count > 0)
                    {
                        rollbackLog.InitializeNewItems();
                        rollbackLog.NewItems.AddUniqueFolders(folderTypeIdentities);
                    }
                }

                // Add newly imported Extraction groups.
                if (captureDataExport.DocumentGroups.Count > 0)
                {
                    DocumentGroupIdentityCollection extractionGroupIdentities = captureDataExport.DocumentGroups.ConvertToDocumentGroupIdentityCollection();

                    // Results of type All also exclude extraction groups here, unlike the folder
                    // type loop above.
                    foreach (CaptureImportResult documentGroup in captureImportResults.FindAll(x => x.ObjectType == CaptureObjectType.ExtractionGroup || x.ObjectType == CaptureObjectType.All))
                    {
                        DocumentGroupIdentity extractionGroupIdentity = extractionGroupIdentities.Find(x => x.Id == documentGroup.Id);

                        if (extractionGroupIdentity != null)
                        {
                            extractionGroupIdentities.Remove(extractionGroupIdentity);
                        }
                    }

                    if (extractionGroupIdentities.Count > 0)
                    {
                        rollbackLog.InitializeNewItems();
                        rollbackLog.NewItems.AddUniqueExtractionGroups(extractionGroupIdentities);
                    }
                }

                // Add newly imported Classification groups.
                if (captureDataExport.ClassificationGroups.Count > 0)
                {
                    ClassificationGroupIdentityCollection classificationGroupIdentities = captureDataExport.ClassificationGroups.ConvertToClassificationGroupIdentityCollection();

                    // Classification groups are filtered like extraction groups, including results
                    // of type All.
                    foreach (CaptureImportResult classificationGroup in captureImportResults.FindAll(x => x.ObjectType == CaptureObjectType.ClassificationGroup || x.ObjectType == CaptureObjectType.All))
                    {
                        ClassificationGroupIdentity classificationGroupIdentity = classificationGroupIdentities.Find(x => x.Id == classificationGroup.Id);

                        if (classificationGroupIdentity != null)
                        {
                            classificationGroupIdentities.Remove(classificationGroupIdentity);
                        }
                    }

                    // While re-adding this shared empty group back to its first empty classification group, 
                    // if other classification groups using this group are not imported ensure this group is 
                    // not deleted from the rollback list as the group already exists and will have shared references.
                    List<DocumentGroup> sharedDocumentGroups = captureDataExport.DocumentGroups.FindAll(x => x.IsShared == true);
                    // Runs only when the export has shared document groups and the log already
                    // holds new extraction groups. This includes any added above in this call. The
                    // NewItems null check is needed because the extraction group block may never
                    // have initialized it.
                    if (sharedDocumentGroups.Count > 0 && rollbackLog != null && rollbackLog.NewItems != null && rollbackLog.NewItems.ExtractionGroups.Count > 0)
                    {
                        // For each new extraction group that is also a shared group in the export,
                        // every exported classification group that references it is dropped from
                        // the classification identities to be logged.
                        foreach (DocumentGroupIdentity extractionGroup in rollbackLog.NewItems.ExtractionGroups)
                        {

                            DocumentGroup sharedDocumentGroup = sharedDocumentGroups.Find(x => x.Identity.Id == extractionGroup.Id);
                            if (sharedDocumentGroup != null)
                            {
                                foreach (ClassificationGroup classificationGroup in captureDataExport.ClassificationGroups)
                                {
                                    // Membership is tested by the shared group's Id against the
                                    // classification group's DocumentGroups list.
                                    if (classificationGroup.DocumentGroups.Find(x => x.Id == sharedDocumentGroup.Identity.Id) != null)
                                    {
                                        ClassificationGroupIdentity classificationGroupIdentity = classificationGroupIdentities.Find(x => x.Id == classificationGroup.Identity.Id);
                                        if (classificationGroupIdentity != null)
                                        {
                                            classificationGroupIdentities.Remove(classificationGroupIdentity);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // End - While re-adding this shared empty group back to its first empty classification group

                    if (classificationGroupIdentities.Count > 0)
                    {
                        // Whatever survives both the import result filter and the shared group
                        // filter is logged as newly created.
                        rollbackLog.InitializeNewItems();
                        rollbackLog.NewItems.AddUniqueClassificationGroups(classificationGroupIdentities);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the regular expressions used by validators of the exported document types and
        /// folder types. Expressions whose Id already appears in the package's exported regular
        /// expression copy are skipped. When captureDataExport is null nothing is saved, but
        /// exportedRegularExpressions is still checked for null first, so that argument is required
        /// in every case.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InValidators", Justification = "Required")]
        public void ImportAndSaveRegularExpressionsUsedInValidators(CaptureDataExport captureDataExport, bool import, bool overwrite, SpaPackageImportResult spaPackageImportResult, SpaExportedItemCollection exportedRegularExpressions)
        {
            ArgumentValidator.ValidateForNotNull("exportedRegularExpressions", exportedRegularExpressions);
            // Starts empty, so when the package holds no exported copy, every expression found in
            // the project is saved.
            RegularExpressionCollection regularExpressionsInSpaPackage = new RegularExpressionCollection();

            // 1. get the regular expressions used in validators in the project under import from capture data export
            if(captureDataExport != null)
            {
                // One collection is shared across all validator lookups, for document types in
                // every document group and for every folder type.
                RegularExpressionCollection regularExpressionsFromProject = new RegularExpressionCollection();
                foreach (DocumentGroup documentGroup in captureDataExport.DocumentGroups)
                {
                    foreach (DocumentType documentType in documentGroup.DocumentTypes)
                    {
                        GetRegularExpressionsFromValidators(documentType.FieldValidators, regularExpressionsFromProject);
                    }
                }

                foreach (FolderType folderType in captureDataExport.FolderTypes)
                {
                    GetRegularExpressionsFromValidators(folderType.FieldValidators, regularExpressionsFromProject);
                }

                // 2. check if this regular expression already exist in the incoming solution package. If so, only import ones that doesn't exist
                if (exportedRegularExpressions.Count > 0) // there is a copy of the regular expressions that are used in validator inside the project under import
                {
                    // Only the first exported item is read, and its Xml is deserialized as the
                    // whole collection of regular expressions in the package.
                    regularExpressionsInSpaPackage = (RegularExpressionCollection)XmlConverter.ConvertFromXml(exportedRegularExpressions[0].Xml, typeof(RegularExpressionCollection));
                }

                foreach (RegularExpression regularExpression in regularExpressionsFromProject)
                {
                    // Matching is by Identity.Id only. An expression with the same Id but a
                    // different name still counts as present and is not saved.
                    if (regularExpressionsInSpaPackage.Find(x => x.Identity.Id == regularExpression.Identity.Id) == null)
                    {
                        SaveRegularExpression(regularExpression, import, overwrite, spaPackageImportResult);
                    }
                }

            }  

        }

        #region Import Regular expression 
        /// <summary>
        /// Saves one regular expression and logs it for rollback. Failures never escape: they
        /// become an entry in spaPackageImportResult.RegularExpressions. If either argument is
        /// null, the method does nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InValidators", Justification = "ok")]
        public void SaveRegularExpression(RegularExpression regularExpression, bool isImport, bool overwrite, SpaPackageImportResult spaPackageImportResult)
        {
            if (regularExpression != null && spaPackageImportResult != null)
            {
                try
                {
                    // A name clash found on the server is raised as a UserException, so the
                    // handler below turns it into an error entry and nothing is written.
                    ServerReader serverReader = new ServerReader();

                    if (serverReader.DoesRegularExpressionExist(regularExpression.Identity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.RegularExpressionNameAlreadyExists, null, regularExpression.Identity.Name);
                    }

                    ServerWriter serverWtiter = new ServerWriter();
                    // The return value is the expression as it stood before the write, or null
                    // when none existed. That choice decides which rollback list is used.
                    RegularExpression regularExpressionBeforeUpdate = serverWtiter.AddRegularExpression(regularExpression, isImport, overwrite);

                    if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                    {
                        // An existing expression goes to modified items only when overwrite is
                        // set. If it existed and overwrite is false, nothing is logged.
                        if (regularExpressionBeforeUpdate != null && overwrite)
                        {
                            spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                            spaPackageImportResult.RollbackLog.ModifiedItems.AddUniqueRegularExpressions(regularExpressionBeforeUpdate);
                        }
                        else if (regularExpressionBeforeUpdate == null)
                        {
                            // A newly created expression is logged by identity only, since there
                            // is no prior state to restore.
                            spaPackageImportResult.RollbackLog.InitializeNewItems();
                            spaPackageImportResult.RollbackLog.NewItems.AddUniqueRegularExpressions(regularExpression.Identity);
                        }
                    }
                }
                catch (UserException ex)
                {
                    SpaPackageItemImportError<RegularExpressionIdentity> spaPackageImportError = new SpaPackageItemImportError<RegularExpressionIdentity>();
                    // The error entry carries a fresh identity holding only the Id and Name of the
                    // failed expression.
                    spaPackageImportError.Identity = new RegularExpressionIdentity { Id = regularExpression.Identity.Id, Name = regularExpression.Identity.Name };

                    // Same Id with a different name is reported as a warning that uses the
                    // RegularExpressionUpdated message, not as an error.
                    if (ex.ErrorCode == ErrorCode.RegularExpressionExistsWithSameIDDifferentName)
                    {
                        // import continued but resulted in warning
                        spaPackageImportError.Warning = new ImportWarningsInfo();
                        spaPackageImportError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.RegularExpressionUpdated), regularExpression.Identity.Name));
                        spaPackageImportResult.RegularExpressions.Add(spaPackageImportError);
                    }
                    else if (ex.ErrorCode == ErrorCode.RegularExpressionNameAlreadyExists)
                    {
                        // import stopped for this item
                        spaPackageImportError.Error = new ImportErrorsInfo();
                        spaPackageImportError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.RegularExpressionNameAlreadyExists), spaPackageImportError.Identity.Name));
                        spaPackageImportResult.RegularExpressions.Add(spaPackageImportError);
                    }
                    else if (ex.ErrorCode != ErrorCode.RegularExpressionNotAllowedToUpdateInThisContext)
                    {
                        // handled gracefully
                        spaPackageImportError.Error = new ImportErrorsInfo();
                        spaPackageImportError.Error.Errors.Add(ex.Message);
                        spaPackageImportResult.RegularExpressions.Add(spaPackageImportError);
                    }
                }
                catch (System.Exception ex)
                {
                    // Any non-UserException is recorded as an error with its message, so the rest
                    // of the import carries on.
                    SpaPackageItemImportError<RegularExpressionIdentity> spaPackageImportError = new SpaPackageItemImportError<RegularExpressionIdentity>();
                    spaPackageImportError.Identity = new RegularExpressionIdentity { Id = regularExpression.Identity.Id, Name = regularExpression.Identity.Name };
                    // handled gracefully for other Exceptions
                    spaPackageImportError.Error = new ImportErrorsInfo();
                    spaPackageImportError.Error.Errors.Add(ex.Message);
                    spaPackageImportResult.RegularExpressions.Add(spaPackageImportError);
                }
            }
        }
        #endregion

        /// <summary>
        /// Saves one capture control layout through FormWriter and logs it for rollback. Exceptions
        /// are recorded in spaPackageImportResult.CaptureControlLayouts and not rethrown. If the
        /// layout or the result is null, the method does nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this is fine on Import")]
        public void SaveCaptureControlLayout(ResourceIdentity resource, CaptureControlLayout captureControlLayout, bool isImport, bool overwrite, SpaPackageImportResult spaPackageImportResult)
        {
            if (captureControlLayout != null && spaPackageImportResult != null)
            {
                try
                {
                    // Seeded with the incoming identity and passed by ref, so the writer can fill
                    // it or replace it with the layout's state before the update.
                    CaptureControlLayout beforeUpdateCaptureControlLayout = new CaptureControlLayout();
                    beforeUpdateCaptureControlLayout.Identity = captureControlLayout.Identity;

                    FormWriter formWriter = new FormWriter();
                    formWriter.AddCaptureControlLayout(captureControlLayout, resource, isImport, overwrite, ref beforeUpdateCaptureControlLayout);

                    if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                    {
                        // A non-null LastModifiedResource on the captured state means a layout
                        // already existed. It is logged as modified only when overwrite is set;
                        // otherwise nothing is logged.
                        if (beforeUpdateCaptureControlLayout.LastModifiedResource != null)
                        {
                            if (overwrite)
                            {
                                spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                                spaPackageImportResult.RollbackLog.ModifiedItems.AddUniqueCaptureControlLayout(beforeUpdateCaptureControlLayout);
                            }
                        }
                        else
                        {
                            // When no prior state was captured, the layout is treated as new and
                            // logged by identity.
                            spaPackageImportResult.RollbackLog.InitializeNewItems();
                            spaPackageImportResult.RollbackLog.NewItems.AddUniqueCaptureControlLayout(captureControlLayout.Identity);
                        }
                    }
                }
                catch (UserException ex)
                {
                    SpaPackageItemImportError<CaptureControlLayoutIdentity> spaPackageImportError = new SpaPackageItemImportError<CaptureControlLayoutIdentity>();
                    spaPackageImportError.Identity = new CaptureControlLayoutIdentity { Id = captureControlLayout.Identity.Id, Name = captureControlLayout.Identity.Name };

                    // The NotAllowedToUpdateInThisContext code yields a warning entry. The
                    // following checks are a separate if/else-if chain, so this code falls through
                    // both and adds no second entry.
                    if (ex.ErrorCode == ErrorCode.CaptureControlLayoutNotAllowedToUpdateInThisContext)
                    {
                        // import continued but resulted in warning
                        spaPackageImportError.Warning = new ImportWarningsInfo();
                        spaPackageImportError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.RegularExpressionUpdated), captureControlLayout.Identity.Name));
                        spaPackageImportResult.CaptureControlLayouts.Add(spaPackageImportError);
                    }
                    // A layout that exists under the same name with a different Id stops the
                    // import of this item and is reported with the CaptureControlLayoutNameExists
                    // message.
                    if (ex.ErrorCode == ErrorCode.CaptureControlLayoutExistsByNameDifferentId)
                    {
                        // import stopped for this item
                        spaPackageImportError.Error = new ImportErrorsInfo();
                        spaPackageImportError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CaptureControlLayoutNameExists), captureControlLayout.Identity.Name));
                        spaPackageImportResult.CaptureControlLayouts.Add(spaPackageImportError);
                    }
                    else if (ex.ErrorCode != ErrorCode.CaptureControlLayoutNotAllowedToUpdateInThisContext)
                    {
                        // handled gracefully
                        spaPackageImportError.Error = new ImportErrorsInfo();
                        spaPackageImportError.Error.Errors.Add(ex.Message);
                        spaPackageImportResult.CaptureControlLayouts.Add(spaPackageImportError);
                    }
                }
                catch (System.Exception ex)
                {
                    // Unexpected exceptions are recorded as errors on this layout only, so the
                    // import continues with other items.
                    SpaPackageItemImportError<CaptureControlLayoutIdentity> spaPackageImportError = new SpaPackageItemImportError<CaptureControlLayoutIdentity>();
                    spaPackageImportError.Identity = new CaptureControlLayoutIdentity { Id = captureControlLayout.Identity.Id, Name = captureControlLayout.Identity.Name };
                    // handled gracefully for other Exceptions
                    spaPackageImportError.Error = new ImportErrorsInfo();
                    spaPackageImportError.Error.Errors.Add(ex.Message);
                    spaPackageImportResult.CaptureControlLayouts.Add(spaPackageImportError);
                }
            }
        }

        /// <summary>
        /// Saves one import connection and logs it for rollback. Unlike the other Save methods, its
        /// arguments are validated before the try block, so a null connection or result is not
        /// captured into the result.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this is fine on Import")]
        public void SaveImportConnection(ResourceIdentity resource, ImportConnection importConnection, bool overwrite, SpaPackageImportResult spaPackageImportResult)
        {
            ArgumentValidator.ValidateForNotNull("importConnection", importConnection);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);

            try
            {
                ServerReader serverReader = new ServerReader();
                // A name clash is raised as a UserException and handled below as an error entry
                // for this connection.
                if (serverReader.DoesImportConnectionExist(importConnection.Identity))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ImportConnectionNameAlreadyExists, null, importConnection.Identity.Name);
                }

                // Seeded with the incoming identity and passed by ref. After the write, a non-null
                // LastModifiedResource tells whether a connection already existed.
                ImportConnection oldImportConnection = new ImportConnection();
                oldImportConnection.Identity = importConnection.Identity;

                ServerWriter serverWriter = new ServerWriter();
                serverWriter.AddImportConnection(importConnection, resource, overwrite, true, ref oldImportConnection);

                if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                {
                    // Here an existing connection is logged as modified whatever the overwrite
                    // flag, unlike capture control layouts.
                    if (oldImportConnection.LastModifiedResource != null)
                    {
                        spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                        spaPackageImportResult.RollbackLog.ModifiedItems.AddUniqueImportConnections(oldImportConnection);
                    }
                    else
                    {
                        spaPackageImportResult.RollbackLog.InitializeNewItems();
                        spaPackageImportResult.RollbackLog.NewItems.AddUniqueImportConnections(importConnection.Identity);
                    }
                }
            }
            catch (UserException userException)
            {
                SpaPackageItemImportError<ImportConnectionIdentity> spaPackageImportError = new SpaPackageItemImportError<ImportConnectionIdentity>();
                spaPackageImportError.Identity = new ImportConnectionIdentity { Id = importConnection.Identity.Id, Name = importConnection.Identity.Name };

                // A name clash is the only UserException code recorded as an error.
                if (userException.ErrorCode == ErrorCode.ImportConnectionNameAlreadyExists)
                {
                    //import stopped for this item
                    spaPackageImportError.Error = new ImportErrorsInfo();
                    spaPackageImportError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportConnectionNameAlreadyExists), importConnection.Identity.Name));
                    spaPackageImportResult.ImportConnections.Add(spaPackageImportError);
                }
                else
                    if (userException.ErrorCode != ErrorCode.NotAllowedToUpdateInThisContext && userException.ErrorCode != ErrorCode.ImportConnectionNotAllowedToUpdateInThisContext)
                    {
                        // stopped for this item but continue with next item
                        spaPackageImportError.Warning = new ImportWarningsInfo();
                        spaPackageImportError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(userException.ErrorCode), importConnection.Identity.Name));
                        spaPackageImportResult.ImportConnections.Add(spaPackageImportError);
                    }
            }
            catch (System.Exception ex)
            {
                // for other Exceptions, don't throw - handled gracefully
                SpaPackageItemImportError<ImportConnectionIdentity> spaPackageImportError = new SpaPackageItemImportError<ImportConnectionIdentity>();
                // The error entry gets a new identity with just the Id and Name, so the result
                // does not hold the input's identity object.
                spaPackageImportError.Identity = new ImportConnectionIdentity { Id = importConnection.Identity.Id, Name = importConnection.Identity.Name };
                spaPackageImportError.Error = new ImportErrorsInfo();
                spaPackageImportError.Error.Errors.Add(ex.Message);
                spaPackageImportResult.ImportConnections.Add(spaPackageImportError);
            }
        }

    }
}
