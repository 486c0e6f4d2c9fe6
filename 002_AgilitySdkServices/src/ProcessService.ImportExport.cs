/*
 * Forwards the SDK's process calls for skins, import and export, deletion, process documents,
 * associated files and in-use checks to core services through service channels. Each method first
 * validates its arguments. It then opens a channel factory from CoreServicesCommunicator in a
 * using block, creates a channel and turns the SDK arguments into core model objects with
 * ConvertToCoreModel or ConvertCollectionToCoreModel. It calls the matching core operation and
 * maps any result back with ConvertFromCoreModel. Any exception, including a validation failure,
 * is rethrown as whatever ExceptionHandler.ProcessExceptionAsFault returns. No state is kept
 * between calls, because every method builds and disposes its own factory.
 */
using System;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Skins;
using Agility.Sdk.Model.Milestones;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.WorkQueueDefinitions;

namespace Agility.Sdk.Services
{
    public partial class ProcessService : DefaultSdkServiceBehavior, IProcessService
    {
        #region auto-generated

        /// <summary>
        /// Reverts a skin through the core process service and returns the identity the core
        /// reports back.
        /// </summary>
        public SkinIdentity RevertSkin(string sessionId, SkinIdentity skinIdentity)
        {
            // The result is created before the try block, so a null reply from the core yields a
            // default SkinIdentity rather than null.
            SkinIdentity sdkSkinIdentity = new SkinIdentity();

            try
            {
                // Validation runs inside the try block, so a null skinIdentity also leaves through
                // ProcessExceptionAsFault instead of as a raw validation exception.
                ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);

                // The using block disposes the factory when the call ends, even on failure, so
                // each call gets a fresh channel and nothing is pooled here.
                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    // The variable named session holds the converted skin identity, which is what
                    // the core RevertSkin receives.
                    var session = skinIdentity.ConvertToCoreModel();
                    var coreSkinIdentity = client.RevertSkin(sessionId, session);
                    if (coreSkinIdentity != null)
                    {
                        sdkSkinIdentity.ConvertFromCoreModel(coreSkinIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                // ProcessExceptionAsFault builds the exception that is thrown, so callers never
                // see the original exception type directly, only what the handler makes of it.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return sdkSkinIdentity;
        }

        /// <summary>
        /// Asks the core to describe what importing one exported process would involve, without
        /// importing it.
        /// </summary>
        public ImportProcessData GetImportProcessData(string sessionId, ExportedProcess processToImport)
        {
            var sdkImportProcessData = new ImportProcessData();

            try
            {
                ArgumentValidator.ValidateForNotNull("processToImport", processToImport);
                // The second check guards the Xml member of the wrapper, since the wrapper alone
                // being non-null is not enough for the conversion and the core call.
                ArgumentValidator.ValidateForNotNull("processToImport Xml", processToImport.Xml);

                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    var exportedProcess = processToImport.ConvertToCoreModel();
                    // When the core returns null, the empty ImportProcessData created above is
                    // returned unchanged.
                    var cordImportProcessData = client.GetImportProcessData(sessionId, exportedProcess);
                    if (cordImportProcessData != null)
                    {
                        sdkImportProcessData.ConvertFromCoreModel(cordImportProcessData);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return sdkImportProcessData;
        }

        /// <summary>
        /// Collection form of GetImportProcessData; only the collection itself is checked, and the
        /// Xml of each item is not validated here as it is in the single-item method.
        /// </summary>
        public ImportProcessDataCollection GetImportProcessesData(string sessionId,
            ExportedProcessCollection processesToImport)
        {
            var sdkImportProcessData = new ImportProcessDataCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("processesToImport", processesToImport);

                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    // The core collection is created first because ConvertCollectionToCoreModel
                    // fills the collection it is given rather than returning a new one.
                    var exportedProcesses = new DalsaTix.Core.Model.Processes.ExportedProcessCollection();
                    processesToImport.ConvertCollectionToCoreModel(exportedProcesses);
                    var cordImportProcessData = client.GetImportProcessesData(sessionId, exportedProcesses);
                    if (cordImportProcessData != null)
                    {
                        sdkImportProcessData.ConvertFromCoreModel(cordImportProcessData);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return sdkImportProcessData;
        }

        /// <summary>
        /// Sends raw skin XML to the core ImportProcessSkin operation with no model conversion; the
        /// string must be neither null nor empty.
        /// </summary>
        public void ImportSkin(string sessionId, string skinXml)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("skinXml", skinXml);

                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    // Nothing is returned, so a failed import is only visible to the caller as the
                    // thrown fault.
                    client.ImportProcessSkin(sessionId, skinXml);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Deletes several processes in one core call and returns the per-process errors the core
        /// reports; an empty collection comes back when the core returns null.
        /// </summary>
        public DeleteProcessErrorCollection DeleteProcesses(string sessionId, ProcessIdentityCollection processes)
        {
            var sdkDeleteProcessErrors = new DeleteProcessErrorCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("processes", processes);

                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    // The SDK identities are copied into this new core collection, which is then
                    // the only argument the core sees.
                    var processesToDelete = new DalsaTix.Core.Model.Processes.ProcessIdentityCollection();
                    processes.ConvertCollectionToCoreModel(processesToDelete);
                    DalsaTix.Core.Model.Processes.DeleteProcessErrorCollection coreDeleteErrors =
                        client.DeleteProcesses(sessionId, processesToDelete);

                    if (coreDeleteErrors != null)
                    {
                        sdkDeleteProcessErrors.ConvertFromCoreModel(coreDeleteErrors);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return sdkDeleteProcessErrors;
        }

        /// <summary>
        /// Returns the core's name string as is; the method adds no default, so whatever the core
        /// returns, null included, reaches the caller.
        /// </summary>
        public string GetLatestProcessName(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    var coreProcessIdentity = processIdentity.ConvertToCoreModel();
                    // Returning from inside the using block still disposes the factory before the
                    // value reaches the caller.
                    return client.GetLatestProcessNameForId(sessionId, coreProcessIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Exports several processes with one set of options; both the identity collection and the
        /// options must be non-null, and the labels given to the validator are the type names.
        /// </summary>
        public ExportedProcessCollection ExportProcesses(string sessionId,
            ProcessIdentityCollection processesToExport, ProcessExportOptions exportOptions)
        {
            var sdkExportedProcesses = new ExportedProcessCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("ProcessIdentityCollection", processesToExport);
                ArgumentValidator.ValidateForNotNull("ProcessExportOptions", exportOptions);

                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    // The options and the identities are converted separately and passed as two
                    // arguments to the single core ExportProcesses call.
                    var coreProcessExportOptions = exportOptions.ConvertToCoreModel();
                    var coreProcessIdentities = new DalsaTix.Core.Model.Processes.ProcessIdentityCollection();
                    processesToExport.ConvertCollectionToCoreModel(coreProcessIdentities);
                    var coreExportedProcessCollection = client.ExportProcesses(sessionId, coreProcessIdentities,
                        coreProcessExportOptions);
                    if (coreExportedProcessCollection != null)
                    {
                        sdkExportedProcesses.ConvertFromCoreModel(coreExportedProcessCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return sdkExportedProcesses;
        }

        /// <summary>
        /// Exports a single process but still returns a collection, mirroring the core
        /// ExportProcess reply; it is empty when the core returns null.
        /// </summary>
        public ExportedProcessCollection ExportProcess(string sessionId, ProcessIdentity processToExport,
            ProcessExportOptions exportOptions)
        {
            var sdkExportedProcesses = new ExportedProcessCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("ProcessIdentity", processToExport);
                ArgumentValidator.ValidateForNotNull("ProcessExportOptions", exportOptions);

                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    var coreProcessExportOptions = exportOptions.ConvertToCoreModel();
                    var coreProcessIdentity = processToExport.ConvertToCoreModel();
                    var coreExportedProcessCollection = client.ExportProcess(sessionId, coreProcessIdentity,
                        coreProcessExportOptions);
                    if (coreExportedProcessCollection != null)
                    {
                        sdkExportedProcesses.ConvertFromCoreModel(coreExportedProcessCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return sdkExportedProcesses;
        }

        /// <summary>
        /// Imports exported processes with the given options and returns the import errors reported
        /// by the core.
        /// </summary>
        public ProcessImportErrorCollection ImportProcesses(string sessionId,
            ExportedProcessCollection processesToImport, ProcessImportOptions importOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("ProcessIdentity", processesToImport);
                ArgumentValidator.ValidateForNotNull("ProcessImportOptions", importOptions);

                // The result is created inside the try block and returned from it, so it reaches
                // the caller only when every step succeeds.
                var sdkProcessImportErrorCollection = new ProcessImportErrorCollection();
                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    var coreProcessImportOptions = importOptions.ConvertToCoreModel();
                    var coreExportedProcessCollection =
                        new DalsaTix.Core.Model.Processes.ExportedProcessCollection();
                    processesToImport.ConvertCollectionToCoreModel(coreExportedProcessCollection);

                    // The core import takes an ExportedProcessData, so the converted collection is
                    // wrapped in a new one with only its ExportedProcessCollection set.
                    var process = new DalsaTix.Core.Model.Processes.ExportedProcessData();
                    process.ExportedProcessCollection = coreExportedProcessCollection;
                    var coreProcessImportErrorCollection = client.ImportProcesses(sessionId, process,
                        coreProcessImportOptions);
                    // The core's error collection is mapped back onto the SDK collection, which is
                    // the method's only output.
                    sdkProcessImportErrorCollection.ConvertFromCoreModel(coreProcessImportErrorCollection);
                }

                return sdkProcessImportErrorCollection;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        
        /// <summary>
        /// Like ImportProcesses, but the caller supplies the whole ExportedProcessData, which is
        /// converted as a unit instead of being built here from a bare collection.
        /// </summary>
        public ProcessImportErrorCollection ImportProcesses2(string sessionId,
            ExportedProcessData exportedProcessData, ProcessImportOptions2 importOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("exportedProcessData", exportedProcessData);
                ArgumentValidator.ValidateForNotNull("ProcessImportOptions", importOptions);

                var sdkProcessImportErrorCollection = new ProcessImportErrorCollection();
                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    // The options are cast to ProcessImportOptions before conversion, so they
                    // travel to the core as the same options type that ImportProcesses uses.
                    var coreProcessImportOptions = ((ProcessImportOptions)importOptions).ConvertToCoreModel();
                    var coreExportedProcessData = new DalsaTix.Core.Model.Processes.ExportedProcessData();
                    coreExportedProcessData = exportedProcessData.ConvertToCoreModel();

                    // This is the same core ImportProcesses operation that the method above calls.
                    var coreProcessImportErrorCollection = client.ImportProcesses(sessionId, coreExportedProcessData,
                        coreProcessImportOptions);
                    sdkProcessImportErrorCollection.ConvertFromCoreModel(coreProcessImportErrorCollection);
                }

                return sdkProcessImportErrorCollection;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Fetches a process document built by the core from the given settings and maps it into a
        /// new SDK ProcessDocument.
        /// </summary>
        public ProcessDocument GetProcessDocument(string sessionId, ProcessDocumentSettings processDocumentSettings)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processDocumentSettings", processDocumentSettings);

                var serviceResponse = new ProcessDocument();

                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    var settings = processDocumentSettings.ConvertToCoreModel();
                    var response = new DalsaTix.Core.Model.Processes.ProcessDocument();
                    response = client.GetProcessDocument(sessionId, settings);
                    // The core reply is mapped onto the SDK object, which is returned after the
                    // factory is disposed.
                    serviceResponse.ConvertFromCoreModel(response);
                }

                return serviceResponse;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Sends a batch of associated-file updates for activities to the core in one call.
        /// </summary>
        public void UpdateActivitiesAssociatedFile(string sessionId,
            ProcessActivityAssociatedFileCollection processActivityAssociatedFiles)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processActivityAssociatedFiles", processActivityAssociatedFiles);

                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    var activityFiles = new DalsaTix.Core.Model.Processes.ProcessActivityAssociatedFileCollection();
                    // Each SDK item is converted one by one and added in the order enumerated; an
                    // empty input sends an empty core collection.
                    foreach (var processActivityAssociatedFile in processActivityAssociatedFiles)
                    {
                        var activityFile = processActivityAssociatedFile.ConvertToCoreModel();
                        activityFiles.Add(activityFile);
                    }

                    client.UpdateActivitiesAssociatedFile(sessionId, activityFiles);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Updates the associated form of one process; the value passed to the validator is
        /// labelled processAssociatedFile.
        /// </summary>
        public void UpdateAssociatedFileForProcess(string sessionId, ProcessAssociatedForm processAssociatedForm)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processAssociatedFile", processAssociatedForm);

                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    var coreEntity = processAssociatedForm.ConvertToCoreModel();
                    client.UpdateAssociatedFileForProcess(sessionId, coreEntity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Unlike the other methods, this takes no session id, and the core ExportProcessDocument
        /// call receives none either.
        /// </summary>
        public ExportedProcessDocument ExportProcessDocument(ProcessIdentityCollection processesToExport, ProcessDocumentExportOptions options)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processesToExport", processesToExport);
                ArgumentValidator.ValidateForNotNull("options", options);

                var serviceResponse = new ExportedProcessDocument();

                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    var processes = new DalsaTix.Core.Model.Processes.ProcessIdentityCollection();
                    // The identities fill a fresh core collection, and the options are converted
                    // on their own before both are passed to the core.
                    processesToExport.ConvertCollectionToCoreModel(processes);
                    var exportOptions = new DalsaTix.Core.Model.Processes.ProcessDocumentExportOptions();
                    exportOptions = options.ConvertToCoreModel();
                    var response = client.ExportProcessDocument(processes, exportOptions);
                    serviceResponse.ConvertFromCoreModel(response);
                }

                return serviceResponse;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Routes to the core resource service rather than the process service, because that is
        /// where this removal is exposed.
        /// </summary>
        public void RemoveProcessSkillLevelRatio(string sessionId, ProcessIdentity processIdentity, short skillLevel, short ratioType)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IResourceService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IResourceService client = serviceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.Processes.ProcessIdentity id = processIdentity.ConvertToCoreModel();
                    // skillLevel and ratioType are passed through as received, with no range check
                    // at this layer.
                    client.RemoveProcessSkillLevelRatio(sessionId, id, skillLevel, ratioType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Asks the core process service whether a milestone is in use by processes associated with
        /// the given process and type.
        /// </summary>
        public bool IsMilestoneInUse(string sessionId, Sdk.Model.Processes.ProcessIdentity processIdentity, short processType, MilestoneIdentity milestoneIdentity)
        {
            // This false is returned only if the core call is never reached without an exception;
            // any failure throws instead.
            bool milestoneInUse = false;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("milestoneIdentity", milestoneIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessService client = serviceChannelFactory.CreateChannel();
                    var coreProcessIdentity = processIdentity.ConvertToCoreModel();
                    var coreMilestoneIdentity = milestoneIdentity.ConvertToCoreModel();
                    // A numeric cast to an enum does not check that the value is a defined member,
                    // so any short passes through to the core.
                    var coreProcessType = (DalsaTix.Core.Model.Enumerations.ProcessType)processType;

                    milestoneInUse = client.IsMilestoneInUseAssocProcesses(
                        sessionId,
                        coreProcessIdentity,
                        coreProcessType,
                        coreMilestoneIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return milestoneInUse;
        }

        /// <summary>
        /// Looks up the work queue definition for a process through the core work queue definition
        /// service.
        /// </summary>
        public WorkQueueDefinitionIdentity GetProcessWorkQueueDefinition(string sessionId, ProcessIdentity processIdentity)
        {
            // This method returns null, not an empty object, when the core finds no definition.
            WorkQueueDefinitionIdentity workQueueDefinitionIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IWorkQueueDefinitionService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    var processId = processIdentity.ConvertToCoreModel();
                    var coreWorkQueueDefinitionIdentity = client.GetDefinitionNameForMap(sessionId, processId);

                    if (coreWorkQueueDefinitionIdentity != null)
                    {
                        // The SDK identity is created only when the core returned one, which keeps
                        // the null result above for the no-match case.
                        workQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
                        workQueueDefinitionIdentity.ConvertFromCoreModel(coreWorkQueueDefinitionIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return workQueueDefinitionIdentity;
        }

        /// <summary>
        /// Same shape as IsMilestoneInUse, but processType is forwarded as the raw short, with no
        /// enum cast, to the core role check.
        /// </summary>
        public bool IsRoleInUse(string sessionId, ProcessIdentity processIdentity, short processType, RoleIdentity roleIdentity)
        {
            bool roleInUse = false;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessService client = serviceChannelFactory.CreateChannel();
                    var coreProcessIdentity = processIdentity.ConvertToCoreModel();
                    var coreRoleIdentity = roleIdentity.ConvertToCoreModel();

                    roleInUse = client.IsRoleInUseAssocProcesses(
                        sessionId,
                        coreProcessIdentity,
                        processType,
                        coreRoleIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return roleInUse;
        }

        /// <summary>
        /// Imports an XPDL document given as a string and returns the import errors the core
        /// reports.
        /// </summary>
        public XpdlImportErrorCollection ImportXpdl(string sessionId, string xpdlToImport)
        {
            var xpdlImportErrorCollection = new XpdlImportErrorCollection();

            try
            {
                // The string must be neither null nor empty; the label handed to the validator is
                // processToImport.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processToImport", xpdlToImport);

                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = serviceChannelFactory.CreateChannel();
                    var coreXpdlImportErrorCollection = client.ImportXpdl(sessionId, xpdlToImport);

                    // An empty error collection is returned when the core gives back null, so
                    // callers can read an empty result as a run with no reported errors.
                    if (coreXpdlImportErrorCollection != null)
                    {
                        xpdlImportErrorCollection.ConvertFromCoreModel(coreXpdlImportErrorCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return xpdlImportErrorCollection;
        }
        #endregion

    }
}
