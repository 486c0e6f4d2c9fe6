/*
 * Exposes capture operations as a WCF service: saving field values for a folder or document,
 * creating a job or case from scanned input, and starting device separation. Each public method
 * validates the session id, which is passed by ref so the validator may change it, and then hands
 * the work to another component. CaptureRuntimeProcessor does saves, a job service channel creates
 * jobs, and TransformationServerCommunicator does separation. ScanCreateNewJob begins a reporting
 * activity through CreateContextData before calling the job service, then writes the new job id
 * into that same activity context.
 */
namespace DalsaTix.Core.Services
{
    using global::Agility.Common.Validation;
    using global::DalsaTix.Common.CaptureContext;
    using global::DalsaTix.Common.CustomAttributes;
    using global::DalsaTix.Common.ErrorHandling;
    using global::DalsaTix.Core.Capture;
    using global::DalsaTix.Core.Model;
    using global::DalsaTix.Core.Model.Capture;
    using global::DalsaTix.Core.Model.Capture.Scanning;
    using global::DalsaTix.Core.Model.Capture.Separation;
    using global::DalsaTix.Core.Model.Capture.Validation;
    using global::DalsaTix.Core.Model.CaseProcesses;
    using global::DalsaTix.Core.Model.Enumerations;
    using global::DalsaTix.Core.Model.Factories;
    using global::DalsaTix.Core.Model.Interfaces.Services;
    using global::DalsaTix.Core.Model.Processes;
    using global::DalsaTix.Core.TransformationServer;
    using global::DalsaTix.Core.Users;
    using global::Galtarix.CEBPM.ThinClient.DocumentServices;
    using System;
    using System.Collections.Generic;
    using System.ServiceModel.Activation;
    using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;

