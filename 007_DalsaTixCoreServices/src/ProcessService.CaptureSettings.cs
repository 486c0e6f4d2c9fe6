/*
 * Serves process-level capture and import/export requests: it assembles a process's capture
 * runtime settings, gathers document types from the classification groups its settings and nodes
 * use, compares two versions of a process, builds REST SDK JSON payloads, and reads import data or
 * exports processes. Each public method follows the same path: optional argument checks, then a
 * SessionValidator call that takes the session id by ref and may rewrite it before later calls use
 * it, then a fresh reader, service or generator object created for that one call. No instance
 * state is shared between methods. Every method body catches any exception and rethrows what
 * ExceptionHandler.ProcessExceptionAsFault returns, so callers see only that fault form.
 */
#pragma warning disable 1591

namespace DalsaTix.Core.Services
{
    using JsonPayload = DalsaTix.Core.Model.Server.JsonPayload;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.ImportExport;
    using DalsaTix.Core.JsonPayload;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Activities.CaptureActivities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Capture.Separation;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.DocumentContainer;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Nodes;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Users;

    using CaptureAction = Model.Capture.Action;

    /// <summary>
    /// This class implements TaldeRo Core Engine Services.
    /// </summary>
    public partial class ProcessService : DefaultServiceBehavior, IProcessService
    {
        /// <summary>
        /// Gets the process capture runtime settings.
        /// </summary>
        /// <param name="sessionId">
        /// Current session ID.
        /// </param>
        /// <param name="processIdentity">
        /// The process identity.
        /// </param>
        /// <returns>
        /// A <see cref="ProcessCaptureRuntimeSettings"/>.
        /// </returns>
        public ProcessCaptureRuntimeSettings GetProcessCaptureRuntimeSettings(string sessionId, ProcessIdentity processIdentity)
        {
            // These two checks sit before the try, so their exceptions reach the caller directly
            // rather than being converted by ExceptionHandler like the rest of the method.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ProcessCaptureRuntimeSettings retVal = null;
            try
            {
                retVal = new ProcessCaptureRuntimeSettings();
                // The session is validated with no ACL or permission requirement, and because
                // sessionId is passed by ref, the possibly updated value is what the later
                // GetDocumentTypes and GetServerSettingsSummary calls receive.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                ProcessReader processReader = new ProcessReader();
                ProcessCaptureSettings processCaptureSettings = processReader.GetProcessCaptureSettings(processIdentity);
                // The group identity is copied even when its Id is empty; only the document type
                // lookup below depends on a non-empty Id.
                retVal.ClassificationGroup = processCaptureSettings.ClassificationGroup;
                // When the group has no Id, DocumentTypes is never assigned here and keeps
                // whatever ProcessCaptureRuntimeSettings gives it on construction.
                if (!string.IsNullOrEmpty(processCaptureSettings.ClassificationGroup.Id))
                {
                    CaptureConfigurationService captureConfigurationService = new CaptureConfigurationService();
                    DocumentTypeCollection allDocumentTypes = captureConfigurationService.GetDocumentTypes(sessionId, processCaptureSettings.ClassificationGroup);
                    retVal.DocumentTypes = new DocumentTypeIdentityCollection();
                    foreach (var documentType in allDocumentTypes)
                    {
                        // A document type whose identity has a null or empty Name gets the literal
                        // name "RootDocumentType" written onto its identity before it is added.
                        // For example, identities named "", "Invoice" and null come out as
                        // "RootDocumentType", "Invoice" and "RootDocumentType". A null identity is
                        // still added to the collection as null.
                        if (documentType.Identity != null && string.IsNullOrEmpty(documentType.Identity.Name))
                        {
                            documentType.Identity.Name = "RootDocumentType";
                        }

                        retVal.DocumentTypes.Add(documentType.Identity);
                    }
                }

                ServerService serverService = new ServerService();
                // The server-wide profile lists come from the server settings summary; the process
                // settings hold only identities, which are resolved against these lists below.
                ServerSettingsSummary serSummary = serverService.GetServerSettingsSummary(sessionId);
                retVal.ScanVrsProfiles = serSummary.CaptureProfiles.ScanVrsProfiles;
                var scanVrsProfile = new ScanVrsProfile();
                // If the server returns no ScanVrs list, the result falls back to a new profile
                // that carries only the identity stored on the process. If a list exists,
                // SingleOrDefault replaces that placeholder with the matching profile, or with
                // null when nothing matches.
                if (retVal.ScanVrsProfiles != null)
                {
                    // SingleOrDefault throws InvalidOperationException when more than one profile
                    // shares the Id, and the catch below turns that into a fault.
                    scanVrsProfile = retVal.ScanVrsProfiles.SingleOrDefault(data => data.Identity.Id == processCaptureSettings.DefaultScanVrsProfile.Id);
                }
                else
                {
                    scanVrsProfile.Identity = processCaptureSettings.DefaultScanVrsProfile;
                }

                retVal.DefaultScanVrsProfile = scanVrsProfile;
                var separationProfiles = serSummary.CaptureProfiles.SeparationProfiles;
                // The same fallback as for the ScanVrs profile applies: a placeholder holding only
                // the stored identity when the server list is null, otherwise the single match by
                // Id, or null.
                var separationProfile = new SeparationProfile();
                if (separationProfiles != null)
                {
                    separationProfile = separationProfiles.SingleOrDefault(data => data.Identity.Id == processCaptureSettings.SeparationProfile.Id);
                }
                else
                {
                    separationProfile.Identity = processCaptureSettings.SeparationProfile;
                }

                retVal.SeparationProfile = separationProfile;
                var barcodePatchcodeProfiles = serSummary.CaptureProfiles.BarcodePatchcodeProfiles;
                // The same fallback as for the ScanVrs profile applies to the barcode/patchcode
                // profile: a placeholder with the stored identity, or the single match from the
                // server list, or null.
                var bpProfile = new Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile();
                if (barcodePatchcodeProfiles != null)
                {
                    bpProfile = barcodePatchcodeProfiles.SingleOrDefault(data => data.Identity.Id == processCaptureSettings.BarcodePatchcodeProfile.Id);
                }
                else
                {
                    bpProfile.Identity = processCaptureSettings.BarcodePatchcodeProfile;
                }

                retVal.BarcodePatchcodeProfile = bpProfile;

                // The device profiles resolve to null when either the stored identity or the
                // server list is null, and unlike the defaults above they use FirstOrDefault, so
                // duplicate Ids yield the first match instead of throwing.
                retVal.DeviceScanVrsProfile = processCaptureSettings.DeviceScanVrsProfile != null && retVal.ScanVrsProfiles != null ? retVal.ScanVrsProfiles.FirstOrDefault(x => x.Identity.Id == processCaptureSettings.DeviceScanVrsProfile.Id) : null;
                retVal.DeviceSeparationProfile = processCaptureSettings.DeviceSeparationProfile != null && separationProfiles != null ? separationProfiles.FirstOrDefault(x => x.Identity.Id == processCaptureSettings.DeviceSeparationProfile.Id) : null;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the activity notification.
        /// </summary>
        /// <param name="sessionId">
        /// Current session ID.
        /// </param>
        /// <param name="processIdentity">
        /// The process identity.
        /// </param>
        /// <param name="nodeIdentity">
        /// The node identity.
        /// </param>
        /// <returns>
        /// An <see cref="ActivityNotification"/> object.
        /// </returns>
        public ActivityNotification GetActivityNotification(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            // Here the argument checks are inside the try, so a null identity reaches the caller
            // as a processed fault rather than a raw argument exception.
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

                // The ACL flags are combined with a bitwise OR and paired with Read permission;
                // the meaning of that combination is decided inside SessionValidator.
                SessionValidator.Validate(ref sessionId, false, AclType.ModifyAcl | AclType.View, PermissionType.Read);
                NodeReader nodeReader = new NodeReader();
                // NodeReader does the actual lookup; this method adds only validation and
                // exception conversion.
                ActivityNotification activityNotification = nodeReader.GetActivityNotification(processIdentity, nodeIdentity);
                return activityNotification;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the document types of all the classification groups used in the process
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>
        /// DocumentTypeCollection
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        public DocumentTypeCollection GetDocumentTypesForProcess(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                // No argument checks precede this call, so a null processIdentity is left to
                // ProcessReader, and any resulting exception goes through the catch below.
                SessionValidator.Validate(ref sessionId, false, AclType.ModifyAcl | AclType.View, PermissionType.Read);
                DocumentTypeCollection returnCollection = new DocumentTypeCollection();
                ClassificationGroupIdentityCollection classificationGroups = new ClassificationGroupIdentityCollection();

                ProcessReader processReader = new ProcessReader();
                ProcessCaptureSettings processCaptureSettings = processReader.GetProcessCaptureSettings(processIdentity);
                // The group from the process capture settings is gathered first, and only when the
                // settings, the group and a non-blank Id are all present. Plain Add is enough
                // because the collection is still empty at this point.
                if (processCaptureSettings != null && processCaptureSettings.ClassificationGroup != null
                    && !string.IsNullOrWhiteSpace(processCaptureSettings.ClassificationGroup.Id))
                {
                    classificationGroups.Add(processCaptureSettings.ClassificationGroup);
                }

                // Every node of the process is then scanned. Only the five node types listed in
                // the switch contribute groups; any other node type is ignored.
                Process process = processReader.GetProcess(processIdentity, false);
                foreach (var node in process.Nodes)
                {
                    switch (node.NodeType)
                    {
                        // The four single-activity cases share one pattern: cast with as, then
                        // take the node's ClassificationGroup if it is non-null with a non-blank
                        // Id, and add it through AddUnique so it is merged with the groups already
                        // gathered.
                        case NodeType.ValidationCaptureActivity:
                            ValidationCaptureActivity validationCaptureActivity = node as ValidationCaptureActivity;
                            if (validationCaptureActivity.ClassificationGroup != null
                                && !string.IsNullOrWhiteSpace(validationCaptureActivity.ClassificationGroup.Id))
                            {
                                classificationGroups.AddUnique(validationCaptureActivity.ClassificationGroup);
                            }

                            break;
                        case NodeType.ScanCaptureActivity:
                            ScanCaptureActivity scanCaptureActivity = node as ScanCaptureActivity;
                            if (scanCaptureActivity.ClassificationGroup != null
                                && !string.IsNullOrWhiteSpace(scanCaptureActivity.ClassificationGroup.Id))
                            {
                                classificationGroups.AddUnique(scanCaptureActivity.ClassificationGroup);
                            }

                            break;
                        case NodeType.SeparationClassificationCaptureActivity:
                            SeparationClassificationCaptureActivity separationClassificationCaptureActivity = node as SeparationClassificationCaptureActivity;
                            if (separationClassificationCaptureActivity.ClassificationGroup != null
                                && !string.IsNullOrWhiteSpace(separationClassificationCaptureActivity.ClassificationGroup.Id))
                            {
                                classificationGroups.AddUnique(separationClassificationCaptureActivity.ClassificationGroup);
                            }

                            break;
                        case NodeType.DocumentReviewCaptureActivity:
                            DocumentReviewCaptureActivity documentReviewCaptureActivity = node as DocumentReviewCaptureActivity;
                            if (documentReviewCaptureActivity.ClassificationGroup != null
                                && !string.IsNullOrWhiteSpace(documentReviewCaptureActivity.ClassificationGroup.Id))
                            {
                                classificationGroups.AddUnique(documentReviewCaptureActivity.ClassificationGroup);
                            }
                            break;
                        // A composite node contributes only when it really is a CompositeActivity
                        // whose settings are CompositeCaptureActivitySettings. Its groups come
                        // from the actions inside those settings, not from the node itself.
                        case NodeType.CompositeCaptureActivity:
                            var compositeCaptureActivity = node as CompositeActivity;
                            if (compositeCaptureActivity != null && compositeCaptureActivity.ActivitySettings is CompositeCaptureActivitySettings)
                            {
                                var settings = (CompositeCaptureActivitySettings)compositeCaptureActivity.ActivitySettings;

                                var actions = settings.Actions;
                                if (actions != null)
                                {
                                    foreach (CaptureAction captureAction in actions)
                                    {
                                        // Only actions of type SeparationClassificationCapture are
                                        // read. Their group is tested for null alone, without the
                                        // blank-Id check the other cases apply.
                                        if (captureAction.ActionType == CpuServerActionType.SeparationClassificationCapture && captureAction.SeparationClassificationCaptureActivitySettings.ClassificationGroup != null)
                                        {
                                            classificationGroups.AddUnique(captureAction.SeparationClassificationCaptureActivitySettings.ClassificationGroup);
                                        }
                                    }
                                }
                            }

                            break;
                    }
                }

                // With no groups gathered, the method returns an empty collection and skips even
                // the root type lookup.
                if (classificationGroups.Count > 0)
                {
                    DocumentTypeIdentity rootDocumentIdentity = new DocumentTypeIdentity();
                    // The root document type is requested by this fixed id. When it is found, it
                    // is placed first in the result, ahead of every group's types; a null result
                    // is simply left out.
                    rootDocumentIdentity.Id = "298D0A0CFE2342A4BB66E240E9E2967D";
                    CaptureConfigurationService captureConfigurationService = new CaptureConfigurationService();
                    var rootDocumentType = captureConfigurationService.GetDocumentType(sessionId, rootDocumentIdentity);
                    if (rootDocumentType != null)
                    {
                        returnCollection.Add(rootDocumentType);
                    }

                    foreach (var cgIdentity in classificationGroups)
                    {
                        // Version is forced to 0 on each gathered identity before its document
                        // types are requested, so the query does not use the version recorded on
                        // the settings or node.
                        cgIdentity.Version = 0;
                        DocumentTypeCollection foundDocTypes = captureConfigurationService.GetDocumentTypes(sessionId, cgIdentity);
                        // AddRange appends each group's types in gathering order without removing
                        // duplicates. For example, groups A and B that both contain type X put X
                        // into the result twice.
                        returnCollection.AddRange(foundDocTypes);
                    }
                }

                return returnCollection;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }


        /// <summary>
        /// Gets the document process rules of the process.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>
        /// DocumentProcessRuleCollection
        /// </returns>
        public DocumentProcessRuleCollection GetDocumentProcessRules(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                // Only the argument and the session are checked before the collection is created
                // and returned, so an invalid identity or session still fails with a fault.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.ModifyAcl | AclType.View, PermissionType.Read);

                DocumentProcessRuleCollection returnCollection = new DocumentProcessRuleCollection();
                return returnCollection;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Compare the process with the given version.
        /// </summary>
        /// <param name="sessionId">
        /// Current session ID.
        /// </param>
        /// <param name="process">
        /// The process.
        /// </param>
        /// <param name="versionToCompareWith">
        /// The version to compare with.
        /// </param>
        /// <returns>
        /// CompareProcessOutput
        /// </returns>
        public CompareProcessOutput CompareProcess(string sessionId, ProcessIdentity process, double versionToCompareWith)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("process", process);
                // This method uses SessionValidator.ValidateSession rather than the Validate
                // overload the other methods call, again with no ACL or permission requirement.
                SessionValidator.ValidateSession(ref sessionId, false, AclType.None, PermissionType.None);

                ProcessReader processReader = new ProcessReader();

                // The left side is read with the version already set on the incoming identity,
                // before that identity is changed on the next step.
                Process leftsideProcess = processReader.GetProcess(process, false);

                // The caller's identity object is overwritten in place with the comparison
                // version, so after the call it no longer holds the version it arrived with.
                // Reading the left side first is what keeps the two reads different.
                process.Version = versionToCompareWith;
                Process rightSideProcess = processReader.GetProcess(process, false);

                // CompareWith runs from the left process against the right, so the output
                // describes the left side relative to the right side.
                CompareProcessOutput compareProcessOutput = leftsideProcess.CompareWith(rightSideProcess);

                compareProcessOutput.LeftsideProcess = leftsideProcess;
                compareProcessOutput.RightsideProcess = rightSideProcess;

                // This runs on the finished output, after both processes have been attached to it.
                UpdateJsonForVariablesBusinessDataAndDataModels(compareProcessOutput);

                return compareProcessOutput;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }


        /// <summary> Get JSON payload as per Rest SDK standard </summary>
        /// <param name="sessionId">The session id </param>
        /// <param name="serviceUrl">The service url</param>
        /// <param name="processIdentity">The process identity</param>
        /// <returns> JSON payload </returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "Relative URL, fine as per SDK request")]
#pragma warning disable IDE1006 // Naming Styles
        public JsonPayload GenerateRestSdkJsonPayload(string sessionId, string serviceUrl, ProcessIdentity processIdentity)
#pragma warning restore IDE1006 // Naming Styles
        {
            JsonPayload jsonPayload = null;

            try
            {
                // Validate3 takes no boolean flag, unlike the Validate overload used elsewhere,
                // and it places no ACL or permission requirement.
                SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);
                JsonPayloadGenerator jsonPayloadGenerator = new JsonPayloadGenerator();
                // The non-import variant passes false and CaptureSolutionProcessingMode.None; the
                // capture import variant below differs only in these two arguments.
                jsonPayload = jsonPayloadGenerator.GenerateRestSdkJsonPayloadForProcess(serviceUrl, processIdentity, false, CaptureSolutionProcessingMode.None);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jsonPayload;
        }

        /// <summary> Get JSON payload as per Rest SDK standard as defined in capture solution </summary>
        /// <param name="sessionId">The session id </param>
        /// <param name="serviceUrl">The service url</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="processingMode">The processing mode</param>
        /// <returns> JSON payload </returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "Relative URL, fine as per SDK request")]
#pragma warning disable IDE1006 // Naming Styles
        public JsonPayload GenerateRestSdkJsonPayloadForCaptureImport(string sessionId, string serviceUrl, ProcessIdentity processIdentity, short processingMode)
#pragma warning restore IDE1006 // Naming Styles
        {
            JsonPayload jsonPayload = null;

            try
            {
                SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);
                JsonPayloadGenerator jsonPayloadGenerator = new JsonPayloadGenerator();
                // The short is cast straight to CaptureSolutionProcessingMode. A C# enum cast does
                // not check that the value is defined, so any short value passes through to the
                // generator.
                jsonPayload = jsonPayloadGenerator.GenerateRestSdkJsonPayloadForProcess(serviceUrl, processIdentity, true, (CaptureSolutionProcessingMode)processingMode);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jsonPayload;
        }

        /// <summary>
        /// Gets the unused items of the process.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="processIdentity">
        /// The process identity.
        /// </param>
        /// <param name="processItems">
        /// The process items.
        /// </param>
        /// <returns>
        /// The <see cref="ProcessItemCollection"/>.
        /// </returns>
        public ProcessItemCollection GetProcessUnusedItems(string sessionId, ProcessIdentity processIdentity, ProcessItemCollection processItems)
        {
            ProcessItemCollection unusedProcessItems = null;
            try
            {
                // Both arguments must be non-null before the session is checked; an empty
                // processItems collection is passed on to ProcessReader unchanged.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("processItems", processItems);
                SessionValidator.Validate(ref sessionId, false, AclType.ModifyAcl | AclType.View, PermissionType.Read);

                ProcessReader processReader = new ProcessReader();
                // ProcessReader works out which of the supplied items are unused, so this method
                // adds only validation and exception conversion.
                unusedProcessItems = processReader.GetProcessUnusedItems(processIdentity, processItems);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return unusedProcessItems;
        }

        /// <summary>
        /// Gets the unused items of the skin.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="processIdentity">
        /// The process identity.
        /// </param>
        /// <param name="processItems">
        /// The process items.
        /// </param>
        /// <returns>
        /// The <see cref="ProcessItemCollection"/>.
        /// </returns>
        public ProcessItemCollection GetSkinUnusedItems(string sessionId, ProcessIdentity processIdentity, ProcessItemCollection processItems)
        {
            ProcessItemCollection unusedProcessItems = null;
            try
            {
                // Both arguments must be non-null before the session is checked. The skin variant
                // mirrors GetProcessUnusedItems except that it delegates to GetSkinUnusedItems.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("processItems", processItems);
                SessionValidator.Validate(ref sessionId, false, AclType.ModifyAcl | AclType.View, PermissionType.Read);

                ProcessReader processReader = new ProcessReader();
                unusedProcessItems = processReader.GetSkinUnusedItems(processIdentity, processItems);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return unusedProcessItems;
        }

        /// <summary>
        /// Validates whether an event is in use in any of the fragments.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="caseIdentity">
        /// The case Identity.
        /// </param>
        /// <param name="eventName">
        /// The event Identity.
        /// </param>
        /// <returns>
        /// <c>true</c> if event in use; otherwise <c>false</c>.
        /// </returns>
        public bool IsEventInUseInCaseOrFragments(string sessionId, CaseIdentity caseIdentity, string eventName)
        {
            bool result = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                // The event name must be non-null and non-empty; a whitespace-only name passes
                // this check.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("eventName", eventName);
                SessionValidator.Validate(ref sessionId, false, AclType.ModifyAcl | AclType.View, PermissionType.Read);

                ProcessReader processReader = new ProcessReader();
                result = processReader.IsEventInUseInCaseOrFragments(caseIdentity, eventName);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets process metadata.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="processIdentities">
        /// Process identities.
        /// </param>
        /// <returns>
        /// A <see cref="ProcessMetadataCollection"/>
        /// </returns>
        public ProcessMetadataCollection GetProcessMetadata(string sessionId, ProcessIdentityCollection processIdentities)
        {
            ProcessMetadataCollection result = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentities", processIdentities);
                // Only the collection reference is checked for null; its items, and an empty
                // collection, go to ProcessReader unchanged.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                ProcessReader processReader = new ProcessReader();
                result = processReader.GetProcessMetadata(processIdentities);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }



        /// <summary>
        /// Internals the import processes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="exportedProcessData">The exported process data.</param>
        /// <param name="importOptions">The import options.</param>
        /// <param name="validateSession">if set to <c>true</c> [validate session].</param>
        public ProcessImportErrorCollection InternalImportProcesses(string sessionId, ExportedProcessData exportedProcessData, ProcessImportOptions importOptions, bool validateSession)
        {
            // The error collection starts empty but is replaced by the importer's result, so what
            // is returned is whatever InternalMultipleImportMaps produces.
            ProcessImportErrorCollection processImportErrors = new ProcessImportErrorCollection();
            ResourceIdentity loggedInUser = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("exportedProcessData", exportedProcessData);
                ArgumentValidator.ValidateForNotNull("importOptions", importOptions);
                // The session is validated in both branches; the flag only chooses the
                // requirement. When true, it requires the ModifyAcl and View flags with Modify
                // permission. When false, it requires the Administrator and SystemAdministrator
                // flags with View permission.
                if (validateSession)
                {
                    loggedInUser = SessionValidator.Validate(ref sessionId, false, AclType.ModifyAcl | AclType.View, PermissionType.Modify);
                }
                else
                {
                    loggedInUser = SessionValidator.Validate(ref sessionId, false, AclType.Administrator | AclType.SystemAdministrator, PermissionType.View);
                }

                // The user returned by validation is handed to the importer. It is null only if
                // neither branch assigned it, which cannot happen once validation returns.
                ProcessesImporterExporter importerExporter = new ProcessesImporterExporter(loggedInUser);
                processImportErrors = importerExporter.InternalMultipleImportMaps(exportedProcessData, importOptions);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processImportErrors;
        }

        /// <summary>
        /// Internals the get import processes data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processesToImport">The processes to import.</param>
        /// <param name="validateSession">if set to <c>true</c> [validate session].</param>
        internal ImportProcessDataCollection InternalGetImportProcessesData(string sessionId, ExportedProcessCollection processesToImport, bool validateSession)
        {
            // The same flag-driven choice of ACL requirement as InternalImportProcesses applies
            // here, except that the validateSession branch asks only for Read permission.
            ImportProcessDataCollection importProcessesData = new ImportProcessDataCollection();
            ResourceIdentity loggedInUser = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("processesToImport", processesToImport);
                if (validateSession)
                {
                    loggedInUser = SessionValidator.Validate(ref sessionId, false, AclType.ModifyAcl | AclType.View, PermissionType.Read);
                }
                else
                {
                    loggedInUser = SessionValidator.Validate(ref sessionId, false, AclType.Administrator | AclType.SystemAdministrator, PermissionType.View);
                }

                ProcessReader processReader = new ProcessReader();
                ProcessesImporterExporter importerExporter = new ProcessesImporterExporter(loggedInUser);
                ImportProcessData processData = null;
                foreach (var processToImport in processesToImport)
                {
                    // This fresh instance is always overwritten by one of the three branches
                    // below, so it never reaches the result as it is.
                    processData = new ImportProcessData();
                    // The order of the checks matters. Anything that is not a skin file is read as
                    // process maps. Is55SkinFile is consulted only for skin files, and all other
                    // skin files fall through to GetSkinAndInfoInXml.
                    if (!importerExporter.IsSkinFile(processToImport.Xml))
                    {
                        processData = processReader.GetMapsAndInfoInXml(processToImport.Xml, false);
                    }
                    else if (importerExporter.Is55SkinFile(processToImport.Xml))
                    {
                        processData = importerExporter.Get55SkinAndInfoInXml(processToImport.Xml);
                    }
                    else
                    {
                        processData = importerExporter.GetSkinAndInfoInXml(processToImport.Xml);
                    }

                    // AddUnique merges each item's data into the result, so the result can hold
                    // fewer entries than processesToImport.
                    importProcessesData.AddUnique(processData);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return importProcessesData;
        }

        /// <summary>
        /// Exports the processes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processesToExport">The processes to export.</param>
        /// <param name="exportOptions">The export options.</param>
        /// <param name="zippedStream">The zipped stream.</param>
        internal ExportedProcessCollection ExportProcesses(string sessionId, ProcessIdentityCollection processesToExport, ProcessExportOptions exportOptions, Stream zippedStream)
        {
            ExportedProcessCollection exportedProcesses = new ExportedProcessCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("processesToExport", processesToExport);
                // The session is validated once for the whole batch. The sessionId possibly
                // rewritten by this ref call is what each ExportProcess call then receives.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                foreach (ProcessIdentity processId in processesToExport)
                {
                    // Every process is exported into the same zippedStream. The per-process
                    // collections are merged with AddUniqueData, so entries shared between
                    // processes are not expected to repeat in the combined result.
                    ExportedProcessCollection exportedSingleProcess = ExportProcess(sessionId, processId, exportOptions, zippedStream);
                    exportedProcesses.AddUniqueData(exportedSingleProcess);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return exportedProcesses;
        }
    }
}

#pragma warning restore 1591
