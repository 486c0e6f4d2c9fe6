/*
 * Wraps the service channels supplied by a TaldeRoFactory so that callers can run capture, job,
 * activity, server, case, resource, user, process and form-variant operations without passing the
 * session id each time. Every wrapper method passes the SessionId given at construction as the
 * first service argument. Most methods only build the identity, filter or collection object that
 * the service signature expects from plain ids, then return the service result unchanged. The user
 * session is validated once, on the first read of CurrentSession, and that result is reused by the
 * current-resource lookups.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;

using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Forms.FormVariants;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Users;
using Agility.Sdk.Model.Variables;

namespace Galtarix.ApAgility.Kta
{
    /// <summary>
    /// Provides access to TaldeRo API
    /// </summary>
    public class KtaContext
    {
        /// <summary>
        /// Every service property below reads through this factory on each access; this class does
        /// not cache channels itself.
        /// </summary>
        private readonly TaldeRoFactory ktaFactory;

        /// <summary>
        /// Fixed for the lifetime of the object and sent with every service call made through this
        /// context.
        /// </summary>
        public string SessionId { get; }
        /// <summary>
        /// Validates lazily and caches the result. Because ?? tests for null, a null result from
        /// ValidateSession is not cached and the next read asks the service again. A non-null
        /// session is kept for all later reads, even if its IsValid is false.
        /// </summary>
        public Session CurrentSession => currentSession ?? (currentSession = ValidateSession());

        /// <summary>
        /// The factory is only borrowed: nothing here disposes it, so the caller remains
        /// responsible for disposing the TaldeRoFactory.
        /// </summary>
        public KtaContext(TaldeRoFactory ktaFactory, string sessionId)
        {
            this.ktaFactory = ktaFactory;
            this.SessionId = sessionId;
        }

        /// <summary>
        /// Backing field for CurrentSession; it stays null until validation returns a session.
        /// </summary>
        private Session currentSession;

        #region Factory services properties
        /// <summary>
        /// These properties forward straight to the factory, so they return either a lazily created
        /// channel or whatever was injected through the factory's Set methods.
        /// </summary>
        public Agility.Sdk.Model.Interfaces.Services.ICaptureDocumentService CaptureDocumentService => ktaFactory.CaptureDocumentService;

        public Agility.Sdk.Model.Interfaces.Services.ICaptureConfigurationService CaptureConfigurationService => ktaFactory.CaptureConfigurationService;

        public Agility.Sdk.Model.Interfaces.Services.IServerService ServerService => ktaFactory.ServerService;

        public Agility.Sdk.Model.Interfaces.Services.IJobService JobService => ktaFactory.JobService;

        public Agility.Sdk.Model.Interfaces.Services.ICaseService CaseService => ktaFactory.CaseService;

        public Agility.Sdk.Model.Interfaces.Services.IResourceService ResourceService => ktaFactory.ResourceService;

        public Agility.Sdk.Model.Interfaces.Services.IActivityService ActivityService => ktaFactory.ActivityService;

        public Agility.Sdk.Model.Interfaces.Services.IUserService UserService => ktaFactory.UserService;

        public Agility.Sdk.Model.Interfaces.Services.IProcessService ProcessService => ktaFactory.ProcessService;

        public Agility.Sdk.Model.Interfaces.Services.IFormVariantService FormVariantService => ktaFactory.FormVariantService;
        #endregion

        #region Capture Document Service functions
        public Document GetDocument(string documentId)
        {
            return CaptureDocumentService.GetDocument(SessionId, null, documentId);
        }

        public void UpdateDocumentFieldValues(string documentId, RuntimeFieldCollection fieldCollection)
        {
            CaptureDocumentService.UpdateDocumentFieldValues(SessionId, null, documentId, fieldCollection);
        }

        public DataSet GetDocumentTableFieldValue(string documentId, string tableName)
        {
            // The table field is identified by its name alone; no id is set on the identity.
            TableFieldIdentity fieldIdentity = new TableFieldIdentity
            {
                Name = tableName
            };

            return CaptureDocumentService.GetDocumentTableFieldValue(SessionId, null, documentId, fieldIdentity);
        }

        public DocumentIdentity CreateDocument(DocumentDataInput dataInput)
        {
            // CreateDocuments works on a collection, so the single input is wrapped in a
            // one-element collection and the first returned identity is handed back.
            DocumentDataInputCollection documentDataInputs = new DocumentDataInputCollection { dataInput };
            DocumentIdentityCollection docIdentityResults = CaptureDocumentService.CreateDocuments(SessionId, null, null, null, null, documentDataInputs);

            return docIdentityResults[0];
        }

        public DocumentImage GetImage(string imageId, int width, int height, string fileType)
        {
            return CaptureDocumentService.GetImage(SessionId, null, imageId, width, height, fileType);
        }

        public Stream GetDocumentFile(string documentId, string fileType)
        {
            return CaptureDocumentService.GetDocumentFile(SessionId, null, documentId, fileType);
        }

        public void UpdateSourceFile(string documentId, DocumentSourceFile sourceFile)
        {
            CaptureDocumentService.UpdateSourceFile(SessionId, null, documentId, sourceFile);
        }

        public void DeleteTableFieldRow(string documentId, string tableFieldId, int index)
        {
            // The service takes a collection of row indexes, so the single index is wrapped;
            // exactly one row index is sent per call.
            RowIndexCollection rowIndexCollection = new RowIndexCollection { new RowIndex {Index = index}};
            CaptureDocumentService.DeleteTableFieldRow(SessionId, null, documentId, tableFieldId, rowIndexCollection);
        }

        public void InsertTableFieldRow(string documentId, string tableFieldId, int index)
        {
            // Unlike deletion, insertion passes the row index directly instead of a collection.
            CaptureDocumentService.InsertTableFieldRow(SessionId, null, documentId, tableFieldId, index);
        }

        public string GetTextExtension(string documentId, string name)
        {
            return CaptureDocumentService.GetTextExtension(SessionId, null, documentId, name);
        }
        #endregion

        #region Capture Configuration Service functions
        public DocumentGroup GetDocumentGroup(DocumentGroupIdentity groupIdentity)
        {
            return CaptureConfigurationService.GetDocumentGroup(SessionId, groupIdentity);
        }
        #endregion

        #region Job Service methods
        public VariableValueCollection GetJobVariablesValues(JobIdentity jobIdentity, VariableIdentityCollection variableIdentities)
        {
            return JobService.GetJobVariablesValues(SessionId, jobIdentity, variableIdentities);
        }

        public JobProperties2 GetJobProperties2(string jobId, JobHistoryFilter filter)
        {
            // Job calls need a JobIdentity, so the plain job id is wrapped with only Id set;
            // UpdateJobPriority below does the same.
            JobIdentity identity = new JobIdentity {Id = jobId };
            return JobService.GetJobProperties2(SessionId, identity, filter);
        }

        public void UpdateJobPriority(string jobId, short priority)
        {
            JobIdentity identity = new JobIdentity { Id = jobId };
            JobService.UpdateJobPriority(SessionId, identity, priority);
        }
        #endregion

        #region Activity Service methods
        /// <summary>
        /// The status value is passed through unchanged. ActivityLookup calls this with 0, 10 and
        /// 128 to fetch different sets of a job's activities.
        /// </summary>
        public JobActivityInfoCollection GetActivitiesInJobWithStatus(string jobId, short liveActivityStatus)
        {
            JobIdentity jobIdentity = new JobIdentity {Id = jobId};
            return ActivityService.GetActivitiesInJobWithStatus(SessionId, jobIdentity, liveActivityStatus);
        }

        public void UpdateActivityResources(JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
        {
            ActivityService.UpdateActivityResources(SessionId, jobActivityIdentity, resourceIdentityCollection);
        }

        /// <summary>
        /// Builds the identity of one activity instance from job id, node id and embedded process
        /// count, the same three values that LiveActivityInfo carries.
        /// </summary>
        public ResourceIdentityCollection GetActivityUsableResources(string jobId, short nodeId, short epc)
        {
            JobActivityIdentity jobActivityIdentity = new JobActivityIdentity
            {
                JobId = jobId, 
                NodeId = nodeId, 
                EmbeddedProcessCount = epc
            };

            return ActivityService.GetActivityUsableResources(SessionId, jobActivityIdentity);
        }
        #endregion

        #region Server Service functions
        public VariableSummaryCollection GetServerVariables(ServerVariablesFilter filter)
        {
            // When the caller leaves the server id unset, it is fetched from the service and
            // written into the caller's own filter object, so the filter comes back changed. Both
            // filter and filter.ServerIdentity must be non-null, otherwise reading Id throws a
            // NullReferenceException.
            if (filter.ServerIdentity.Id == null)
            {
                filter.ServerIdentity.Id = GetServerId();
            }
            return ServerService.GetServerVariables(SessionId, filter);
        }

        public VariableSummary GetServerVariable(string categoryId, string variableId)
        {
            // SearchText may return more than one variable, so the result is filtered again by
            // exact Id. FirstOrDefault returns null when no returned variable has that id.
            ServerVariablesFilter filter = new ServerVariablesFilter
            {
                CategoryIdentity = new CategoryIdentity { Id = categoryId },
                SearchText = variableId
            };
            return GetServerVariables(filter).FirstOrDefault(vs => vs.Id == variableId);
        }

        public string GetServerId()
        {
            return ServerService.GetServerId(SessionId);
        }

        public ServerSettings2 GetServerSettings()
        {
            return ServerService.GetServerSettings2(SessionId);
        }
        #endregion

        #region Case Service functions
        public string CreateNewCase(string processId, string caseReference, InputVariableCollection inputVariables)
        {
            // The case is started from the process id plus the input variables; the string the
            // service returns is passed back as is.
            ProcessIdentity processIdentity = new ProcessIdentity { Id = processId };

            CaseInitialization caseInitParams = new CaseInitialization { InputVariables = inputVariables };
            return CaseService.CreateCase(SessionId, processIdentity, caseReference, caseInitParams);
        }

        public bool DoesCaseExist(string caseReference)
        {
            var caseIdentity = new CaseIdentity
            {
                CaseReference = caseReference
            };

            return CaseService.DoesCaseExist(SessionId, caseIdentity);
        }
        #endregion

        #region Resource Service functions
        public ResourceSummaryCollection GetMembersOfGroup(string groupId, bool useManualWorkAllocationExclusion)
        {
            ResourceIdentity identity = new ResourceIdentity {Id = groupId};
            return ResourceService.GetMembersOfGroup(SessionId, identity, useManualWorkAllocationExclusion);
        }

        public bool IsResourceInGroup(string resourceId, string groupId)
        {
            return ResourceService.IsResourceInGroup(SessionId, new ResourceIdentity { Id = resourceId }, new ResourceIdentity { Id = groupId });
        }

        public bool IsCurrentResourceInGroup(string groupId)
        {
            // Throws before any group lookup when the current session is null or not valid.
            string resourceId = GetCurrentResourceId();
            return IsResourceInGroup(resourceId, groupId);
        }

        public ResourceIdentity GetResourceIdFromResourceIdentity2(ResourceIdentity2 identity)
        {
            return ResourceService.GetResourceIdFromResourceIdentity2(SessionId, identity);
        }

        public string GetResourceIdFromName(string resourceName)
        {
            // Only Name is set, so the resource is looked up by name.
            var resourceId = GetResourceIdFromResourceIdentity2(new ResourceIdentity2
            {
                Name = resourceName
            });
            // Returns null instead of throwing when the service returns no identity.
            return resourceId?.Id;
        }

        public string GetResourceName(string resourceId)
        {
            return ResourceService.GetResourceName(SessionId, new ResourceIdentity { Id = resourceId });
        }
        #endregion

        #region User Service functions
        public Session ValidateSession()
        {
            // Calls the service every time; CurrentSession is the cached path used by the methods
            // below.
            return UserService.ValidateSession(SessionId);
        }

        public string GetCurrentResourceId()
        {
            // CurrentSession can be read up to three times here. After a non-null result it
            // returns the cached session; while validation keeps returning null, each read calls
            // the service again.
            if (CurrentSession == null || !CurrentSession.IsValid)
            {
                throw new Exception("Current logon session is not valid");
            }
            return CurrentSession.ResourceId;
        }

        public string GetCurrentResourceName()
        {
            if (CurrentSession == null || !CurrentSession.IsValid)
            {
                throw new Exception("Current logon session is not valid");
            }
            return CurrentSession.DisplayName;
        }
        #endregion

        #region Process Service functions
        public ProcessActivitySummaryCollection GetActivitiesForProcess(ProcessIdentity processIdentity, ProcessActivityFilter filter)
        {
           return  ProcessService.GetActivitiesForProcess(SessionId, processIdentity, filter);
        }
        #endregion

        #region Form Variant Service functions
        public FormVariant GetFormVariant(string formName, string formVariantName)
        {
            // The service takes the variant name before the form name, which is the reverse of
            // this method's parameter order, so the two are swapped when forwarded.
            return FormVariantService.GetFormVariant(SessionId, formVariantName, formName);
        }

        /// <summary>
        /// Uses the same reversed order as GetFormVariant; in UpdateFormVariant, newName follows
        /// formName.
        /// </summary>
        public Agility.Sdk.Model.Capture.Variant.VariantIdentity AddFormVariant(string formName, string formVariantName, string description, FormVariantElements formElements)
        {
            return FormVariantService.AddFormVariant(SessionId, formVariantName, formName, description, formElements);
        }

        public void UpdateFormVariant(string formName, string formVariantName, string newName, string description, FormVariantElements formElements)
        {
            FormVariantService.UpdateFormVariant(SessionId, formVariantName, formName, newName, description, formElements);
        }
        #endregion
    }
}