    /// <summary>
    /// Lets the service run with ASP.NET compatibility mode on, without requiring it.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CaptureDordalixService : DefaultServiceBehavior, ICaptureDordalixService
    {
        public FieldValidationResultCollection SaveChanges(string sessionId, CommonInfo coreCommonInfo, DordalixSaveChangesInputs inputs)
        {
            // This check runs before the try block, so a null inputs exception reaches the caller
            // without passing through ExceptionHandler.
            ArgumentValidator.ValidateForNotNull(nameof (inputs), (object) inputs);
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Only one side of the container is filled, chosen by IsFolder: either the folder
                // id and folder list or the document id and document list. The other side keeps
                // its default.
                ChangeContainer containerChange = new ChangeContainer();
                if (inputs.IsFolder)
                {
                    containerChange.FolderId = inputs.Id;
                    containerChange.FolderFields = new List<Field>();
                }
                else
                {
                    containerChange.DocumentId = inputs.Id;
                    containerChange.DocumentFields = new List<Field>();
                }
                // Each input becomes a Field with the same id and value, and all of them go into
                // the list picked above. An empty Fields list yields a container with an empty
                // list.
                foreach (DordalixFieldInput field in (List<DordalixFieldInput>) inputs.Fields)
                {
                    Field field1 = new Field() { Id = field.Id };
                    ((BaseField) field1).Value = (object) field.Value;
                    if (inputs.IsFolder)
                        containerChange.FolderFields.Add(field1);
                    else
                        containerChange.DocumentFields.Add(field1);
                }
                return new CaptureRuntimeProcessor().SaveChanges(sessionId, coreCommonInfo, (object) containerChange);
            }
            catch (Exception ex)
            {
                // Any failure inside the try, including session validation, is converted to a
                // fault by ExceptionHandler and thrown.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public DordalixScanCreateNewJobOutputs ScanCreateNewJob(
          string sessionId,
          DordalixScanCreateNewJobInputs dordalixCreateNewJobInputs)
        {
            try
            {
                // Unlike in SaveChanges, the null check sits inside the try, so a null input also
                // surfaces as a processed fault.
                ArgumentValidator.ValidateForNotNull("scanCreateNewJobInputs", (object) dordalixCreateNewJobInputs);
                SessionValidator.Validate(ref sessionId);
                DordalixScanCreateNewJobOutputs createNewJobOutputs1 = new DordalixScanCreateNewJobOutputs();
                // The channel factory is disposed when the using block ends, whether by return or
                // by exception.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> jobServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService channel = jobServiceChannelFactory.CreateChannel();
                    CreateJobWithDocumentsOutputs createDocumentsOutputs = new CreateJobWithDocumentsOutputs();
                    // Sets the row and column to -1 on every supplied document and folder field,
                    // changing the caller's input lists in place.
                    dordalixCreateNewJobInputs.DocumentFields.ForEach((Action<RuntimeField>) (x =>
                    {
                      x.TableColumn = -1;
                      x.TableRow = -1;
                    }));
                    dordalixCreateNewJobInputs.FolderFields.ForEach((Action<RuntimeField>) (x =>
                    {
                      x.TableColumn = -1;
                      x.TableRow = -1;
                    }));
                    // Appends one extra folder field with a fixed id and the value true. It is
                    // added after the -1 reset, so its row and column are not touched by it.
                    dordalixCreateNewJobInputs.FolderFields.Add(new RuntimeField("D735014F88744E3899D6AB8EAA84634A")
                    {
                      Value = (object) true
                    });
                    // Builds an initialization flagged FromDordalix with exactly one document,
                    // reusing the request's process input variables, document type and field
                    // lists.
                    DalsaTix.Core.Model.Processes.ProcessWithDocumentsInitialization withDocumentsInitialization = new DalsaTix.Core.Model.Processes.ProcessWithDocumentsInitialization();
                    withDocumentsInitialization.FromDordalix = true;
                    ((DalsaTix.Core.Model.Processes.ProcessInitialization) withDocumentsInitialization).InputVariables = dordalixCreateNewJobInputs.ProcessInitialization.InputVariables;
                    withDocumentsInitialization.Documents = new RuntimeDocumentCollection();
                    withDocumentsInitialization.Documents.Add(new RuntimeDocument()
                    {
                      DocumentTypeId = dordalixCreateNewJobInputs.DocumentTypeId,
                      RuntimeFields = dordalixCreateNewJobInputs.DocumentFields
                    });
                    withDocumentsInitialization.FolderFields = dordalixCreateNewJobInputs.FolderFields;
                    // Begins the reporting activity with an empty job id because the job does not
                    // exist until the service call below returns. The real id is written into the
                    // context afterwards.
                    this.CreateContextData(string.Empty);
                    // Workflow creates a plain job, Case creates a case under the supplied case
                    // reference, and EmbeddedJob creates a job inside an existing case, passing
                    // that reference wrapped in a CaseIdentity.
                    switch (dordalixCreateNewJobInputs.ProcessType)
                    {
                        case ProcessType.Workflow:
                            createDocumentsOutputs = channel.CreateJobWithDocuments(sessionId, dordalixCreateNewJobInputs.ProcessIdentity, withDocumentsInitialization);
                            break;
                        case ProcessType.Case:
                            createDocumentsOutputs = channel.CreateCaseWithDocuments(sessionId, dordalixCreateNewJobInputs.ProcessIdentity, dordalixCreateNewJobInputs.CaseReference, withDocumentsInitialization);
                            break;
                        case ProcessType.EmbeddedJob:
                            CaseIdentity caseRef = new CaseIdentity() { CaseReference = dordalixCreateNewJobInputs.CaseReference };
                            createDocumentsOutputs = channel.CreateJobInCaseWithDocuments(sessionId, dordalixCreateNewJobInputs.ProcessIdentity, caseRef, withDocumentsInitialization);
                            break;
                    }
                    // Copies the ids from the service result. The job id is also stored on the
                    // activity context begun by CreateContextData, which the cast on the next line
                    // relies on.
                    createNewJobOutputs1.JobId = createDocumentsOutputs.JobIdentity.Id;
                    createNewJobOutputs1.DocumentId = createDocumentsOutputs.DocumentId;
                    createNewJobOutputs1.FolderId = createDocumentsOutputs.FolderId;
                    ((TaldeRoActivityContextBase) CaptureContextData.Current.ActivityContext).JobId = createNewJobOutputs1.JobId;
                    return createNewJobOutputs1;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void PerformDeviceSeparation(
          string sessionId,
          ScanVrsProfile scanVrsProfile,
          SeparationProfile separationProfile,
          ClassificationGroupIdentity classificationGroupIdentity,
          string folderId)
        {
            // Only the folder id is checked; the profiles and group identity are passed to the
            // communicator as given. There is no try block here, so exceptions are not converted
            // to faults.
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof (folderId), folderId);
            SessionValidator.Validate(ref sessionId);
            new TransformationServerCommunicator().PerformDeviceSeparation(scanVrsProfile, separationProfile, classificationGroupIdentity, folderId);
        }

        /// <summary>
        /// Starts a ScanCreateNewJob reporting activity on the current capture context with an
        /// embedded process count and node id of zero. It then switches ReportingSystemChangeMode
        /// on for that context.
        /// </summary>
        private void CreateContextData(string jobId)
        {
            CaptureContextData current = CaptureContextData.Current;
            TaldeRoActivityContextBase activityContext = new TaldeRoActivityContextBase();
            ReportingActivityType reportingActivityType = ReportingActivityType.ScanCreateNewJob;
            activityContext.ActivityType = reportingActivityType;
            activityContext.EmbeddedProcessCount = (short) 0;
            activityContext.JobId = jobId;
            activityContext.NodeId = (short) 0;
            current.BeginActivityExecution(activityContext);
            current.ReportingSystemChangeMode = true;
        }
    }
}
