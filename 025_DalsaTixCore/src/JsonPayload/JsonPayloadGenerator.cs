using System;
using System.Collections.Generic;
using System.Linq;
using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Rest.Capture;
using Agility.Sdk.Model.Rest.CaseProcesses;
using Agility.Sdk.Model.Rest.Jobs;
using Agility.Sdk.Model.Rest.Variables;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Variables;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RuntimeDocument = Agility.Sdk.Model.Capture.RuntimeDocument;
using RuntimeDocument2 = Agility.Sdk.Model.Capture.RuntimeDocument2;
using RuntimeField = Agility.Sdk.Model.Rest.Capture.RuntimeField;
using PageData = Agility.Sdk.Model.Capture.PageData;
using PageImageData = Agility.Sdk.Model.Capture.PageImageData;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using FolderType = DalsaTix.Core.Model.Capture.FolderType;
using ActivityType = Agility.Sdk.Model.Activities.ActivityType;
using CaptureConfigurationConstants = DalsaTix.Core.Model.Constants.CaptureConfigurationConstants;
using CaseIdentity = DalsaTix.Core.Model.CaseProcesses.CaseIdentity;
using BusinessRuleExecution = Agility.Sdk.Model.Rest.BusinessRules.BusinessRuleExecution;
using Sdk = Agility.Sdk;
using SdkVariableType = Agility.Sdk.Model.Variables.VariableType;
using ClassificationResultCollection = Agility.Sdk.Model.Rest.Capture.ClassificationResultCollection;
using ClassificationResult = Agility.Sdk.Model.Rest.Capture.ClassificationResult;
using PageTextOcrCollection = Agility.Sdk.Model.Rest.Capture.PageTextOcrCollection;
using PageTextOcr = Agility.Sdk.Model.Rest.Capture.PageTextOcr;
using WordCollection = Agility.Sdk.Model.Rest.Capture.WordCollection;
using Word = Agility.Sdk.Model.Rest.Capture.Word;
using PagePropertiesCollection = Agility.Sdk.Model.Rest.Capture.PagePropertiesCollection;
using PageProperties = Agility.Sdk.Model.Rest.Capture.PageProperties;
using FieldSystemPropertyCollection = Agility.Sdk.Model.Rest.Capture.FieldSystemPropertyCollection;
using FieldSystemProperty = Agility.Sdk.Model.Rest.Capture.FieldSystemProperty;
using DocumentVariableValue = DalsaTix.Core.Model.Variables.DocumentVariableValue;
using FolderVariableValue = DalsaTix.Core.Model.Variables.FolderVariableValue;
using FieldSummary = DalsaTix.Core.Model.Capture.FieldSummary;
using FieldGroup = DalsaTix.Core.Model.Capture.FieldGroup;
using FieldAttribute = DalsaTix.Core.Model.Capture.FieldAttribute;
using SimpleField = DalsaTix.Core.Model.Capture.SimpleField;
using BusinessRuleInput = Agility.Sdk.Model.Rest.BusinessRules.BusinessRuleInput;
using BusinessRuleInputCollection = Agility.Sdk.Model.Rest.BusinessRules.BusinessRuleInputCollection;
using BusinessRuleOutput = Agility.Sdk.Model.Rest.BusinessRules.BusinessRuleOutput;
using BusinessRuleOutputCollection = Agility.Sdk.Model.Rest.BusinessRules.BusinessRuleOutputCollection;
using CaseInitialization = Agility.Sdk.Model.CaseProcesses.CaseInitialization;
using CaseWithDocumentsInitialization = Agility.Sdk.Model.CaseProcesses.CaseWithDocumentsInitialization;
using CompletedActivity = Agility.Sdk.Model.Rest.Activities.CompletedActivity;
using DocumentFields = Agility.Sdk.Model.Rest.Capture.DocumentFields;
using DocumentFieldsCollection = Agility.Sdk.Model.Rest.Capture.DocumentFieldsCollection;
using DocumentFields2 = Agility.Sdk.Model.Rest.Capture.DocumentFields2;
using DocumentFields2Collection = Agility.Sdk.Model.Rest.Capture.DocumentFields2Collection;
using FieldAlternative = Agility.Sdk.Model.Rest.Capture.FieldAlternative;
using FieldAlternatives = Agility.Sdk.Model.Rest.Capture.FieldAlternativeCollection;
using FieldSystemProperties = Agility.Sdk.Model.Rest.Capture.FieldSystemProperties;
using InputVariable = Agility.Sdk.Model.Variables.InputVariable;
using InputVariableCollection = Agility.Sdk.Model.Variables.InputVariableCollection;
using JobIdentity = Agility.Sdk.Model.Jobs.JobIdentity;
using JobInitialization = Agility.Sdk.Model.Jobs.JobInitialization;
using JobProgressOutput = Agility.Sdk.Model.Rest.Jobs.JobProgressOutput;
using JobStatus = Agility.Sdk.Model.Jobs.JobStatus;
using JobWithDocumentInitialization = Agility.Sdk.Model.Jobs.JobWithDocumentInitialization;
using JobWithDocumentsInitialization = Agility.Sdk.Model.Jobs.JobWithDocumentsInitialization;
using JobWithDocumentsInitialization2 = Agility.Sdk.Model.Jobs.JobWithDocumentsInitialization2;
using NextActivity = Agility.Sdk.Model.Rest.Activities.NextActivity;
using NewDocument = Agility.Sdk.Model.Rest.Capture.NewDocument;
using NewDocument2 = Agility.Sdk.Model.Rest.Capture.NewDocument2;
using NewDocument3 = Agility.Sdk.Model.Rest.Capture.NewDocument3;
using NodeType = Agility.Sdk.Model.Rest.NodeType;
using ProcessIdentity = DalsaTix.Core.Model.Processes.ProcessIdentity;
using RuntimeDocumentCollection = Agility.Sdk.Model.Capture.RuntimeDocumentCollection;
using RuntimeDocument2Collection = Agility.Sdk.Model.Capture.RuntimeDocument2Collection;
using RuntimeField2 = Agility.Sdk.Model.Rest.Capture.RuntimeField2;
using RuntimeField2Collection = Agility.Sdk.Model.Rest.Capture.RuntimeField2Collection;
using RuntimeFieldCollection = Agility.Sdk.Model.Rest.Capture.RuntimeFieldCollection;
using RuntimeFieldIdentity = Agility.Sdk.Model.Capture.RuntimeFieldIdentity;
using RuntimeFieldToReturnCollection = Agility.Sdk.Model.Rest.Capture.RuntimeFieldToReturnCollection;
using RuntimeTableCell = Agility.Sdk.Model.Rest.Capture.RuntimeTableCell;
using RuntimeTableCellCollection = Agility.Sdk.Model.Rest.Capture.RuntimeTableCellCollection;
using VariableCollection = DalsaTix.Core.Model.Variables.VariableCollection;
using VariableConverter = DalsaTix.Core.Model.Variables.VariableConverter;
using VariableIdentity = Agility.Sdk.Model.Variables.VariableIdentity;
using VariableValue = Agility.Sdk.Model.Variables.VariableValue;
using VariableValueCollection = Agility.Sdk.Model.Variables.VariableValueCollection;
using WorkQueueDefinitions = Agility.Sdk.Model.WorkQueueDefinitions;
using VariableIdentityCollection = Agility.Sdk.Model.Variables.VariableIdentityCollection;
using CaptureField = DalsaTix.Core.Model.Capture.CaptureField;
using VariableType = DalsaTix.Core.Model.Enumerations.VariableType;
using FieldAttributeCollection = DalsaTix.Core.Model.Capture.FieldAttributeCollection;
using FieldSummaryCollection = DalsaTix.Core.Model.Capture.FieldSummaryCollection;

namespace DalsaTix.Core.JsonPayload
{
    /// <summary>
    /// Class that generates JSON payload for a process and for the activity.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is epic, so its required")]
    public partial class JsonPayloadGenerator
    {
        /// <summary>
        /// Represents the JobActivityId template string: PROCESSNAME-VERSION-NODEID
        /// </summary>
        private const string JobActivityIdTemplate = "{0}-{1}-{2}";

        #region Template generators

        /// <summary>
        /// Generates SDK Json Payload for DalsaTix Process.
        /// </summary>
        /// <param name="methodSignature">Method Signature</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>JsonPayload</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is Ok as per initial review")]
        public Model.Server.JsonPayload GenerateSdkJsonPayloadForProcess(string methodSignature,
            ProcessIdentity processIdentity)
        {
            // Stays null when no case below matches, so callers must expect a null payload for any
            // unrecognised method name.
            Model.Server.JsonPayload payload = null;
            // Rejects a null or empty signature before it is split, so the Split call below never
            // runs on null.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("methodSignature", methodSignature);
            // Splits on every dot: for "CaseService.RaiseEvent" item 0 is "CaseService" and item 1
            // is "RaiseEvent". A signature with no dot yields only item 0, so the switch below
            // throws IndexOutOfRangeException; segments after the second are ignored.
            string[] methodSignatureItems = methodSignature.Split('.');

            // Only the part before the first dot is compared, ignoring case, so
            // "caseservice.RaiseEvent" also counts as a case process. The flag is read by
            // RaiseEvent alone, which then sends a case identity instead of a job identity.
            bool isCaseRelatedProcess = methodSignatureItems[0].Equals("CaseService", StringComparison.OrdinalIgnoreCase)
                                            ? true
                                            : false;

            // Method names are matched exactly and case-sensitively. The service part is not
            // checked here, so for example "JobService.CreateCase2" still reaches the case
            // generator, and an unknown name falls through to return null.
            switch (methodSignatureItems[1])
            {
                case "CreateJob":
                    payload = this.GenerateJsonPayloadForCreateJobAPI(processIdentity);
                    break;

                case "CreateJobWithDocuments":
                    payload = this.GenerateJsonPayloadForCreateJobWithDocumentsAPI(processIdentity);
                    break;

                case "CreateJobWithDocumentsAndProgress2":
                    payload = this.GenerateJsonPayloadForCreateJobWithDocumentsAndProgress2API(processIdentity);
                    break;

                case "CreateJobAndProgress":
                    payload = this.GenerateJsonPayloadForCreateJobAndProgressAPI(processIdentity);
                    break;

                case "CreateJobSync":
                    payload = this.GenerateJsonPayloadForCreateJobSyncAPI(processIdentity);
                    break;

                case "CreateJobSyncWithDocument":
                    payload = this.GenerateJsonPayloadForCreateJobSyncWithDocumentAPI(processIdentity);
                    break;

                case "CreateJobSyncWithDocuments":
                    payload = this.GenerateJsonPayloadForCreateJobSyncWithDocumentsAPI(processIdentity);
                    break;

                case "RaiseEvent":
                    payload = this.GenerateJsonPayloadForRaiseEventAPI(processIdentity, isCaseRelatedProcess);
                    break;

                // UpdateJobState and ChangeCaseState need no process identity: their parameters
                // are only a placeholder identity and an empty state, and neither produces return
                // text.
                case "UpdateJobState":
                    payload = this.GenerateJsonPayloadForUpdateJobStateAPI();
                    break;

                // CreateCase2 and the other case-creation variants reuse the job-identity and
                // progress-output placeholders for their results.
                case "CreateCase2":
                    payload = this.GenerateJsonPayloadForCreateCase2(processIdentity);
                    break;

                case "CreateCaseAndProgress":
                    payload = this.GenerateJsonPayloadForCreateCaseAndProgressAPI(processIdentity);
                    break;

                case "CreateCaseWithDocuments":
                    payload = this.GenerateJsonPayloadForCreateCaseWithDocumentsAPI(processIdentity);
                    break;

                case "CreateCaseWithDocumentsAndProgress2":
                    payload = this.GenerateJsonPayloadForCreateCaseWithDocumentsAndProgress2API(processIdentity);
                    break;

                case "ChangeCaseState":
                    payload = this.GenerateJsonPayloadForChangeCaseStateAPI();
                    break;

                case "CreateJobInCase":
                    payload = this.GenerateJsonPayloadForCreateJobInCaseAPI(processIdentity);
                    break;

                case "CreateJobInCaseAndProgress":
                    payload = this.GenerateJsonPayloadForCreateJobInCaseAndProgressAPI(processIdentity);
                    break;

                case "CreateJobInCaseWithDocuments":
                    payload = this.GenerateJsonPayloadForCreateJobInCaseWithDocumentsAPI(processIdentity);
                    break;

                case "CreateJobInCaseWithDocumentsAndProgress2":
                    payload = this.GenerateJsonPayloadForCreateJobInCaseWithDocumentsAndProgress2API(processIdentity);
                    break;
            }

            return payload;
        }

        /// <summary>
        /// Generates SDK Json Payload for DalsaTix Activity.
        /// </summary>
        /// <param name="methodSignature">Method Signature</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="nodeId">NodeId</param>
        /// <param name="caseIdentity">CaseIdentity</param>
        /// <returns>JsonPayload</returns>
        public Model.Server.JsonPayload GenerateSdkJsonPayloadForActivity(string methodSignature,
                                                                          ProcessIdentity processIdentity,
                                                                          short nodeId, CaseIdentity caseIdentity)
        {
            // Stays null when the name after the first dot matches none of the labels below
            // exactly, including differences of letter case.
            Model.Server.JsonPayload payload = null;
            ArgumentValidator.ValidateStringForNotNullOrEmpty("methodSignature", methodSignature);
            // As in the process dispatcher, only item 1 is read; a signature without a dot throws
            // at the switch, and the service name before the dot plays no part.
            string[] methodSignatureItems = methodSignature.Split('.');
            
            switch (methodSignatureItems[1])
            {
                // TakeActivity dereferences caseIdentity.CaseId while building the returned
                // activity, so this case needs a non-null case identity as well as a process
                // identity.
                case "TakeActivity":
                    payload = this.GenerateJsonPayloadForTakeActivityAPI(nodeId, processIdentity, caseIdentity);
                    break;

                // TakeNextActivity2 ignores node, process and case: both its filter and its
                // returned NextActivity are empty shells.
                case "TakeNextActivity2":
                    payload = this.GenerateJsonPayloadForTakeNextActivity2API();
                    break;

                // The Complete, CompletePending and Save variants all build their output from the
                // node's output variables with sample values; the WithDocuments variants also add
                // a document placeholder when any output variable is a Document or Folder.
                case "CompleteActivity":
                    payload = this.GenerateJsonPayloadForCompleteActivityAPI(nodeId, processIdentity,
                                                                             caseIdentity);
                    break;

                case "CompleteActivityAndProgress":
                    payload = this.GenerateJsonPayloadForCompleteActivityAndProgressAPI(nodeId, processIdentity,
                                                                                        caseIdentity);
                    break;

                case "CompleteActivityWithDocuments":
                    payload = this.GenerateJsonPayloadForCompleteActivityWithDocumentsAPI(nodeId, processIdentity,
                                                                                          caseIdentity);
                    break;

                case "CompleteActivityWithDocumentsAndProgress":
                    payload = this.GenerateJsonPayloadForCompleteActivityWithDocumentsAndProgressAPI(nodeId,
                                                                                                     processIdentity,
                                                                                                     caseIdentity);
                    break;

                case "CompletePendingActivity":
                    payload = this.GenerateJsonPayloadForCompletePendingActivityAPI(nodeId, processIdentity,
                                                                                    caseIdentity);
                    break;

                case "CompletePendingActivityWithDocuments":
                    payload = this.GenerateJsonPayloadForCompletePendingActivityWithDocumentsAPI(nodeId,
                                                                                                 processIdentity,
                                                                                                 caseIdentity);
                    break;

                // CancelActivity only needs the node id inside the activity identity and produces
                // no return text.
                case "CancelActivity":
                    payload = this.GenerateJsonPayloadForCancelActivityAPI(nodeId);
                    break;

                // The label must equal the signature text exactly as spelled here for the save
                // payload to be produced.
                case "SaveActvity":
                    payload = this.GenerateJsonPayloadForSaveActivityAPI(nodeId, processIdentity, caseIdentity);
                    break;
            }

            return payload;
        }

        /// <summary>
        /// Generates SDK Json Payload for DalsaTix Business Rule.
        /// </summary>
        /// <param name="methodSignature">Method Signature</param>
        /// <param name="ruleIdentity">BusinessRuleIdentity</param>
        /// <returns>JsonPayload</returns>
        public Model.Server.JsonPayload GenerateSdkJsonPayloadForBusinessRule(string methodSignature,
                                                                               BusinessRuleIdentity ruleIdentity)
        {
            Model.Server.JsonPayload payload = null;
            ArgumentValidator.ValidateStringForNotNullOrEmpty("methodSignature", methodSignature);
            string[] methodSignatureItems = methodSignature.Split('.');

            // Only ExecuteBusinessRule is recognised; any other name returns null. The rule
            // identity is passed on unchanged and resolved against the server inside the
            // generator.
            switch (methodSignatureItems[1])
            {
                case "ExecuteBusinessRule":
                    payload = this.GenerateJsonPayloadForExecuteBusinessRuleAPI(ruleIdentity);
                    break;
            }

            return payload;
        }

        /// <summary>
        /// Generates REST Json Payload for DalsaTix Business Rule. 
        /// </summary>
        /// <param name="serviceUrl"></param>
        /// <param name="ruleIdentity"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Relative URL, fine as per SDK request")]
        public Model.Server.JsonPayload GenerateRestJsonPayloadForBusinessRule(string serviceUrl, BusinessRuleIdentity ruleIdentity)
        {
            Model.Server.JsonPayload payload = null;

            // Ordinal, case-sensitive equality on the whole string, so a trailing slash, different
            // letter case or query string returns null.
            if (serviceUrl == "/services/sdk/v1/businessrules/execute")
            {
                payload = this.GenerateJsonPayloadForExecuteBusinessRuleRestAPI(ruleIdentity);
            }

            return payload;
        }

        /// <summary>
        /// Generates REST Json Payload for DalsaTix Activity.
        /// </summary>
        /// <param name="serviceUrl"></param>
        /// <param name="processIdentity"></param>
        /// <param name="nodeId"></param>
        /// <param name="caseIdentity"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Relative URL, fine as per SDK request")]
        public Model.Server.JsonPayload GenerateRestSdkJsonPayloadForActivity(string serviceUrl, ProcessIdentity processIdentity,
                                                                          short nodeId, CaseIdentity caseIdentity)
        {
            Model.Server.JsonPayload payload = null;

            // The labels are route templates containing the literal {jobActivityId} token, so
            // callers must pass the template text itself, not a filled-in path.
            switch (serviceUrl)
            {
                // take-next needs no process data; its return text holds FoundActivity false and
                // the placeholder activity id, and its parameter text is null because the call has
                // no body.
                case "/services/sdk/v1/activities/take-next":
                    payload = this.GenerateJsonPayloadForTakeNextActivityRestAPI();
                    break;

                // take produces only return text, complete only parameter text, and
                // complete/progress both, with its response shaped from the request it has just
                // built.
                case "/services/sdk/v1/activities/{jobActivityId}/take":
                    payload = this.GenerateJsonPayloadForTakeActivityRestAPI(processIdentity, nodeId, caseIdentity);
                    break;

                case "/services/sdk/v1/activities/{jobActivityId}/complete":
                    payload = this.GenerateJsonPayloadForCompleteActivityRestAPI(processIdentity, nodeId, caseIdentity);
                    break;

                case "/services/sdk/v1/activities/{jobActivityId}/complete/progress":
                    payload = this.GenerateJsonPayloadForCompleteActivityAndProgressRestAPI(processIdentity, nodeId, caseIdentity);
                    break;
            }

            return payload;
        }

        /// <summary>
        /// Generates REST Json Payload for DalsaTix Process. 
        /// </summary>
        /// <param name="serviceUrl"></param>
        /// <param name="processIdentity"></param>
        /// <param name="generateJsonPayloadForCaptureImport"></param>
        /// <param name="processingMode"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Relative URL, fine as per SDK request")]
        public Model.Server.JsonPayload GenerateRestSdkJsonPayloadForProcess(string serviceUrl,
            ProcessIdentity processIdentity, bool generateJsonPayloadForCaptureImport = false, CaptureSolutionProcessingMode processingMode = CaptureSolutionProcessingMode.Select)
        {
            Model.Server.JsonPayload payload = null;

            // Job URLs and their case-scoped job counterparts share a generator, while the two
            // bare /cases URLs set caseProcess true so the body is a new case instead of a new
            // job.
            switch (serviceUrl)
            {
                // Only these two URLs forward the capture-import flag and processing mode; every
                // other URL ignores both arguments.
                case "/services/sdk/v1/jobs":
                case "/services/sdk/v1/cases/{caseRef}/jobs":
                    payload = this.GenerateJsonPayloadForCreateJobRestAPI(processIdentity, false, generateJsonPayloadForCaptureImport, processingMode);
                    break;

                case "/services/sdk/v1/jobs/progress":
                case "/services/sdk/v1/cases/{caseRef}/jobs/progress":
                    payload = this.GenerateJsonPayloadForCreateJobAndProgressRestAPI(processIdentity, false);
                    break;

                // The sync job URL has no case-scoped variant here, so a case-scoped sync URL
                // returns null.
                case "/services/sdk/v1/jobs/sync":
                    payload = this.GenerateJsonPayloadForCreateSyncJobRestAPI(processIdentity);
                    break;

                // Capture import is forced off for case creation whatever the caller asked for,
                // and the processing mode falls back to its default.
                case "/services/sdk/v1/cases":
                    payload = this.GenerateJsonPayloadForCreateJobRestAPI(processIdentity, true, false);
                    break;

                case "/services/sdk/v1/cases/progress":
                    payload = this.GenerateJsonPayloadForCreateJobAndProgressRestAPI(processIdentity, true);
                    break;
            }

            return payload;
        }

        /// <summary>
        /// Generates SDK Json Payload for DalsaTix given a component's method.
        /// </summary>
        /// <param name="componentMethod">Method Signature</param>        
        /// <returns>JsonPayload</returns>
        public Model.Server.JsonPayload GenerateSdkJsonPayload(ClrComponentMethod componentMethod)
        {
            // Both remain null when the matching instance has no entries, so the resulting
            // JsonPayload carries null rather than an empty object for a method without parameters
            // or without a return value.
            string methodParameters = null;
            string methodReturnParameter = null;

            // Get the Sdk Json Payload for the Clr Component Method.
            DotNetController dotNetController = new DotNetController();
            // The controller builds instance objects describing the method; the casts below
            // require each to implement IDictionary<string, object>, otherwise they throw
            // InvalidCastException.
            Model.Server.JsonPayload sdkJsonPayload = dotNetController.GenerateSdkJsonPayloadForMethod(componentMethod);

            // Generate serialized objects if there are parameters.
            if (((IDictionary<string, object>)sdkJsonPayload.MethodParametersInstance).Count > 0)
            {
                methodParameters = this.GetSerializedObject(sdkJsonPayload.MethodParametersInstance);
            }
            // Checked separately from the parameters, so a method with parameters but no return
            // value yields a payload whose return text is null.
            if (((IDictionary<string, object>)sdkJsonPayload.MethodReturnParameterInstance).Count > 0)
            {
                methodReturnParameter = this.GetSerializedObject(sdkJsonPayload.MethodReturnParameterInstance);
            }
            // Encapsulate the method parameters and return parameter into a JsonPayload object.
            return new Model.Server.JsonPayload(methodParameters, methodReturnParameter);
        }

        #endregion Template generators

        #region SDK Template Generators

        #region Create Job

        /// <summary>
        /// Generate JsonPayload for CreateJob API
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateJobAPI(ProcessIdentity processIdentity)
        {
            // Request keys mirror the SDK method's parameter names and are emitted verbatim as
            // JSON property names; sessionId is an empty string for the caller to fill, and the
            // process identity carries only Id and Name.
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("processIdentity", GetSdkProcessIdentity(processIdentity));
            // Input variables come from the process's init variables with sample values; Document
            // and Folder values are emptied and data-object values are converted to JSON.
            methodParameters.Add("jobInitialization", GetSdkJobInitialization(processIdentity));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            // The response is wrapped under the single key d; true selects the ReturnedJobID
            // placeholder rather than the JobIDToUse text used for identities the caller supplies.
            methodReturnParameter.Add("d", GetSdkJobIdentity(true));
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// Generate JsonPayload for CreateJobWithDocuments API
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateJobWithDocumentsAPI(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("processIdentity", GetSdkProcessIdentity(processIdentity));
            // Unlike CreateJob, this initialization gains a one-document placeholder, page images
            // included, when any init variable is a Document or Folder.
            methodParameters.Add("jobWithDocsInitialization", GetSdkJobWithDocumentsInitialization(processIdentity));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            methodReturnParameter.Add("d", GetSdkJobIdentity(true));
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// Generate JsonPayload for CreateJobWithDocumentsAndProgress API
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateJobWithDocumentsAndProgress2API(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("processIdentity", GetSdkProcessIdentity(processIdentity));
            methodParameters.Add("jobWithDocsInitialization", GetSdkJobWithDocumentsInitialization(processIdentity));
            // Lists the id of every process variable, not only the inputs, so the sample requests
            // all of them back.
            methodParameters.Add("variablesToReturn", GetSdkVariableIdentityCollection(processIdentity));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            // Empty status, manual-activity, document-field and variable collections give the
            // response its structure without sample entries.
            methodReturnParameter.Add("d", GetSdkJobWithDocumentsProgressOutput2());
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// Generate JsonPayload for CreateJobSyncWithDocument API
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateJobSyncWithDocumentAPI(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("processIdentity", GetSdkProcessIdentity(processIdentity));
            // Singular document form: the builder sets Document to a default RuntimeDocument2 when
            // a capture variable exists and to null otherwise.
            methodParameters.Add("jobWithDocInitialization", GetSdkJobWithDocumentInitialization(processIdentity));
            methodParameters.Add("variablesToReturn", GetSdkVariableIdentityCollection(processIdentity));
            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            // Returned document field and variable list are empty shells; only the job identity
            // carries a placeholder value.
            methodReturnParameter.Add("d", GetSdkSyncJobWithDocument());
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// Generate JsonPayload for CreateJobSyncWithDocuments API
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateJobSyncWithDocumentsAPI(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("processIdentity", GetSdkProcessIdentity(processIdentity));
            // The second initialization type uses the RuntimeDocument2 collection builder, which
            // leaves out page images.
            methodParameters.Add("jobWithDocsInitialization", GetSdkJobWithDocumentsInitialization2(processIdentity));
            methodParameters.Add("variablesToReturn", GetSdkVariableIdentityCollection(processIdentity));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            // Unlike the single-document response, each returned list here holds one empty element
            // so an element's properties appear in the sample.
            methodReturnParameter.Add("d", GetSdkSyncJobWithDocuments());
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// Generate JsonPayload for CreateJobAndProgress API
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateJobAndProgressAPI(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("processIdentity", GetSdkProcessIdentity(processIdentity));
            // The request is identical to CreateJob's; only the return text differs.
            methodParameters.Add("jobInitialization", GetSdkJobInitialization(processIdentity));
            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            // Progress output with the ReturnedJobID placeholder, an empty status and an empty
            // manual-activity list.
            methodReturnParameter.Add("d", GetSdkJobProgressOutput());
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// Generate JsonPayload for CreateJobSync API
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateJobSyncAPI(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("processIdentity", GetSdkProcessIdentity(processIdentity));
            methodParameters.Add("jobInitialization", GetSdkJobInitialization(processIdentity));
            methodParameters.Add("variablesToReturn", GetSdkVariableIdentityCollection(processIdentity));
            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            // The sync-job result names its identity property Job, and its ReturnedVariables list
            // is left empty.
            methodReturnParameter.Add("d", GetSdkSyncJob());
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        #endregion Create Job

        #region Update Job State

        /// <summary>
        /// Generates JsonPayload for UpdateJobState API
        /// </summary>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForUpdateJobStateAPI()
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            // false gives the JobIDToUse placeholder, marking an identity the caller must supply.
            methodParameters.Add("jobIdentity", GetSdkJobIdentity(false));
            // The state is an empty string; no value is suggested to the caller.
            methodParameters.Add("jobState", string.Empty);

            string methodParametersAsString = GetSerializedObject(methodParameters);

            // No return text: the second argument is null because the method returns nothing.
            return new Model.Server.JsonPayload(methodParametersAsString, null);
        }

        #endregion Update Job State

        #region Raise Event

        /// <summary>
        /// Generates JsonPayload for RaiseEvent API
        /// </summary>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForRaiseEventAPI(ProcessIdentity processIdentity,
            bool caseProcess)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            // Exactly one of caseIdentity or jobIdentity is present, chosen by the service prefix
            // tested in GenerateSdkJsonPayloadForProcess.
            if (caseProcess)
            {
                methodParameters.Add("caseIdentity", GetSdkCaseIdentity());
            }
            else
            {
                methodParameters.Add("jobIdentity", GetSdkJobIdentity(false));
            }
            methodParameters.Add("eventName", string.Empty);
            methodParameters.Add("eventSource", string.Empty);
            // Every init variable is listed as an updated variable. Passing null for the capture
            // collection means Document and Folder variables are emptied but not collected
            // anywhere.
            methodParameters.Add("updatedVariables", GetSdkInputVariables(processIdentity, null));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            return new Model.Server.JsonPayload(methodParametersAsString, null);
        }

        #endregion Raise Event

        #region Create Case

        /// <summary>
        /// Case creation inserts an empty caseReference between the process identity and the
        /// initialization, and returns the same job-identity placeholder as CreateJob.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateCase2(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("processIdentity", GetSdkProcessIdentity(processIdentity));
            methodParameters.Add("caseReference", string.Empty);
            // CaseInitialization holds only input variables, built exactly as a job
            // initialization's are, with no document placeholder.
            methodParameters.Add("caseInitialization", GetSdkCaseInitialization(processIdentity));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            methodReturnParameter.Add("d", GetSdkJobIdentity(true));
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// Same request as CreateCase2; only the progress-output response differs.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateCaseAndProgressAPI(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("processIdentity", GetSdkProcessIdentity(processIdentity));
            methodParameters.Add("caseReference", string.Empty);
            methodParameters.Add("caseInitialization", GetSdkCaseInitialization(processIdentity));
            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            methodReturnParameter.Add("d", GetSdkJobProgressOutput());
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// Uses the case-with-documents initialization, which adds the full RuntimeDocument
        /// placeholder, page images included, when a capture variable exists.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateCaseWithDocumentsAPI(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("processIdentity", GetSdkProcessIdentity(processIdentity));
            methodParameters.Add("caseReference", string.Empty);
            methodParameters.Add("caseWithDocumentsInitialization", GetSdkCaseWithDocumentsInitialization(processIdentity));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            methodReturnParameter.Add("d", GetSdkJobIdentity(true));
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// Combines the documents initialization with the full list of process variable ids to
        /// return and the documents progress-output response.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateCaseWithDocumentsAndProgress2API(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("processIdentity", GetSdkProcessIdentity(processIdentity));
            methodParameters.Add("caseReference", string.Empty);
            methodParameters.Add("caseWithDocumentsInitialization", GetSdkCaseWithDocumentsInitialization(processIdentity));
            methodParameters.Add("variablesToReturn", GetSdkVariableIdentityCollection(processIdentity));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            methodReturnParameter.Add("d", GetSdkJobWithDocumentsProgressOutput2());
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        #endregion Create Case

        #region Change Case State

        /// <summary>
        /// Case counterpart of UpdateJobState: placeholder case id and reference, an empty state
        /// and no return text.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForChangeCaseStateAPI()
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("caseIdentity", GetSdkCaseIdentity());
            methodParameters.Add("jobState", string.Empty);

            string methodParametersAsString = GetSerializedObject(methodParameters);

            return new Model.Server.JsonPayload(methodParametersAsString, null);
        }

        #endregion Change Case State

        #region Create Job in a Case

        /// <summary>
        /// These keys are caseProcessIdentity and caseJobIdentity, while the progress variants
        /// below use processIdentity and caseIdentity; each key is written verbatim into the JSON,
        /// so renaming one changes the sample text.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateJobInCaseAPI(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("caseProcessIdentity", GetSdkProcessIdentity(processIdentity));
            methodParameters.Add("caseJobIdentity", GetSdkCaseIdentity());
            methodParameters.Add("jobInitialization", GetSdkJobInitialization(processIdentity));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            methodReturnParameter.Add("d", GetSdkJobIdentity(true));
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// Same parameters as CreateJobInCase under different key names, with the progress-output
        /// response instead of a plain job identity.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateJobInCaseAndProgressAPI(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("processIdentity", GetSdkProcessIdentity(processIdentity));
            methodParameters.Add("caseIdentity", GetSdkCaseIdentity());
            methodParameters.Add("jobInitialization", GetSdkJobInitialization(processIdentity));
            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            methodReturnParameter.Add("d", GetSdkJobProgressOutput());
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// Case-scoped job creation with the documents initialization; the case identity is the
        /// CaseIdToUse and CaseReferenceToUse placeholder pair.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateJobInCaseWithDocumentsAPI(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("caseProcessIdentity", GetSdkProcessIdentity(processIdentity));
            methodParameters.Add("caseJobIdentity", GetSdkCaseIdentity());
            methodParameters.Add("jobWithDocsInitialization", GetSdkJobWithDocumentsInitialization(processIdentity));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            methodReturnParameter.Add("d", GetSdkJobIdentity(true));
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// The fullest case-scoped variant: documents initialization, every process variable id to
        /// return, and the documents progress output.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateJobInCaseWithDocumentsAndProgress2API(ProcessIdentity processIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("processIdentity", GetSdkProcessIdentity(processIdentity));
            methodParameters.Add("caseIdentity", GetSdkCaseIdentity());
            methodParameters.Add("jobWithDocsInitialization", GetSdkJobWithDocumentsInitialization(processIdentity));
            methodParameters.Add("variablesToReturn", GetSdkVariableIdentityCollection(processIdentity));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            methodReturnParameter.Add("d", GetSdkJobWithDocumentsProgressOutput2());
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        #endregion Create Job in a Case

        #region Work Queues

        /// <summary>
        /// The request holds only the node id inside the activity identity, while the response is a
        /// complete JobActivity with the node's input and output variables and their sample values.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForTakeActivityAPI(short nodeId, ProcessIdentity processIdentity, CaseIdentity caseIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("jobActivityIdentity", GetSdkJobActivityIdentity(nodeId));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            // This path dereferences processIdentity.Id and caseIdentity.CaseId, so both
            // identities must be non-null.
            methodReturnParameter.Add("d", GetSdkJobActivity(nodeId, processIdentity, caseIdentity));
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// Neither side depends on process data: the filter has an empty metadata filter and
        /// work-queue identity, and the result is a default NextActivity.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForTakeNextActivity2API()
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("filter", GetSdkTakeNextActivityFilter());

            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            methodReturnParameter.Add("d", GetSdkNextActivity());
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        #endregion Work Queues

        #region Complete Activity

        /// <summary>
        /// Request only: the activity identity with the node id and an output holding the node's
        /// output variables with values and empty logging data.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCompleteActivityAPI(short nodeId,
            ProcessIdentity processIdentity, CaseIdentity caseIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("jobActivityIdentity", GetSdkJobActivityIdentity(nodeId));
            methodParameters.Add("jobActivityOutput", GetSdkJobActivityOutput(nodeId, processIdentity, caseIdentity));
            string methodParametersAsString = GetSerializedObject(methodParameters);

            return new Model.Server.JsonPayload(methodParametersAsString, null);
        }

        /// <summary>
        /// Same request as CompleteActivity, plus a progress-output response carrying the
        /// ReturnedJobID placeholder.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCompleteActivityAndProgressAPI(short nodeId,
            ProcessIdentity processIdentity, CaseIdentity caseIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("jobActivityIdentity", GetSdkJobActivityIdentity(nodeId));
            methodParameters.Add("jobActivityOutput", GetSdkJobActivityOutput(nodeId, processIdentity, caseIdentity));
            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            methodReturnParameter.Add("d", GetSdkJobProgressOutput());
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// The documents output collects the node's Document and Folder outputs and, if there are
        /// any, adds the RuntimeDocument placeholder.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCompleteActivityWithDocumentsAPI(short nodeId,
            ProcessIdentity processIdentity, CaseIdentity caseIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("jobActivityIdentity", GetSdkJobActivityIdentity(nodeId));
            methodParameters.Add("jobActivityWithDocumentsOutput", GetSdkJobActivityWithDocumentsOutput(nodeId, processIdentity, caseIdentity));
            string methodParametersAsString = GetSerializedObject(methodParameters);

            return new Model.Server.JsonPayload(methodParametersAsString, null);
        }

        /// <summary>
        /// Documents output as above, with the progress-output response added.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCompleteActivityWithDocumentsAndProgressAPI(short nodeId,
            ProcessIdentity processIdentity, CaseIdentity caseIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("jobActivityIdentity", GetSdkJobActivityIdentity(nodeId));
            methodParameters.Add("jobActivityWithDocumentsOutput", GetSdkJobActivityWithDocumentsOutput(nodeId, processIdentity, caseIdentity));
            string methodParametersAsString = GetSerializedObject(methodParameters);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            methodReturnParameter.Add("d", GetSdkJobProgressOutput());
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);
            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        /// <summary>
        /// Body identical to CompleteActivity; only the dispatcher label that reaches it differs.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCompletePendingActivityAPI(short nodeId,
            ProcessIdentity processIdentity, CaseIdentity caseIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("jobActivityIdentity", GetSdkJobActivityIdentity(nodeId));
            methodParameters.Add("jobActivityOutput", GetSdkJobActivityOutput(nodeId, processIdentity, caseIdentity));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            return new Model.Server.JsonPayload(methodParametersAsString, null);
        }

        /// <summary>
        /// Body identical to CompleteActivityWithDocuments; no return text is produced.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCompletePendingActivityWithDocumentsAPI(short nodeId,
            ProcessIdentity processIdentity, CaseIdentity caseIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("jobActivityIdentity", GetSdkJobActivityIdentity(nodeId));
            methodParameters.Add("jobActivityWithDocumentsOutput", GetSdkJobActivityWithDocumentsOutput(nodeId, processIdentity, caseIdentity));
            string methodParametersAsString = GetSerializedObject(methodParameters);

            return new Model.Server.JsonPayload(methodParametersAsString, null);
        }

        /// <summary>
        /// Cancelling needs no variables, so only the session and activity identity are sent.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForCancelActivityAPI(short nodeId)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("jobActivityIdentity", GetSdkJobActivityIdentity(nodeId));
            
            string methodParametersAsString = GetSerializedObject(methodParameters);

            return new Model.Server.JsonPayload(methodParametersAsString, null);
        }

        /// <summary>
        /// Saving sends the same output shape as completing, including the node's output variable
        /// values.
        /// </summary>
        private Model.Server.JsonPayload GenerateJsonPayloadForSaveActivityAPI(short nodeId,
            ProcessIdentity processIdentity, CaseIdentity caseIdentity)
        {
            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("jobActivityIdentity", GetSdkJobActivityIdentity(nodeId));
            methodParameters.Add("jobActivityOutput", GetSdkJobActivityOutput(nodeId, processIdentity, caseIdentity));
            string methodParametersAsString = GetSerializedObject(methodParameters);

            return new Model.Server.JsonPayload(methodParametersAsString, null);
        }
        #endregion Complete Activity

        #region Rest Activities

        /// <summary>
        /// Generate JsonPayload for the take next activity REST API
        /// </summary>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForTakeNextActivityRestAPI()
        {
            NextActivity methodReturnParameter = new NextActivity();
            // FoundActivity false together with the placeholder id from JsonPayloadConstants gives
            // a sample of the empty-queue answer.
            methodReturnParameter.FoundActivity = false;
            methodReturnParameter.JobActivityId = JsonPayloadConstants.JobActivityIdPlaceholder;
            string methodReturnParameterAsString = this.GetSerializedObject(methodReturnParameter);

            return new Model.Server.JsonPayload(null, methodReturnParameterAsString);
        }

        /// <summary>
        /// Generate JsonPayload for the take activity REST API
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="nodeId">nodeId</param>
        /// <param name="caseIdentity">CaseIdentity</param>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForTakeActivityRestAPI(ProcessIdentity processIdentity, short nodeId, CaseIdentity caseIdentity)
        {
            var methodReturnParameter = new Sdk.Model.Rest.Activities.JobActivity();
            // The id is built from the node id alone through
            // JsonPayloadConstants.BuildJobActivityId.
            methodReturnParameter.JobActivityId = JsonPayloadConstants.BuildJobActivityId(nodeId);
            // ActivityType and NodeType are left as empty objects; only the id, variables and
            // process name carry content.
            methodReturnParameter.ActivityType = new Sdk.Model.Rest.ActivityType();
            methodReturnParameter.InputOutputVariables = new Sdk.Model.Rest.Activities.InputOutputVariables();
            // SDK variables are built first and then copied into the REST collections, so their
            // values follow the SDK rules, including emptied capture variables and unconverted
            // data objects.
            var inputOutputVariables = this.GetSdkInputOutputVariables(nodeId, processIdentity, caseIdentity);
            methodReturnParameter.InputOutputVariables.InputVariables.ConvertToRestSdk(inputOutputVariables.InputVariables);
            methodReturnParameter.InputOutputVariables.OutputVariables.ConvertToRestSdk(inputOutputVariables.OutputVariables);
            methodReturnParameter.NodeType = new NodeType();
            // processIdentity must be non-null; its Name is the only process detail the REST
            // activity carries.
            methodReturnParameter.ProcessName = processIdentity.Name;
            string methodReturnParameterAsString = this.GetSerializedObject(methodReturnParameter);

            return new Model.Server.JsonPayload(null, methodReturnParameterAsString);
        }

        /// <summary>
        /// Generate JsonPayload for the complete activity REST API
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="nodeId">nodeId</param>
        /// <param name="caseIdentity">CaseIdentity</param>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForCompleteActivityRestAPI(ProcessIdentity processIdentity, short nodeId, CaseIdentity caseIdentity)
        {
            // Request only: output variables plus, when any output is a Document or Folder, a
            // one-document placeholder.
            CompletedActivity methodParameters = this.GetRestSdkCompletedActivity(processIdentity, nodeId, caseIdentity);
            string methodParametersAsString = this.GetSerializedObject(methodParameters);

            return new Model.Server.JsonPayload(methodParametersAsString, null);
        }

        /// <summary>
        /// Generate JsonPayload for the complete activity and progress REST API
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="nodeId">nodeId</param>
        /// <param name="caseIdentity">CaseIdentity</param>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForCompleteActivityAndProgressRestAPI(ProcessIdentity processIdentity, short nodeId, CaseIdentity caseIdentity)
        {
            CompletedActivity methodParameters = this.GetRestSdkCompletedActivity(processIdentity, nodeId, caseIdentity);
            string methodParametersAsString = this.GetSerializedObject(methodParameters);

            // The response is derived from the request just built, so it has document fields only
            // when the request received a documents placeholder.
            JobProgressOutput methodReturnParameter = this.GetRestSdkJobProgressOutput(methodParameters);
            string methodReturnParameterAsString = this.GetSerializedObject(methodReturnParameter);

            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        #endregion Rest Activities

        #region Execute Business Rule

        /// <summary>
        /// Generate JsonPayload for ExecuteBusinessRuleAPI
        /// </summary>
        /// <param name="ruleIdentity">BusinessRuleIdentity</param>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForExecuteBusinessRuleAPI(BusinessRuleIdentity ruleIdentity)
        {
            ServerReader serverReader = new ServerReader();
            // The rule is read from the server by identity; its Rule inputs and outputs define the
            // variables, and its ReleaseRuleData parameters define the names and order of payload
            // entries.
            Model.BusinessRules.BusinessRule businessRule = serverReader.GetBusinessRule(ruleIdentity);

            Dictionary<string, object> methodParameters = new Dictionary<string, object>();
            methodParameters.Add("sessionId", string.Empty);
            methodParameters.Add("businessRuleRuntimeIdentity", GetSdkBusinessRuleRuntimeIdentity(businessRule));
            // Built from the rule's process id and name but the rule's own version, which also
            // becomes the version in the variable filter used for sample values.
            ProcessIdentity processIdentity = new ProcessIdentity {Id = businessRule.ProcessIdentity.Id, Name = businessRule.ProcessIdentity.Name, Version = businessRule.Identity.Version  };
            
            Model.Variables.VariableCollection inputVariables = businessRule.Rule.Inputs.ConvertToVariables(processIdentity);
            // A null case identity limits the value lookup to the process level.
            GetValuesForVariables(processIdentity, null, inputVariables);
            // Dynamic complex values become arrays in place before the input collection reads
            // them.
            VariableConverter.ConvertDynamicComplexValueToRespectiveArray(inputVariables, DataFormat.Json);
            // One entry per ReleaseRuleData input; each parameter name must match a variable id,
            // ignoring case, or building the entry dereferences null.
            methodParameters.Add("ruleInputs", GetSdkBusinessRuleInputCollection(businessRule, inputVariables));

            string methodParametersAsString = GetSerializedObject(methodParameters);

            // Outputs are converted and valued only after the request text is serialized, so they
            // cannot affect it.
            Model.Variables.VariableCollection outputVariables = businessRule.Rule.Outputs.ConvertToVariables(processIdentity);
            GetValuesForVariables(processIdentity, null, outputVariables);
            VariableConverter.ConvertDynamicComplexValueToRespectiveArray(outputVariables,DataFormat.Json);

            Dictionary<string, object> methodReturnParameter = new Dictionary<string, object>();
            methodReturnParameter.Add("d", GetSdkJBusinessRuleOutputCollection(businessRule, outputVariables));
            
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);

            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }


        /// <summary>
        /// Generate JsonPayload for ExecuteBusinessRuleAPI
        /// </summary>
        /// <param name="ruleIdentity">BusinessRuleIdentity</param>
        /// <returns>JsonPayload</returns>
        private Model.Server.JsonPayload GenerateJsonPayloadForExecuteBusinessRuleRestAPI(BusinessRuleIdentity ruleIdentity)
        {
            ServerReader serverReader = new ServerReader();
            Model.BusinessRules.BusinessRule businessRule = serverReader.GetBusinessRule(ruleIdentity);
            ProcessIdentity processIdentity = new ProcessIdentity { Id = businessRule.ProcessIdentity.Id, Name = businessRule.ProcessIdentity.Name, Version = businessRule.Identity.Version };
            Model.Variables.VariableCollection inputVariables = businessRule.Rule.Inputs.ConvertToVariables(processIdentity);
            // Same value lookup as the SDK path, but without the dynamic complex array conversion;
            // RestVariableConverter turns each value into a string instead.
            GetValuesForVariables(processIdentity, null, inputVariables);
            // The REST body carries the rule id and name directly next to its inputs rather than a
            // separate runtime identity.
            BusinessRuleExecution methodParameters = this.GetRestSdkBusinessRuleExecution(businessRule, inputVariables);
            string methodParametersAsString = this.GetSerializedObject(methodParameters);


            Model.Variables.VariableCollection outputVariables = businessRule.Rule.Outputs.ConvertToVariables(processIdentity);
            GetValuesForVariables(processIdentity, null, outputVariables);

            // Output entries follow ReleaseRuleData.Outputs, with Document and Folder outputs
            // blanked.
            BusinessRuleOutputCollection methodReturnParameter = this.GetRestSdkJBusinessRuleOutputCollection(businessRule, outputVariables);
            string methodReturnParameterAsString = GetSerializedObject(methodReturnParameter);


            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }
        #endregion

        #region Rest Template Generators
        #region Create Job
        private Model.Server.JsonPayload GenerateJsonPayloadForCreateJobRestAPI(ProcessIdentity processIdentity, bool caseProcess, bool generateJsonPayloadForCaptureImport, CaptureSolutionProcessingMode processingMode = CaptureSolutionProcessingMode.Select)
        {
            // Assigned in exactly one branch below; the case branch ignores the capture-import
            // flag and processing mode.
            string methodParametersAsString = null;

            if (caseProcess)
            {
                NewCase methodParameters = this.GetRestSdkNewCase(processIdentity);
                methodParametersAsString = this.GetSerializedObject(methodParameters);
            }
            else
            {
                // The job body is built with the import flag and mode so import-specific
                // properties are already null before serialization.
                NewJob methodParameters = this.GetRestSdkNewJob(processIdentity, generateJsonPayloadForCaptureImport, processingMode);
                if (generateJsonPayloadForCaptureImport)
                {
                    // The null-ignoring serializer drops every property set to null for import,
                    // such as ProcessName, the document type and folder ids and, in Batch mode,
                    // FolderFields.
                    methodParametersAsString = this.GetSerializedObjectWithoutNullProperties(methodParameters);

                    // Remove TableRow and TableColumn as they are batch properties and should be only specified for batch clases:
                    if (processingMode == CaptureSolutionProcessingMode.Select)
                    {
                        // The text is parsed back into a JObject to edit it; property names are
                        // matched exactly, and Remove on a missing property returns false without
                        // error.
                        JObject methodParametersAsJObj = JObject.Parse(methodParametersAsString);
                        if (methodParametersAsJObj["FolderFields"] is JArray folderFields)
                            foreach (JObject ff in folderFields)
                            {
                                ff.Remove("TableRow");
                                ff.Remove("TableColumn");
                            }
                        // JObject.ToString writes indented JSON, so the edited text keeps the same
                        // layout as the unedited paths.
                        methodParametersAsString = methodParametersAsJObj.ToString();
                    }
                }
                else
                {
                    // The default path keeps null properties and writes dates in Microsoft format.
                    methodParametersAsString = this.GetSerializedObject(methodParameters);
                }
            }
            
            // The response is the same ReturnedJobID placeholder for cases, jobs and capture
            // imports alike.
            CreatedJob methodReturnParameter = this.GetRestSdkCreatedJob();
            string methodReturnParameterAsString = this.GetSerializedObject(methodReturnParameter);

            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        private Model.Server.JsonPayload GenerateJsonPayloadForCreateJobAndProgressRestAPI(ProcessIdentity processIdentity, bool caseProcess)
        {
            string methodParametersAsString = null;
            // Set when the built request has a non-empty Documents list, which happens only when
            // some init variable is a Document or Folder.
            bool documentsAndDocumentData = false;

            if (caseProcess)
            {
                NewCaseAndProgress methodParameters = this.GetRestSdkNewCaseAndProgress(processIdentity);

                if (methodParameters.Documents != null && methodParameters.Documents.Count > 0)
                {
                    documentsAndDocumentData = true;
                }

                methodParametersAsString = this.GetSerializedObject(methodParameters);
            }
            else
            {
                NewJobAndProgress methodParameters = this.GetRestSdkNewJobAndProgress(processIdentity);

                if (methodParameters.Documents != null && methodParameters.Documents.Count > 0)
                {
                    documentsAndDocumentData = true;
                }

                methodParametersAsString = this.GetSerializedObject(methodParameters);
            }

            // Job and case paths share this response shape; the flag only decides whether the
            // returned document fields sample is added.
            JobProgressOutput methodReturnParameter = this.GetRestSdkJobProgressOutput(documentsAndDocumentData);
            string methodReturnParameterAsString = this.GetSerializedObject(methodReturnParameter);

            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }

        private Model.Server.JsonPayload GenerateJsonPayloadForCreateSyncJobRestAPI(ProcessIdentity processIdentity)
        {
            // The sync request always lists every process variable id to return, and adds
            // documents only when a capture variable exists.
            NewSyncJob methodParameters = this.GetRestSdkNewSyncJob(processIdentity);
            string methodParametersAsString = this.GetSerializedObject(methodParameters);

            // Built from the request, so the detailed document-field sample appears only when the
            // request has documents.
            CreatedSyncJob methodReturnParameter = this.GetRestSdkCreatedSyncJob(methodParameters);
            string methodReturnParameterAsString = this.GetSerializedObject(methodReturnParameter);

            return new Model.Server.JsonPayload(methodParametersAsString, methodReturnParameterAsString);
        }


        #endregion Create Job
        #endregion Rest Template Generators

        #region SDK Parameter Helpers

        /// <summary>
        /// Gets ProcessIdentity SDK
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>ProcessIdentity SDK</returns>
        private Agility.Sdk.Model.Processes.ProcessIdentity
            GetSdkProcessIdentity(ProcessIdentity processIdentity)
        {
            // Only Id and Name are copied; the process version is not part of the SDK identity
            // sent.
            return new Agility.Sdk.Model.Processes.ProcessIdentity
            {
                Id = processIdentity.Id,
                Name = processIdentity.Name
            };
        }

        /// <summary>
        /// Gets JobIdentity SDK
        /// </summary>
        /// <param name="response">response</param>
        /// <returns>JobIdentity SDK</returns>
        private JobIdentity GetSdkJobIdentity(bool response)
        {
            // true yields ReturnedJobID for an id the server returns, false yields JobIDToUse for
            // one the caller supplies; for example GetSdkJobIdentity(false).Id is JobIDToUse.
            JobIdentity jobIdentity = new JobIdentity
            {
                Id = response ? "ReturnedJobID" : "JobIDToUse"
            };

            return jobIdentity;
        }

        /// <summary>
        /// Gets JobWithDocumentsProgressOutput2 SDK
        /// </summary>
        /// <returns>JobWithDocumentsProgressOutput2 SDK</returns>
        private JobWithDocumentsProgressOutput2 GetSdkJobWithDocumentsProgressOutput2()
        {
            // Every member is a new empty object apart from the job identity, so the serialized
            // response shows the structure without sample elements.
            JobWithDocumentsProgressOutput2 jobPOut = new JobWithDocumentsProgressOutput2();
            jobPOut.JobIdentity = this.GetSdkJobIdentity(true);
            jobPOut.JobStatus = new JobStatus();
            jobPOut.ManualPendingActivities = new JobActivitySummaryCollection();
            jobPOut.ReturnedDocumentFields = new Agility.Sdk.Model.Capture.DocumentFieldsCollection();
            jobPOut.ReturnedVariables = new VariableValueCollection();
            return jobPOut;
        }

        /// <summary>
        /// Gets JobProgressOutput SDK
        /// </summary>
        /// <returns>JobProgressOutput SDK</returns>
        private Agility.Sdk.Model.Jobs.JobProgressOutput GetSdkJobProgressOutput()
        {
            // Lighter progress output: identity, status and manual-activity list only, with no
            // returned variables or document fields.
            return new Agility.Sdk.Model.Jobs.JobProgressOutput
            {
                JobIdentity = this.GetSdkJobIdentity(true),
                JobStatus = new JobStatus(),
                ManualPendingActivities = new JobActivityInfoCollection()
            };
        }

        /// <summary>
        /// Gets SyncJobWithDocument SDK
        /// </summary>
        /// <returns>SyncJobWithDocument SDK</returns>
        private SyncJobWithDocument GetSdkSyncJobWithDocument()
        {
            return new SyncJobWithDocument
            {
                JobIdentity = this.GetSdkJobIdentity(true),
                ReturnedDocumentField = new Agility.Sdk.Model.Capture.DocumentFields2(),
                ReturnedVariables = new VariableValueCollection()
            };
        }

        /// <summary>
        /// Gets SyncJobWithDocuments SDK
        /// </summary>
        /// <returns>SyncJobWithDocuments SDK</returns>
        private SyncJobWithDocuments GetSdkSyncJobWithDocuments()
        {
            var syncJobWithDocuments = new SyncJobWithDocuments
            {
                JobIdentity = this.GetSdkJobIdentity(true),
                ReturnedVariables = new VariableValueCollection(),
                ReturnedDocumentFields = new Agility.Sdk.Model.Capture.DocumentFields2Collection()
            };
            // One empty element in each list makes the serialized arrays show an element's
            // properties instead of staying empty.
            syncJobWithDocuments.ReturnedDocumentFields.Add(new Agility.Sdk.Model.Capture.DocumentFields2());
            syncJobWithDocuments.ReturnedVariables.Add(new VariableValue());
            return syncJobWithDocuments;
        }

        /// <summary>
        /// Gets SyncJob SDK
        /// </summary>
        /// <returns>SyncJob SDK</returns>
        private SyncJob GetSdkSyncJob()
        {
            return new SyncJob
            {
                Job = this.GetSdkJobIdentity(true),
                ReturnedVariables = new VariableValueCollection()
            };
        }

        /// <summary>
        /// Gets CaseIdentity SDK
        /// </summary>
        /// <returns>CaseIdentity SDK</returns>
        private Agility.Sdk.Model.CaseProcesses.CaseIdentity GetSdkCaseIdentity()
        {
            // Fixed placeholder texts tell the caller which case id and case reference to replace.
            return new Agility.Sdk.Model.CaseProcesses.CaseIdentity
            {
                CaseId = "CaseIdToUse",
                CaseReference = "CaseReferenceToUse"
            };
        }

        /// <summary>
        /// Gets JobInitialization SDK
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>JobInitialization SDK</returns>
        private JobInitialization GetSdkJobInitialization(ProcessIdentity processIdentity)
        {
            var jobInitialization = new JobInitialization();
            // The capture collection argument is null, so Document and Folder variables are
            // emptied but not tracked, and no document placeholder is ever added here.
            jobInitialization.InputVariables = this.GetSdkInputVariables(processIdentity, null);

            return jobInitialization;
        }

        /// <summary>
        /// Gets JobWithDocumentsInitialization SDK
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>JobWithDocumentsInitialization SDK</returns>
        private JobWithDocumentsInitialization GetSdkJobWithDocumentsInitialization(ProcessIdentity processIdentity)
        {
            JobWithDocumentsInitialization jobInit = new JobWithDocumentsInitialization();

            // Fetches the process's init variables with sample values through the process reader.
            var jobInitVars = this.GetInitVariables(processIdentity);
            // Converts dynamic complex values to arrays in place before any value is copied into
            // an input variable.
            VariableConverter.ConvertDynamicComplexValueToRespectiveArray(jobInitVars, DataFormat.Json);

            // Becomes true when at least one variable is a Document or Folder; the loop never
            // stops early because every variable still needs its own input entry.
            bool hasCaptureVariableType = false;
            foreach (DalsaTix.Core.Model.Variables.Variable jobVariable in jobInitVars)
            {
                // The core enum is cast to int so it can be compared with the SDK's numeric type
                // constants.
                if ((int)jobVariable.VariableType == SdkVariableType.Document || (int)jobVariable.VariableType == SdkVariableType.Folder)
                {
                    hasCaptureVariableType = true;
                }

                InputVariable initVariable = new InputVariable();
                initVariable.Id = jobVariable.Identity.Id;
                // false means data-object values are converted to JSON, while capture variables
                // become empty strings.
                initVariable.Value = this.ProcessCaptureAndDataObjectVariables(jobVariable, false);

                // The list is created on the first variable only if the object does not already
                // hold one, so with no init variables InputVariables stays as the constructor left
                // it.
                if (jobInit.InputVariables == null)
                {
                    jobInit.InputVariables = new InputVariableCollection();
                }
                jobInit.InputVariables.Add(initVariable);
            }

            /* This new logic will now handle job variables that are Documents parameters. These Document
             * parameters are part of the jobinit.InputVariables collection. We just have to worry about updating
             * the document with content. For this we will create the RuntimeDocument collection */
            if (hasCaptureVariableType)
            {
                // One RuntimeDocument holding one empty runtime field, page image, field to return
                // and page-data entry.
                jobInit.Documents = BuildDefaultRuntimeDocumentCollectionInstance();
            }

            return jobInit;
        }

        /// <summary>
        /// Gets JobWithDocumentsInitialization SDK
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>JobWithDocumentsInitialization SDK</returns>
        private JobWithDocumentInitialization GetSdkJobWithDocumentInitialization(ProcessIdentity processIdentity)
        {
            JobWithDocumentInitialization jobInit = null;


            var jobInitVars = this.GetInitVariables(processIdentity);
            // Same conversion, loop and capture detection as the documents initialization above;
            // only the document property differs.
            VariableConverter.ConvertDynamicComplexValueToRespectiveArray(jobInitVars, DataFormat.Json);
            jobInit = new JobWithDocumentInitialization();
            bool hasCaptureVariableType = false;
            foreach (Model.Variables.Variable jobVariable in jobInitVars)
            {
                if ((int)jobVariable.VariableType == SdkVariableType.Document || (int)jobVariable.VariableType == SdkVariableType.Folder)
                {
                    hasCaptureVariableType = true;
                }

                InputVariable initVariable = new InputVariable();
                initVariable.Id = jobVariable.Identity.Id;
                initVariable.Value = this.ProcessCaptureAndDataObjectVariables(jobVariable, false);
                if (jobInit.InputVariables == null)
                {
                    jobInit.InputVariables = new InputVariableCollection();
                }
                jobInit.InputVariables.Add(initVariable);
            }

            /* This new logic will now handle job variables that are Documents parameters. These Document
                * parameters are part of the jobinit.InputVariables collection. We just have to worry about updating
                * the document with content. For this we will create the RuntimeDocument collection */
            if (hasCaptureVariableType)
                {
                    // A single RuntimeDocument2 without page images, unlike the collection builder
                    // used for the plural initialization.
                    jobInit.Document = this.BuildDefaultRuntimeDocument2Instance();
                }
            else
                /* if there is no document parameter or folder parameter, we need to ensure that the Document element
                * is set to Null, so that if a user specifies any value, will ignore it. */
                {
                    jobInit.Document = null;
                }
            // Returned with Document either set to the placeholder or explicitly null, never left
            // unassigned.
            return jobInit;
        }

        /// <summary>
        /// Gets JobWithDocumentsInitialization2 SDK
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>JobWithDocumentsInitialization SDK</returns>
        private JobWithDocumentsInitialization2 GetSdkJobWithDocumentsInitialization2(ProcessIdentity processIdentity)
        {
            JobWithDocumentsInitialization2 jobInit = null;


            var jobInitVars = this.GetInitVariables(processIdentity);
            // Same fetch, conversion and loop as the other initializations; this type differs in
            // its RuntimeDocument2 documents list.
            VariableConverter.ConvertDynamicComplexValueToRespectiveArray(jobInitVars, DataFormat.Json);
            jobInit = new JobWithDocumentsInitialization2();
            bool hasCaptureVariableType = false;
            foreach (Model.Variables.Variable jobVariable in jobInitVars)
            {
                if ((int)jobVariable.VariableType == SdkVariableType.Document || (int)jobVariable.VariableType == SdkVariableType.Folder)
                {
                    hasCaptureVariableType = true;
                }

                InputVariable initVariable = new InputVariable();
                initVariable.Id = jobVariable.Identity.Id;
                initVariable.Value = this.ProcessCaptureAndDataObjectVariables(jobVariable, false);
                if (jobInit.InputVariables == null)
                {
                    jobInit.InputVariables = new InputVariableCollection();
                }
                jobInit.InputVariables.Add(initVariable);
            }

            /* This new logic will now handle job variables that are Documents parameters. These Document
                * parameters are part of the jobinit.InputVariables collection. We just have to worry about updating
                * the document with content. For this we will create the RuntimeDocument collection */
            if (hasCaptureVariableType)
            {
                // Documents are assigned only when a capture variable exists; otherwise the
                // property keeps its constructed value.
                jobInit.Documents = this.BuildDefaultRuntimeDocument2CollectionInstance();
            }
            return jobInit;
        }

        /// <summary>
        /// Builds new Documents and FolderFields fields
        /// </summary>
        /// <returns>NewDocumentCollection instance</returns>
        private RuntimeDocumentCollection BuildDefaultRuntimeDocumentCollectionInstance()
        {
            // Each list receives one default element so the sample exposes every nested property;
            // the Add calls rely on the document's constructor creating RuntimeFields, PageImages,
            // FieldsToReturn and PageDataList.
            var collection = new RuntimeDocumentCollection();
            var document = new RuntimeDocument();
            var field = new Agility.Sdk.Model.Capture.RuntimeField();
            var imageData = new PageImageData();
            var fieldsToReturn = new RuntimeFieldIdentity();
            var pageData = new PageData();

            document.RuntimeFields.Add(field);
            document.PageImages.Add(imageData);
            document.FieldsToReturn.Add(fieldsToReturn);
            document.PageDataList.Add(pageData);
            collection.Add(document);
            return collection;
        }

        /// <summary>
        /// Builds new Documents and FolderFields fields
        /// </summary>
        /// <returns>NewDocumentCollection2 instance</returns>
        private RuntimeDocument2 BuildDefaultRuntimeDocument2Instance()
        {
            // Like the collection builder but without page images and without the surrounding
            // collection.
            var document = new RuntimeDocument2();
            var field = new Agility.Sdk.Model.Capture.RuntimeField();
            var fieldsToReturn = new RuntimeFieldIdentity();
            var pageData = new PageData();
            document.RuntimeFields.Add(field);
            document.FieldsToReturn.Add(fieldsToReturn);
            document.PageDataList.Add(pageData);
            return document;
        }

        /// <summary>
        /// Builds new Documents and FolderFields fields
        /// </summary>
        /// <returns>NewDocumentCollection2 instance</returns>
        private RuntimeDocument2Collection BuildDefaultRuntimeDocument2CollectionInstance()
        {
            // Collection form of the RuntimeDocument2 placeholder, used by the second job
            // initialization type.
            var collection = new RuntimeDocument2Collection();
            var document = new RuntimeDocument2();
            var field = new Agility.Sdk.Model.Capture.RuntimeField();
            var fieldsToReturn = new RuntimeFieldIdentity();
            var pageData = new PageData();
            document.RuntimeFields.Add(field);
            document.FieldsToReturn.Add(fieldsToReturn);
            document.PageDataList.Add(pageData);
            collection.Add(document);
            return collection;
        }

        /// <summary>
        /// Builds a default REST document collection
        /// </summary>
        /// <param name="generateJsonPayloadForCaptureImport">Whether the payload is generated for a capture import</param>
        /// <returns>NewDocumentCollection instance</returns>
        private NewDocumentCollection BuildDefaultNewDocumentCollectionInstance(bool generateJsonPayloadForCaptureImport = false)
        {
            // REST counterpart of the document placeholder: one NewDocument with one empty runtime
            // field.
            var collection = new NewDocumentCollection();
            var document = new NewDocument();
            document.RuntimeFields = new RuntimeFieldCollection();
            var field = new RuntimeField();
            document.RuntimeFields.Add(field);

            // Import mode builds the field list first and then clears it together with the group,
            // folder and type ids, so the null-ignoring serializer omits them while the document
            // itself is still added.
            if (generateJsonPayloadForCaptureImport)
            {
                document.RuntimeFields = null;
                document.DocumentGroupName = null;
                document.DocumentGroupId = null;
                document.FolderId = null;
                document.DocumentTypeId = null;
                document.DocumentTypeName = null;
                document.FolderTypeId = null;
            }

            collection.Add(document);
            return collection;
        }

        /// <summary>
        /// Builds a default REST document collection with fields to return
        /// </summary>
        /// <returns>NewDocument2Collection instance</returns>
        private NewDocument2Collection BuildDefaultNewDocument2CollectionInstance()
        {
            // Adds one empty field to return next to the runtime field, for endpoints that return
            // document fields.
            var collection = new NewDocument2Collection();
            var document = new NewDocument2();
            document.RuntimeFields = new RuntimeFieldCollection();
            var field = new RuntimeField();
            document.RuntimeFields.Add(field);
            document.FieldsToReturn = new RuntimeFieldToReturnCollection();
            var fieldToReturn = new Sdk.Model.Rest.Capture.RuntimeFieldToReturn();
            document.FieldsToReturn.Add(fieldToReturn);
            collection.Add(document);
            return collection;
        }

        /// <summary>
        /// Gets CaseInitialization SDK
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>CaseInitialization SDK</returns>
        private CaseInitialization GetSdkCaseInitialization(ProcessIdentity processIdentity)
        {
            // Same input-variable rules as a job initialization, for case creation.
            var caseInitialization = new CaseInitialization();
            caseInitialization.InputVariables = this.GetSdkInputVariables(processIdentity, null);

            return caseInitialization;
        }

        /// <summary>
        /// Gets CaseWithDocumentsInitialization SDK
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>CaseWithDocumentsInitialization SDK</returns>
        private CaseWithDocumentsInitialization GetSdkCaseWithDocumentsInitialization(ProcessIdentity processIdentity)
        {
            CaseWithDocumentsInitialization caseWithDocumentsInit = new CaseWithDocumentsInitialization();

            // Same fetch and array conversion as the job builders, applied to the case process.
            var initVars = this.GetInitVariables(processIdentity);
            VariableConverter.ConvertDynamicComplexValueToRespectiveArray(initVars, DataFormat.Json);

            bool hasCaptureVariableType = false;
            foreach (Model.Variables.Variable jobVariable in initVars)
            {
                if ((int)jobVariable.VariableType == SdkVariableType.Document || (int)jobVariable.VariableType == SdkVariableType.Folder)
                {
                    hasCaptureVariableType = true;
                }

                InputVariable initVariable = new InputVariable();
                initVariable.Id = jobVariable.Identity.Id;
                initVariable.Value = this.ProcessCaptureAndDataObjectVariables(jobVariable, false);
                
                if (caseWithDocumentsInit.InputVariables == null)
                {
                    caseWithDocumentsInit.InputVariables = new InputVariableCollection();
                }
                caseWithDocumentsInit.InputVariables.Add(initVariable);
            }

            /* This new logic will now handle job variables that are Documents parameters. These Document
              * parameters are part of the jobinit.InputVariables collection. We just have to worry about updating
              * the document with content. For this we will create the RuntimeDocument collection */
            if (hasCaptureVariableType)
            {
                // The RuntimeDocument collection builder is used, so page images are included for
                // cases too.
                caseWithDocumentsInit.Documents = BuildDefaultRuntimeDocumentCollectionInstance();
            }

            return caseWithDocumentsInit;
        }

        /// <summary>
        /// Gets InputVariablesCollection SDK
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="captureVariables">captureVariables</param>
        /// <returns>InputVariablesCollection SDK</returns>
        private InputVariableCollection
            GetSdkInputVariables(ProcessIdentity processIdentity, DalsaTix.Core.Model.Variables.VariableCollection captureVariables)
        {
            // Unlike the documents builders, this method always returns a collection of its own,
            // empty when the process has no init variables.
            InputVariableCollection inputVariables = new InputVariableCollection();

            // Values are looked up once here; the same list supplies both the input entries and
            // the capture variables.
            var jobInitVars = this.GetInitVariables(processIdentity);

            // set if null for backwards compatibility
            if (captureVariables == null) 
                captureVariables = new VariableCollection();

            // The array conversion runs after the fetch and before values are read, in the same
            // order as every other path.
            VariableConverter.ConvertDynamicComplexValueToRespectiveArray(jobInitVars, DataFormat.Json);

            foreach (Model.Variables.Variable jobVariable in jobInitVars)
            {
                InputVariable inputVariable = new InputVariable();
                inputVariable.Id = jobVariable.Identity.Id;
                // false means data objects are converted to JSON and capture variables are
                // emptied.
                inputVariable.Value = this.ProcessCaptureAndDataObjectVariables(jobVariable, false);
                inputVariables.Add(inputVariable);

                // Capture variables go into the caller's collection while their input entry stays
                // an empty string; callers test that collection's count to decide whether to add a
                // documents placeholder.
                if ((int)jobVariable.VariableType == SdkVariableType.Document || (int)jobVariable.VariableType == SdkVariableType.Folder)
                {
                    captureVariables.Add(jobVariable);
                }
            }

            return inputVariables;
        }

        /// <summary>
        /// Gets SDK process variable identities.
        /// </summary>
        /// <param name="processIdentity">The process identity to get variables for.</param>
        /// <returns>A list of variable identities.</returns>
        private VariableIdentityCollection
            GetSdkVariableIdentityCollection(ProcessIdentity processIdentity)
        {
            // Takes every process variable, not only inputs, and copies just the id; the list is
            // empty when the process service returns none.
            VariableIdentityCollection variableIdentities = new VariableIdentityCollection();

            // Reads through the process service channel rather than the local process reader used
            // for init variables.
            var processVariables = this.GetProcessVariables(processIdentity);

            foreach (Model.Variables.Variable processVariable in processVariables)
            {
                VariableIdentity variableIdentity = new VariableIdentity();
                variableIdentity.Id = processVariable.Identity.Id;
                variableIdentities.Add(variableIdentity);
            }

            return variableIdentities;
        }

        /// <summary>
        /// Used to process process variables for WorkQueues. <see cref="GetProcessVariables"/> method now makes server WCF calls and returns 
        /// only object. This wrapper method is used to cater old logic that uses invalue/outvalue parameters in SDK method. Parameters only works for VariableCollection.
        /// </summary>
        /// <param name="processIdentity"></param>
        private VariableCollection GetInitVariables(ProcessIdentity processIdentity)
        {
            ProcessReader reader = new ProcessReader();
            var caseName = string.Empty;
            var caseData = string.Empty;


            // The two out values are discarded and only the variable list is returned; the boolean
            // flags are passed as written.
            return reader.GetInitVarList(processIdentity, true, true, false, out caseName, out caseData, true, true);
        }

        #endregion SDK Parameter Helpers

        #region JSON Serialization helper

        /// <summary>
        /// Serializes the object provided.
        /// </summary>        
        /// <param name="parms">Object Properties</param>
        /// <returns>Serialized object as a string</returns>
        private string GetSerializedObject(Dictionary<string, object> parms)
        {
            // JsonConvert still applies whatever DefaultSettings another helper last assigned, so
            // date and null handling for these dictionary payloads follow the previous call.
            return JsonConvert.SerializeObject(parms, Formatting.Indented);
        }
        /// <summary>
        /// Serializes the REST object provided.
        /// </summary>        
        /// <param name="restObject">The Rest SDK object to serialise</param>
        /// <returns>Serialized object as a string</returns>
        private string GetSerializedObject(object restObject)
        {
            // Replaces the process-wide default settings on every call; they stay in force for all
            // later JsonConvert calls in the process, including the dictionary overload.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.MicrosoftDateFormat,
            };
            // Under these settings dates are written in the Microsoft \/Date(...)\/ form.
            return JsonConvert.SerializeObject(restObject,Formatting.Indented);
        }
        /// <summary>
        /// Serializes the REST object provided.
        /// </summary>        
        /// <param name="restObject">The Rest SDK object to serialise</param>
        /// <returns>Serialized object as a string</returns>
        private string GetSerializedObjectWithoutNullProperties(object restObject)
        {
            // This settings object sets only null handling, so dates fall back to Json.NET's ISO
            // default until the next GetSerializedObject call assigns the defaults again.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            return JsonConvert.SerializeObject(restObject, Formatting.Indented);
        }
        #endregion JSON Serialization helpers

        #region Activities-Helpers
        /// <summary>
        /// Used to process process variables for Activities. <see cref="GetProcessVariables"/> method now makes server WCF calls and returns 
        /// only object. This wrapper method is used to cater old logic that uses invalue/outvalue parameters in SDK method. Parameters only works for VariableCollection.
        /// </summary>
        /// <param name="processIdentity"></param>
        private VariableCollection GetProcessVariables(ProcessIdentity processIdentity)
        {
            // The factory is disposed when the using block ends, right after the single call
            // returns.
            using (CoreServiceChannelFactory<IProcessService> processServiceFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                // The call runs under the system session and asks for JSON data format; the
                // variables come back without sample values filled in here.
                return processServiceFactory.CreateChannel().GetProcessVariables(GlobalSettings.SystemSessionId, processIdentity, DataFormat.Json);
            }
        }

        /// <summary>
        /// Gets JobActivity SDK
        /// </summary>
        /// <param name="nodeId">nodeId</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="caseIdentity">CaseIdentity</param>
        /// <returns>JobActivity SDK</returns>
        private Agility.Sdk.Model.Activities.JobActivity GetSdkJobActivity(short nodeId, ProcessIdentity processIdentity, DalsaTix.Core.Model.CaseProcesses.CaseIdentity caseIdentity)
        {
            JobActivityIdentity jobActIden = new JobActivityIdentity();
            // p carries only the process id; its name and version are not set.
            Agility.Sdk.Model.Processes.ProcessIdentity p = new Agility.Sdk.Model.Processes.ProcessIdentity();
            p.Id = processIdentity.Id;
            // p2 receives the case id in its Id, so the associated case process identity holds a
            // case id, and caseIdentity must be non-null.
            Agility.Sdk.Model.Processes.ProcessIdentity p2 = new Agility.Sdk.Model.Processes.ProcessIdentity();
            p2.Id = caseIdentity.CaseId;
            // The node id is the only identifying value in the activity identity.
            jobActIden.NodeId = nodeId;
            return new Agility.Sdk.Model.Activities.JobActivity
            {
                ActivityType = new Agility.Sdk.Model.Activities.ActivityType(),
                AssociatedCaseProcessIdentity = p2,
                Identity = jobActIden,
                InputOutputVariables = this.GetSdkInputOutputVariables(nodeId, processIdentity, caseIdentity),
                Process = p
            };
        }

        /// <summary>
        /// Gets JobActivityIdentity SDK
        /// </summary>
        /// <param name="nodeId">nodeId</param>
        /// <returns>JobActivityIdentity SDK</returns>
        private Agility.Sdk.Model.Activities.JobActivityIdentity GetSdkJobActivityIdentity(short nodeId)
        {
            return new Agility.Sdk.Model.Activities.JobActivityIdentity
            {
                NodeId = nodeId
            };
        }

        /// <summary>
        /// Gets TakeNextActivityFilter SDK
        /// </summary>
        /// <returns>TakeNextActivityFilter SDK</returns>
        private TakeNextActivityFilter GetSdkTakeNextActivityFilter()
        {
            // Empty filter members show the filter's structure without restricting anything.
            return new TakeNextActivityFilter
            {
                MetadataFilter = new Agility.Sdk.Model.WorkQueueDefinitions.FieldFilter(),
                WorkQueueDefinition = new Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity()
            };
        }

        /// <summary>
        /// Gets NextActivity SDK
        /// </summary>
        /// <returns>NextActivity SDK</returns>
        private Agility.Sdk.Model.Activities.NextActivity GetSdkNextActivity()
        {
            return new Agility.Sdk.Model.Activities.NextActivity();
        }

        /// <summary>
        /// Gets JobActivityOutput SDK
        /// </summary>
        /// <param name="nodeId">nodeId</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="caseIdentity">CaseIdentity</param>
        /// <returns>JobActivityOutput SDK</returns>
        private Agility.Sdk.Model.Activities.JobActivityOutput
            GetSdkJobActivityOutput(short nodeId, ProcessIdentity processIdentity, DalsaTix.Core.Model.CaseProcesses.CaseIdentity caseIdentity)
        {
            // The capture collection argument is null, so capture outputs are emptied but not
            // collected and no document placeholder is added.
            return new Agility.Sdk.Model.Activities.JobActivityOutput
            {
                OutputVariables = this.GetSdkOutputVariableCollection(nodeId, processIdentity, caseIdentity, null),
                LoggingData = string.Empty
            };
        }

        /// <summary>
        /// Get sample values for the variables.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="caseIdentity">The case identity.</param>
        /// <param name="variables">The variables to get values for.</param>
        private void GetValuesForVariables(ProcessIdentity processIdentity,
                                       CaseIdentity caseIdentity,
                                       VariableCollection variables)
        {
            // The filter scopes the lookup to this server, process and optional case; a null case
            // means process-level values only.
            VariableFilter variableFilter = new VariableFilter();
            variableFilter.AssociatedCase = caseIdentity;
            variableFilter.ProcessIdentity = processIdentity;
            variableFilter.ServerId = GlobalSettings.ServerId;
            // Asks the reader to initialise checklist, data-object and capture values so every
            // variable has a sample to show.
            variableFilter.InitializeChecklistVariableValue = true;
            variableFilter.InitializeDataObjectVariableValue = true;
            variableFilter.InitializeCaptureVariableValue = true;
            // Owner id and version come from the process identity; on the business-rule paths that
            // version is the rule's own version.
            variableFilter.VariableIdentity = new Model.Variables.VariableIdentity();
            variableFilter.VariableIdentity.OwnerId = processIdentity.Id;
            variableFilter.VariableIdentity.Version = processIdentity.Version;

            VariableReader variableReader = new VariableReader();
            // Fills values into the given collection in place, with the positional flags passed as
            // written; ProcessCaptureFields runs afterwards and needs the document and folder
            // value objects this leaves.
            variableReader.GetValuesForVariables(variableFilter, variables, true, false, true, false, true, null, null, true);

            /* Ensure capture variables are of the required type. This is required to fix jsonpayload generation.
            * Capture variable all are strings and without proper type json payload generation will fail. It should
            * be done here as this already have all the variable values filled. */
            this.ProcessCaptureFields(variables);
        }

        /// <summary>
        /// Processes all the variable which are capture related and will convert it to the appropriate Document variables or Folder variables
        /// from the old way of string variables.
        /// </summary>
        /// <param name="variables">The variable collection.</param>
        private void ProcessCaptureFields(VariableCollection variables)
        {
            // First process all document fields.
            ProcessDocumentFields(variables);
            // Then process all folder fields.
            ProcessFolderFields(variables);
        }

        /// <summary>
        /// Processes all the document fields that are part of the variable collection provided.
        /// </summary>
        /// <param name="variables">The collection of variables.</param>
        private void ProcessDocumentFields(VariableCollection variables)
        {
            /* Process all the document parameters */
            List<Model.Variables.Variable> docVariables = variables.FindAll(
                delegate(DalsaTix.Core.Model.Variables.Variable vars)
                {
                    // Selected only when the type is Document and the value is a
                    // DocumentVariableValue; a variable retyped by an earlier run no longer
                    // matches, so running again changes nothing.
                    return (int)vars.VariableType == SdkVariableType.Document && vars.Value is DocumentVariableValue;
                });

            if (docVariables.Count > 0)
            {
                // Keyed by variable id; Dictionary.Add throws ArgumentException if two selected
                // variables share an id.
                Dictionary<string, string> docTypes = new Dictionary<string, string>();
                foreach (Model.Variables.Variable doc in docVariables)
                {
                    docTypes.Add(doc.Identity.Id, (doc.Value as DocumentVariableValue).DocumentType);
                }

                // Always true when reached, since one entry was added per selected variable.
                if (docTypes.Count > 0)
                {
                    // The system field summaries are built once and shared by every variable in
                    // the loop.
                    FieldSummaryCollection commonSystemFields = GetDocumentTypeSystemFieldSummaries();
                    // Tracks the last loaded type: it starts empty so the first entry always
                    // loads, and a type is reloaded whenever it differs from the previous entry's,
                    // so types A, A, B, A cause three loads.
                    string documentTypeId = string.Empty;
                    DocumentType documentType = null;
                    // Shared across loads; each GetDocumentType call appends the sorted attribute
                    // list to it, and Find below returns the first matching attribute.
                    FieldAttributeCollection customFieldAttributes = new FieldAttributeCollection();

                    foreach (KeyValuePair<string, string> docType in docTypes)
                    {
                        // A copy of the key is passed by ref; afterwards only fieldId is read,
                        // while the untouched key still names the variable to update.
                        string variableId = docType.Key;
                        string fieldId = string.Empty;

                        // fieldId ends up as whatever JobVariableProcessor derives from the key
                        // for a document variable.
                        JobVariableProcessor.ProcessPotentialFieldId(VariableType.Document, ref variableId, ref fieldId);

                        /* Check if the DocumentTypeId already exists as it is quite possible that a single document type
                         * is being used for various document parameters. */
                        if (!documentTypeId.Equals(docType.Value, StringComparison.OrdinalIgnoreCase))
                        {
                            // Loads the document type and appends the common attributes in one
                            // call.
                            documentType = GetDocumentType(docType.Value, ref customFieldAttributes);
                            documentTypeId = docType.Value;
                        }
                        // A document type whose id equals this fixed value is mapped only through
                        // the system field summaries by fieldId; every other type is searched
                        // through its field groups.
                        if (documentType.Identity.Id.Equals("298D0A0CFE2342A4BB66E240E9E2967D", StringComparison.OrdinalIgnoreCase))
                        {
                            // Find returns null when no summary has this id, and
                            // UpdateDocFolderFieldVariable then leaves the variable as it is.
                            FieldSummary systemFieldSummary = commonSystemFields.Find(fld => fld.Id.Equals(fieldId, StringComparison.OrdinalIgnoreCase));
                            this.UpdateDocFolderFieldVariable(variables, docType.Key, systemFieldSummary);
                        }
                        else
                        {
                            // Every group is visited and each can update the same variable, so a
                            // later group's outcome replaces an earlier one unless its lookup is
                            // null.
                            foreach (FieldGroup group in documentType.FieldGroups)
                            {
                                // Use contains as the group id will be part of the Key string.
                                CaptureField mappedCaptureField = group.Fields.Find(fld => docType.Key.Contains(fld.Identity.Id));

                                // The field was found by substring: its id only has to occur
                                // somewhere in the variable key.
                                if (mappedCaptureField != null)
                                {
                                    /* We need to check for a custom attribute or a common attribute. Fields are separated by _ 
                                    * and the last one identifies the actual field.
                                    * eg. BDA0CB76407147B98C64DE4CE2458E5D:DocumentCommonFields_DocumentType_DocumentPriority */
                                    string[] mappedFields = fieldId.Split("_".ToCharArray());
                                    // A fieldId without any underscore gives one part and maps to
                                    // the capture field itself; any longer split takes the
                                    // attribute path.
                                    if (mappedFields.Length == 1) // Its a normal one.
                                    {
                                        this.UpdateDocFolderFieldVariable(variables, docType.Key, mappedCaptureField);
                                    }
                                    else
                                    {
                                        // Matched on the last part only, ignoring case; when no
                                        // attribute matches, the variable is left unchanged.
                                        FieldAttribute mappedAttribute = customFieldAttributes.Find(attr => attr.Id.Equals(mappedFields[mappedFields.Length - 1], StringComparison.OrdinalIgnoreCase));
                                        this.UpdateDocFolderFieldVariable(variables, docType.Key, mappedAttribute);
                                    }
                                }
                                else
                                {
                                    /* could be a custom attribute system field. */
                                    FieldSummary systemFieldSummary = commonSystemFields.Find(fld => fld.Id.Equals(fieldId, StringComparison.OrdinalIgnoreCase));
                                    // Reached for every group that lacks the field, which can
                                    // replace a mapping set by an earlier group.
                                    this.UpdateDocFolderFieldVariable(variables, docType.Key, systemFieldSummary);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Processes all the folder fields that are part of the variable collection provided.
        /// </summary>
        /// <param name="variables">The collection of variables.</param>
        private void ProcessFolderFields(VariableCollection variables)
        {
            /* Process all the folder parameters.*/
            List<Model.Variables.Variable> foldVariables = variables.FindAll(
                delegate(DalsaTix.Core.Model.Variables.Variable vars)
                {
                    // Same selection rule for Folder variables holding a FolderVariableValue.
                    return (int)vars.VariableType == SdkVariableType.Folder && vars.Value is FolderVariableValue;
                });

            if (foldVariables.Count > 0)
            {
                Dictionary<string, string> folderTypes = new Dictionary<string, string>();
                foreach (Model.Variables.Variable folder in foldVariables)
                {
                    // Keyed by variable id; a duplicate id throws ArgumentException, as in the
                    // document pass.
                    folderTypes.Add(folder.Identity.Id, (folder.Value as FolderVariableValue).FolderType);
                }

                if (folderTypes.Count > 0)
                {
                    // Folder system summaries, built once for the whole loop.
                    FieldSummaryCollection commonSystemFields = GetFolderTypeSystemFieldSummaries();
                    // Same consecutive-entry caching as for document types.
                    string folderTypeId = string.Empty;
                    FolderType folderType = null;
                    // Grows with each folder type load, as the document attribute list does.
                    FieldAttributeCollection customFieldAttributes = new FieldAttributeCollection();

                    foreach (KeyValuePair<string, string> foldType in folderTypes)
                    {
                        string variableId = foldType.Key;
                        string fieldId = string.Empty;

                        // fieldId is derived for a folder variable but, unlike the document pass,
                        // the splits below use the full key instead.
                        JobVariableProcessor.ProcessPotentialFieldId(VariableType.Folder, ref variableId, ref fieldId);

                        /* Check if the FolderTypeId already exists as it is quite possible that a single folder type
                         * is being used for various folder parameters. */
                        if (!folderTypeId.Equals(foldType.Value, StringComparison.OrdinalIgnoreCase))
                        {
                            // Loads the folder type and appends the folder attributes.
                            folderType = GetFolderType(foldType.Value, ref customFieldAttributes);
                            folderTypeId = foldType.Value;
                        }
                        // A folder type whose id equals this fixed value is mapped only through
                        // the folder system summaries by fieldId.
                        if (folderType.Identity.Id.Equals("0BA56967F1FC42EC89758D4674149019", StringComparison.OrdinalIgnoreCase))
                        {
                            FieldSummary systemFieldSummary = commonSystemFields.Find(fld => fld.Id.Equals(fieldId, StringComparison.OrdinalIgnoreCase));
                            this.UpdateDocFolderFieldVariable(variables, foldType.Key, systemFieldSummary);
                        }
                        else
                        {
                            // Every group is visited, so the last group's non-null lookup decides
                            // the variable's type and value.
                            foreach (FieldGroup group in folderType.FieldGroups)
                            {
                                // Use contains as the group id will be part of the Key string.
                                CaptureField mappedCaptureField = group.Fields.Find(fld => foldType.Key.Contains(fld.Identity.Id));

                                // The field id only has to occur within the key.
                                if (mappedCaptureField != null)
                                {
                                    /* We need to check for a custom attribute or a common attribute. Fields are separated by _ 
                                    * and the last one identifies the actual field.
                                    * eg. BDA0CB76407147B98C64DE4CE2458E5D:DocumentCommonFields_DocumentType_DocumentPriority */
                                    string[] mappedFields = foldType.Key.Split("_".ToCharArray());
                                    // Split of the whole key: "A_B" gives two parts and maps to
                                    // the capture field, "A_B_C" gives three and looks up
                                    // attribute C, and any other count, such as "A_B_C_D", updates
                                    // nothing.
                                    if (mappedFields.Length == 2) // Its a normal one.
                                    {
                                        this.UpdateDocFolderFieldVariable(variables, foldType.Key, mappedCaptureField);
                                    }
                                    else if (mappedFields.Length == 3)
                                    {
                                        // Attribute matched on the last key part, ignoring case.
                                        FieldAttribute mappedAttribute = customFieldAttributes.Find(attr => attr.Id.Equals(mappedFields[mappedFields.Length - 1], StringComparison.OrdinalIgnoreCase));
                                        this.UpdateDocFolderFieldVariable(variables, foldType.Key, mappedAttribute);
                                    }
                                }
                                else
                                {
                                    // The fallback also uses the key's last part: "A_B" looks for
                                    // a system summary whose id is B.
                                    string[] mappedFields = foldType.Key.Split("_".ToCharArray());
                                    /* could be a custom attribute system field. */
                                    FieldSummary systemFieldSummary = commonSystemFields.Find(fld => fld.Id.Equals(mappedFields[mappedFields.Length - 1], StringComparison.OrdinalIgnoreCase));
                                    // A null summary leaves the variable unchanged.
                                    this.UpdateDocFolderFieldVariable(variables, foldType.Key, systemFieldSummary);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates a specific variable value by updating the value and the type. Added to support new document and folder structures.
        /// </summary>
        /// <param name="variables">The variables collection.</param>
        /// <param name="key">The variable key.</param>
        /// <param name="mappedField">The mapped field that can be either a FieldAttribute or SimpleField</param>
        private void UpdateDocFolderFieldVariable(VariableCollection variables, string key, object mappedField)
        {
            // Tries FieldAttribute, then FieldSummary, then CaptureField; the first cast that
            // succeeds decides the update and returns, and null or any other object changes
            // nothing.
            FieldAttribute mappedAttribute = mappedField as FieldAttribute;
            if (mappedAttribute != null)
            {
                // The key comes from a variable of this same collection, so the case-insensitive
                // Find is expected to succeed; both type and value are overwritten.
                Model.Variables.Variable docFoldVar = variables.Find(var => var.Identity.Id.Equals(key, StringComparison.OrdinalIgnoreCase));
                // The attribute's type is converted to a variable type number and then cast to the
                // core enum.
                docFoldVar.VariableType = (VariableType)
                    CaptureConfigurationConstants.ConvertToVariableFromCaptureFieldType(mappedAttribute.AttributeType);
                docFoldVar.Value =
                    CaptureConfigurationConstants.GetDefaultAttributeValue(mappedAttribute.AttributeType);
                return;
            }

            FieldSummary mappedFieldSummary = mappedField as FieldSummary;

            if (mappedFieldSummary != null)
            {
                Model.Variables.Variable docFoldVar = variables.Find(var => var.Identity.Id.Equals(key, StringComparison.OrdinalIgnoreCase));
                // A summary already carries a core variable type, which is used without
                // conversion.
                docFoldVar.VariableType = mappedFieldSummary.FieldType;
                // The value is the type's default from GetVariableTypeDefaultValue, so for example
                // a string field gets an empty string.
                docFoldVar.Value = this.GetVariableTypeDefaultValue(mappedFieldSummary.FieldType);
                return;
            }

            CaptureField captureField = mappedField as CaptureField;

            if (captureField != null)
            {
                Model.Variables.Variable docFoldVar = variables.Find(var => var.Identity.Id.Equals(key, StringComparison.OrdinalIgnoreCase));
                // The capture field's type goes through the same conversion as an attribute's.
                docFoldVar.VariableType = (VariableType)
                    CaptureConfigurationConstants.ConvertToVariableFromCaptureFieldType(captureField.FieldType);
                // Only a SimpleField supplies a default value; any other capture field gets null.
                docFoldVar.Value = this.GetFieldDefaultValue(captureField);
            }
        }

        /// <summary>
        /// Gets the default value for the given capture field.
        /// </summary>
        /// <param name="captureField">The capture field.</param>
        /// <returns>A default value.</returns>
        private object GetFieldDefaultValue(CaptureField captureField)
        {
            SimpleField simpleField = captureField as SimpleField;

            if (simpleField != null)
            {
                return simpleField.DefaultValue;
            }

            return null;
        }

        /// <summary>
        /// Gets the default value for the given variable type.
        /// </summary>
        /// <param name="variableType">The capture field.</param>
        /// <returns>A default value.</returns>
        private object GetVariableTypeDefaultValue(VariableType variableType)
        {
            switch (variableType)
            {
                // Every numeric kind, Identifier and TimeSpan included, gets a boxed int 0, so the
                // sample shows 0 even for Decimal, Double and Int64.
                case VariableType.Byte:
                case VariableType.Decimal:
                case VariableType.Double:
                case VariableType.Int32:
                case VariableType.Int64:
                case VariableType.Identifier:
                case VariableType.TimeSpan:
                    return 0;
                case VariableType.DateTime:
                    // DateTime.Now makes the sample date change on every run and reflect local
                    // time.
                    return DateTime.Now;
                case VariableType.String:
                case VariableType.MemoField:
                    return string.Empty;
                case VariableType.Bool:
                    return false;
                // Any other type, Document and Folder included, gets null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the DocumentType from server using DocumentTypeId
        /// </summary>
        /// <param name="documentTypeId">DocumentType Id</param>
        /// <param name="fieldAttributes">FieldAttributeCollection instance.</param>
        /// <returns>DocumentType instance</returns>
        private DocumentType GetDocumentType(string documentTypeId, ref FieldAttributeCollection fieldAttributes)
        {
            // First we need to collect all our common system field attributes.
            fieldAttributes.AddRange(new CaptureConfigurationReader().GetDocumentTypeFieldAttributes().OrderBy(x => x.Name).ToList());

            // The attributes are appended before the type is fetched, using a second reader
            // instance.
            CaptureConfigurationReader reader = new CaptureConfigurationReader();
            Model.Capture.DocumentTypeIdentity documentTypeIdentity = new Model.Capture.DocumentTypeIdentity();
            documentTypeIdentity.Id = documentTypeId;

            // Fetched with the second argument true, as written; a null result would fail when its
            // Identity is read by the caller.
            return reader.GetDocumentTypeFromCache(documentTypeIdentity, true);
        }

        /// <summary>
        /// Gets the FolderType from server using FolderTypeId
        /// </summary>
        /// <param name="folderTypeId">FolderType Id</param>
        /// <param name="fieldAttributes">FieldAttributeCollection instance.</param>
        /// <returns>FolderType instance</returns>
        private FolderType GetFolderType(string folderTypeId, ref FieldAttributeCollection fieldAttributes)
        {
            // First we need to collect all our common system field attributes.
            fieldAttributes.AddRange(new CaptureConfigurationReader().GetFolderTypeFieldAttributes().OrderBy(x => x.Name).ToList());

            CaptureConfigurationReader reader = new CaptureConfigurationReader();
            Model.Capture.FolderTypeIdentity folderTypeIdentity = new Model.Capture.FolderTypeIdentity();
            folderTypeIdentity.Id = folderTypeId;

            // Folder counterpart of GetDocumentType; this cache call takes only the identity.
            return reader.GetFolderTypeFromCache(folderTypeIdentity);
        }

        /// <summary>
        /// Gets the document type system field summaries from the <see cref="CaptureConfigurationConstants"/>
        /// </summary>
        /// <returns>FieldSummaryCollection of document type system fields.</returns>
        private FieldSummaryCollection GetDocumentTypeSystemFieldSummaries()
        {
            // A fresh collection is handed to the constants helper, which returns the filled
            // document system summaries.
            return CaptureConfigurationConstants.GetDocumentTypeSystemFieldSummaryCollection(
                new FieldSummaryCollection());
        }

        /// <summary>
        /// Gets the folder type system field summaries from the <see cref="CaptureConfigurationConstants"/>
        /// </summary>
        /// <returns>FieldSummaryCollection of folder type system fields.</returns>
        private FieldSummaryCollection GetFolderTypeSystemFieldSummaries()
        {
            // Same pattern for the folder system summaries.
            return CaptureConfigurationConstants.GetFolderTypeSystemFieldSummaryCollection(
                new FieldSummaryCollection());
        }

        /// <summary>
        /// Gets the SDK variable outputs and also the loaded variables for Activity Complete with Document Operations.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="caseIdentity">The case identity.</param>
        /// <param name="captureVariables">The capture variable collection passed as INOUT parameter.</param>
        /// <returns>OutputVariableCollection SDK</returns>
        private OutputVariableCollection
            GetSdkOutputVariableCollection(short nodeId, ProcessIdentity processIdentity, CaseIdentity caseIdentity, VariableCollection captureVariables)
        {
            ProcessReader reader = new ProcessReader();
            OutputVariableCollection outputVariables = new OutputVariableCollection();

            var allVariables = new VariableCollection();

            // Fills allVariables with the node's output variables from the process definition.
            reader.GetOutputVariablesForActivity(processIdentity, nodeId, allVariables);
            // The case identity scopes the sample values and, through ProcessCaptureFields, may
            // retype capture variables before they are read.
            GetValuesForVariables(processIdentity, caseIdentity, allVariables);
            // Dynamic complex values become arrays before each value is copied.
            VariableConverter.ConvertDynamicComplexValueToRespectiveArray(allVariables, DataFormat.Json);

            foreach (Model.Variables.Variable variable in allVariables)
            {
                OutputVariable outputVariable = new OutputVariable();
                outputVariable.Id = variable.Identity.Id;
                // true means data objects keep their raw value instead of JSON conversion, while
                // capture outputs become empty strings.
                outputVariable.Value = this.ProcessCaptureAndDataObjectVariables(variable, true);

                outputVariables.Add(outputVariable);

                // Callers that pass a collection receive the Document and Folder variables in
                // output order; null skips collecting them.
                if (captureVariables != null)
                {
                    if ((int)variable.VariableType == SdkVariableType.Document || (int)variable.VariableType == SdkVariableType.Folder)
                    {
                        captureVariables.Add(variable);
                    }
                }

            }

            return outputVariables;
        }

        /// <summary>
        /// Gets the SDK input and output variables of the activity node, with their values.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="caseIdentity">The case identity.</param>
        /// <returns>InputOutputVariables SDK</returns>
        private Agility.Sdk.Model.Variables.InputOutputVariables GetSdkInputOutputVariables(short nodeId, ProcessIdentity processIdentity, CaseIdentity caseIdentity)
        {
            var inputVariables = new VariableCollection();
            var outputVariables = new VariableCollection();
            // One reader call fills both collections for the node.
            new ProcessReader().GetInputAndOutputVariablesForActivity(processIdentity, nodeId, inputVariables, outputVariables);

            // Each list is valued and converted separately by GetSdkJobVariables, so the value
            // lookup runs twice.
            return new Agility.Sdk.Model.Variables.InputOutputVariables
            {
                InputVariables = this.GetSdkJobVariables(processIdentity, caseIdentity, inputVariables),
                OutputVariables = this.GetSdkJobVariables(processIdentity, caseIdentity, outputVariables)
            };
        }

        /// <summary>
        /// Converts the variables, with their values filled in, to SDK job variables.
        /// </summary>
        private Agility.Sdk.Model.Variables.JobVariableCollection GetSdkJobVariables(ProcessIdentity processIdentity, CaseIdentity caseIdentity, VariableCollection variables)
        {
            // Values and capture retyping are applied to the list in place before conversion.
            GetValuesForVariables(processIdentity, caseIdentity, variables);
            VariableConverter.ConvertDynamicComplexValueToRespectiveArray(variables, DataFormat.Json);

            var jobVariables = new Agility.Sdk.Model.Variables.JobVariableCollection();
            foreach (Model.Variables.Variable variable in variables)
            {
                var jobVariable = new Agility.Sdk.Model.Variables.JobVariable();
                jobVariable.Id = variable.Identity.Id;
                jobVariable.DisplayName = variable.Identity.DisplayName;
                // A new SDK type object is filled from the core enum by ConvertFromCoreModel, and
                // the display name comes from the identity.
                jobVariable.VariableType = new SdkVariableType();
                jobVariable.VariableType.ConvertFromCoreModel(variable.VariableType);
                // true leaves data objects as raw values; capture variables are emptied.
                jobVariable.Value = this.ProcessCaptureAndDataObjectVariables(variable, true);
                jobVariables.Add(jobVariable);
            }

            return jobVariables;
        }

        /// <summary>
        /// Gets JobActivityWithDocumentsOutput SDK
        /// </summary>
        /// <param name="nodeId">nodeId</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="caseIdentity">CaseIdentity</param>
        /// <returns>JobActivityWithDocumentsOutput SDK</returns>
        private Agility.Sdk.Model.Activities.JobActivityWithDocumentsOutput GetSdkJobActivityWithDocumentsOutput(short nodeId, ProcessIdentity processIdentity, CaseIdentity caseIdentity)
        {
            var associatedVariables = new VariableCollection();
            JobActivityWithDocumentsOutput docPOut = new JobActivityWithDocumentsOutput();


            // associatedVariables receives the node's Document and Folder outputs.
            docPOut.OutputVariables = this.GetSdkOutputVariableCollection(nodeId, processIdentity, caseIdentity, associatedVariables);

            // The RuntimeDocument placeholder, page images included, is added only when at least
            // one capture output exists.
            if (associatedVariables.Count > 0)
            {
                docPOut.Documents = this.BuildDefaultRuntimeDocumentCollectionInstance();
            }

            docPOut.LoggingData = string.Empty;

            return docPOut;
        }
        #endregion

        #region BusinessRules-Helpers
        /// <summary>
        /// Gets the Business Rule Runtime Identity object from the Business Rule
        /// </summary>
        /// <param name="businessRule">BusinessRule</param>
        /// <returns>BusinessRuleRuntimeIdentity SDK</returns>
        private Agility.Sdk.Model.BusinessRules.BusinessRuleRuntimeIdentity GetSdkBusinessRuleRuntimeIdentity(Model.BusinessRules.BusinessRule businessRule)
        {
            // Only the id and name are copied; the rule version is not sent.
            var runtimeBusinessRuleIdentity = new Agility.Sdk.Model.BusinessRules.BusinessRuleRuntimeIdentity
            {
                Id = businessRule.Identity.Id,
                Name = businessRule.Identity.Name
            };
            return runtimeBusinessRuleIdentity;
        }

        /// <summary>
        /// Create and return a collection of Business Rules Input Objects
        /// </summary>
        /// <param name="businessRule">BusinessRule</param>
        /// <param name="variableCollection">Variable Collection</param>
        /// <returns>BusinessRuleInputCollection</returns>
        private Agility.Sdk.Model.BusinessRules.BusinessRuleInputCollection GetSdkBusinessRuleInputCollection(Model.BusinessRules.BusinessRule businessRule, Model.Variables.VariableCollection variableCollection)
        {
            var businessRuleInputCollection = new Agility.Sdk.Model.BusinessRules.BusinessRuleInputCollection();
            // One entry per declared input parameter, in ReleaseRuleData order, even when two
            // parameters map to the same variable.
            foreach (ParameterDetails parameterDetails in businessRule.ReleaseRuleData.Inputs)
            {
                var businessruleInput = new Agility.Sdk.Model.BusinessRules.BusinessRuleInput
                {
                    Name = parameterDetails.Name,
                    Type = parameterDetails.ParameterDetailsType
                };
                
                // The parameter name is matched against variable ids ignoring case; no match
                // leaves variable null, and the next line would then throw NullReferenceException.
                var variable = variableCollection.Find(x => { return x.Identity.Id.Equals(parameterDetails.Name, StringComparison.OrdinalIgnoreCase); });
                // true: data objects keep their raw value, and capture inputs become empty
                // strings.
                businessruleInput.Value = ProcessCaptureAndDataObjectVariables(variable, true);
                businessRuleInputCollection.Add(businessruleInput);
            }
            return businessRuleInputCollection;
        }

        /// <summary>
        /// Create and return a collection of Business Rules Output Objects
        /// </summary>
        /// <param name="businessRule">BusinessRule</param>
        /// <param name="variableCollection">Variable Collection</param>
        /// <returns>BusinessRuleOutputCollection</returns>
        private Agility.Sdk.Model.BusinessRules.BusinessRuleOutputCollection GetSdkJBusinessRuleOutputCollection(Model.BusinessRules.BusinessRule businessRule, Model.Variables.VariableCollection variableCollection)
        {
            var businessRuleOutputCollection = new Agility.Sdk.Model.BusinessRules.BusinessRuleOutputCollection();
            // Same per-parameter construction for the declared outputs.
            foreach (ParameterDetails parameterDetails in businessRule.ReleaseRuleData.Outputs)
            {
                var businessruleOutput = new Agility.Sdk.Model.BusinessRules.BusinessRuleOutput
                {
                    Name = parameterDetails.Name,
                    Type = parameterDetails.ParameterDetailsType

                };
                var variable = variableCollection.Find(x => { return x.Identity.Id.Equals(parameterDetails.Name, StringComparison.OrdinalIgnoreCase); });
                // Capture outputs become empty strings and data objects stay raw, as for inputs.
                businessruleOutput.Value = ProcessCaptureAndDataObjectVariables(variable, true);
                businessRuleOutputCollection.Add(businessruleOutput);
            }
            return businessRuleOutputCollection;
        }


        /// <summary>
        /// Gets the Business Rule Runtime Identity object from the Business Rule
        /// </summary>
        /// <param name="businessRule">BusinessRule</param>
        /// <param name="variableCollection"></param>
        /// <returns>BusinessRuleRuntimeIdentity SDK</returns>
        private BusinessRuleExecution GetRestSdkBusinessRuleExecution(Model.BusinessRules.BusinessRule businessRule,
                                                                                             Model.Variables.VariableCollection variableCollection)
        {
            // The REST body places the rule id and name at the top level next to its inputs.
            var businessRuleExecution = new BusinessRuleExecution
            {
                RuleId = businessRule.Identity.Id,
                RuleName = businessRule.Identity.Name,
                RuleInputs = this.GetRestSdkBusinessRuleInputCollection(businessRule, variableCollection)
            };  
            
            return businessRuleExecution;
        }

        /// <summary>
        /// Create and return a collection of Business Rules Input Objects
        /// </summary>
        /// <param name="businessRule">BusinessRule</param>
        /// <param name="variableCollection">Variable Collection</param>
        /// <returns>BusinessRuleInputCollection</returns>
        private BusinessRuleInputCollection GetRestSdkBusinessRuleInputCollection(Model.BusinessRules.BusinessRule businessRule, Model.Variables.VariableCollection variableCollection)
        {
            var businessRuleInputCollection = new BusinessRuleInputCollection();
            foreach (ParameterDetails parameterDetails in businessRule.ReleaseRuleData.Inputs)
            {
                var businessruleInput = new BusinessRuleInput
                {
                    Name = parameterDetails.Name,
                    Type = parameterDetails.ParameterDetailsType
                };

                // Same case-insensitive name match as the SDK path; a missing variable makes the
                // next line throw.
                var variable = variableCollection.Find(x => { return x.Identity.Id.Equals(parameterDetails.Name, StringComparison.OrdinalIgnoreCase); });
                // String form from RestVariableConverter, which is then blanked for Document and
                // Folder; this check compares the core enum directly rather than the SDK numeric
                // constants.
                businessruleInput.Value = RestVariableConverter.ConvertObjectValueToString(variable.Value);
                if (variable.VariableType == VariableType.Document || variable.VariableType == VariableType.Folder)
                {
                    businessruleInput.Value = string.Empty;
                }

                businessRuleInputCollection.Add(businessruleInput);
            }
            return businessRuleInputCollection;
        }

        /// <summary>
        /// Create and return a collection of Business Rules Output Objects
        /// </summary>
        /// <param name="businessRule">BusinessRule</param>
        /// <param name="variableCollection">Variable Collection</param>
        /// <returns>BusinessRuleOutputCollection</returns>
        private BusinessRuleOutputCollection GetRestSdkJBusinessRuleOutputCollection(Model.BusinessRules.BusinessRule businessRule, Model.Variables.VariableCollection variableCollection)
        {
            var businessRuleOutputCollection = new BusinessRuleOutputCollection();
            foreach (ParameterDetails parameterDetails in businessRule.ReleaseRuleData.Outputs)
            {
                var businessruleOutput = new BusinessRuleOutput
                {
                    Name = parameterDetails.Name,
                    Type = parameterDetails.ParameterDetailsType

                };
                var variable = variableCollection.Find(x => { return x.Identity.Id.Equals(parameterDetails.Name, StringComparison.OrdinalIgnoreCase); });
                // Outputs follow the same string conversion and capture blanking as inputs.
                businessruleOutput.Value = RestVariableConverter.ConvertObjectValueToString(variable.Value);
                if (variable.VariableType == VariableType.Document || variable.VariableType == VariableType.Folder)
                {
                    businessruleOutput.Value = string.Empty;
                }
                businessRuleOutputCollection.Add(businessruleOutput);
            }
            return businessRuleOutputCollection;
        }

        #endregion BusinessRules-Helpers

        #region rest api-helpers
        /// <summary>
        /// Gets CompletedActivity SDK REST
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="nodeId">nodeId</param>
        /// <param name="caseIdentity">CaseIdentity</param>
        /// <returns>CompletedActivity SDK</returns>
        private CompletedActivity GetRestSdkCompletedActivity(ProcessIdentity processIdentity, short nodeId, CaseIdentity caseIdentity)
        {
            var completeActivity = new CompletedActivity();

            completeActivity.OutputVariables = new Sdk.Model.Rest.Jobs.InputVariableCollection();
            var captureVariables = new VariableCollection();
            // SDK outputs are built first and copied into the REST list; captureVariables collects
            // the Document and Folder outputs.
            var outputVariableCollection = this.GetSdkOutputVariableCollection(nodeId, processIdentity, caseIdentity, captureVariables);
            completeActivity.OutputVariables.ConvertToRestSdk(outputVariableCollection);

            // The placeholder is a single NewDocument with one empty runtime field;
            // GetRestSdkJobProgressOutput adds returned document fields only when it is present.
            if (captureVariables.Count > 0)
            {
                completeActivity.Documents = new NewDocumentCollection();
                var newDocument = new NewDocument();
                newDocument.RuntimeFields = new RuntimeFieldCollection();
                var field = new RuntimeField();
                newDocument.RuntimeFields.Add(field);
                completeActivity.Documents.Add(newDocument);
            }

            return completeActivity;
        }

        /// <summary>
        /// Gets NewJob SDK REST
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="generateJsonPayloadForCaptureImport">Are we generating Json to inject on Capture Documents Selected?</param>
        /// <param name="processingMode">Whether the operation mode is Select, Import/Export or Batch</param>
        private NewJob GetRestSdkNewJob(ProcessIdentity processIdentity, bool generateJsonPayloadForCaptureImport = false, CaptureSolutionProcessingMode processingMode = CaptureSolutionProcessingMode.Select)
        {
            var newJob = new NewJob();
            // ProcessName is null for import so the null-ignoring serializer omits it; ProcessId
            // is always set.
            newJob.ProcessName = generateJsonPayloadForCaptureImport ? null : processIdentity.Name;
            newJob.ProcessId = processIdentity.Id;
            newJob.JobInitialization = new Sdk.Model.Rest.Jobs.JobInitialization();
            var captureVariables = new VariableCollection();
            // Capture variables collected here decide whether documents are added below.
            var newInputVariableCollection = this.GetSdkInputVariables(processIdentity, captureVariables);
            newJob.JobInitialization.InputVariables = new Sdk.Model.Rest.Jobs.InputVariableCollection();
            newJob.JobInitialization.InputVariables.ConvertToRestSdk(newInputVariableCollection);


            // Without capture variables Documents keeps whatever NewJob's constructor leaves.
            if (captureVariables.Count > 0)
            {
                newJob.Documents = this.BuildDefaultNewDocumentCollectionInstance(generateJsonPayloadForCaptureImport);
                
            }

            // Only import in Batch mode drops folder fields entirely; Select and the other modes,
            // and every non-import call, get one sample field.
            if (generateJsonPayloadForCaptureImport && processingMode == CaptureSolutionProcessingMode.Batch)
            {
                newJob.FolderFields = null;
            }
            else
            {
                newJob.FolderFields = new RuntimeFieldCollection();
                var folderField = new Sdk.Model.Rest.Capture.RuntimeField();
                // The fixed field id and the string value "true" are written as given.
                folderField.Id = "D735014F88744E3899D6AB8EAA84634A";
                folderField.Value = "true";
                // In import mode the name is cleared so the null-ignoring serializer leaves it
                // out.
                if (generateJsonPayloadForCaptureImport)
                {
                    folderField.Name = null;
                }
                newJob.FolderFields.Add(folderField);
            }

            return newJob;
        }

        /// <summary>
        /// Gets NewCase SDK REST
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>NewCase SDK</returns>
        private NewCase GetRestSdkNewCase(ProcessIdentity processIdentity)
        {
            // Case counterpart of the job builder; it has no import handling and no folder fields.
            var newCase = new NewCase();
            newCase.ProcessName = processIdentity.Name;
            newCase.ProcessId = processIdentity.Id;
            newCase.CaseInitialization = new Sdk.Model.Rest.CaseProcesses.CaseInitialization();
            var captureVariables = new VariableCollection();
            newCase.CaseInitialization.InputVariables = new Sdk.Model.Rest.Jobs.InputVariableCollection();
            var newInputVariableCollection = this.GetSdkInputVariables(processIdentity, captureVariables);
            newCase.CaseInitialization.InputVariables.ConvertToRestSdk(newInputVariableCollection);

            if (captureVariables.Count > 0)
            {
                // Uses the non-import document builder, so all document properties are kept.
                newCase.Documents = BuildDefaultNewDocumentCollectionInstance();
            }

            return newCase;
        }

        /// <summary>
        /// Gets CreatedJob SDK REST
        /// </summary>
        /// <returns>CreatedJob SDK</returns>
        private CreatedJob GetRestSdkCreatedJob()
        {
            // Fixed placeholder job id for the created-job response.
            var createdJob = new CreatedJob();
            createdJob.JobId = "ReturnedJobID";

            return createdJob;
        }

        /// <summary>
        /// Gets NewJobAndProgress SDK REST
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>NewJobAndProgress SDK</returns>
        private NewJobAndProgress GetRestSdkNewJobAndProgress(ProcessIdentity processIdentity)
        {
            var newJobAndProgress = new NewJobAndProgress();
            newJobAndProgress.ProcessName = processIdentity.Name;
            newJobAndProgress.ProcessId = processIdentity.Id;
            newJobAndProgress.JobInitialization = new Sdk.Model.Rest.Jobs.JobInitialization();
            var captureVariables = new VariableCollection();
            var newInputVariableCollection = this.GetSdkInputVariables(processIdentity, captureVariables);
            newJobAndProgress.JobInitialization.InputVariables = new Sdk.Model.Rest.Jobs.InputVariableCollection();
            newJobAndProgress.JobInitialization.InputVariables.ConvertToRestSdk(newInputVariableCollection);

            // Documents and VariablesToReturn are both filled only when a capture variable exists;
            // otherwise both keep their constructed values.
            if (captureVariables.Count > 0)
            {
                // NewDocument2 adds an empty field to return next to the runtime field.
                newJobAndProgress.Documents = this.BuildDefaultNewDocument2CollectionInstance();

                // Every process variable id is requested back, converted from the SDK identities.
                newJobAndProgress.VariablesToReturn = new Sdk.Model.Rest.Variables.VariableIdCollection();
                var variableIdCollection = this.GetSdkVariableIdentityCollection(processIdentity);
                newJobAndProgress.VariablesToReturn.ConvertToRestSdk(variableIdCollection);
            }

            return newJobAndProgress;
        }

        /// <summary>
        /// Gets NewCaseAndProgress SDK REST
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>NewCaseAndProgress SDK</returns>
        private NewCaseAndProgress GetRestSdkNewCaseAndProgress(ProcessIdentity processIdentity)
        {
            var newCaseAndProgress = new NewCaseAndProgress();
            newCaseAndProgress.ProcessName = processIdentity.Name;
            newCaseAndProgress.ProcessId = processIdentity.Id;
            newCaseAndProgress.CaseInitialization = new Sdk.Model.Rest.CaseProcesses.CaseInitialization();
            var captureVariables = new VariableCollection();
            var newInputVariableCollection = this.GetSdkInputVariables(processIdentity, captureVariables);
            newCaseAndProgress.CaseInitialization.InputVariables = new Sdk.Model.Rest.Jobs.InputVariableCollection();
            newCaseAndProgress.CaseInitialization.InputVariables.ConvertToRestSdk(newInputVariableCollection);

            // Same capture-dependent documents and variables to return as the job-and-progress
            // builder.
            if (captureVariables.Count > 0)
            {
                newCaseAndProgress.Documents = this.BuildDefaultNewDocument2CollectionInstance();

                newCaseAndProgress.VariablesToReturn = new Sdk.Model.Rest.Variables.VariableIdCollection();
                var variableIdCollection = this.GetSdkVariableIdentityCollection(processIdentity);
                newCaseAndProgress.VariablesToReturn.ConvertToRestSdk(variableIdCollection);
            }

            return newCaseAndProgress;
        }

        /// <summary>
        /// Gets JobProgressOutput SDK REST
        /// </summary>
        /// <param name="activityToComplete"></param>
        /// <returns>JobProgressOutput SDK</returns>
        private JobProgressOutput GetRestSdkJobProgressOutput(CompletedActivity activityToComplete)
        {
            // Unlike the overload taking a flag, this one leaves JobId unset, because completing
            // an activity creates no job.
            var jobProgressOutput = new JobProgressOutput();

            // Document fields are added only when the completed activity carries a non-empty
            // documents list.
            if (activityToComplete.Documents != null && activityToComplete.Documents.Count > 0)
            {
                jobProgressOutput.ReturnedDocumentFields = new DocumentFieldsCollection();
                var docs = new DocumentFields();
                docs.ReturnedDocumentFields = new RuntimeFieldCollection();
                var field = new RuntimeField();
                docs.ReturnedDocumentFields.Add(field);
                jobProgressOutput.ReturnedDocumentFields.Add(docs);
            }

            // One empty variable value so the returned-variables array shows an element.
            jobProgressOutput.ReturnedVariables = new Sdk.Model.Rest.Variables.VariableValueCollection();
            var variableValue = new Sdk.Model.Rest.Variables.VariableValue();
            jobProgressOutput.ReturnedVariables.Add(variableValue);

            jobProgressOutput.JobStatus = new Sdk.Model.Rest.Jobs.JobStatus();
            jobProgressOutput.ManualPendingActivities = new Sdk.Model.Rest.Jobs.JobManualActivityCollection();
            var jobManualActivity = new Sdk.Model.Rest.Jobs.JobManualActivity();
            // The manual pending activity carries the placeholder id from JsonPayloadConstants.
            jobManualActivity.JobActivityId = JsonPayloadConstants.JobActivityIdPlaceholder;
            jobProgressOutput.ManualPendingActivities.Add(jobManualActivity);

            return jobProgressOutput;
        }

        /// <summary>
        /// Gets JobProgressOutput SDK REST
        /// </summary>
        /// <param name="isCaptureProcess">Capture Process or Normal Process</param>
        /// <returns>JobProgressOutput SDK</returns>
        private JobProgressOutput GetRestSdkJobProgressOutput(bool isCaptureProcess)
        {
            var jobProgressOutput = new JobProgressOutput();
            // Sets the ReturnedJobID placeholder, which the completed-activity overload does not.
            jobProgressOutput.JobId = "ReturnedJobID";

            // The caller passes true when its request received documents, which follows from
            // whether any init variable is a capture variable.
            if (isCaptureProcess)
            {
                jobProgressOutput.ReturnedDocumentFields = new DocumentFieldsCollection();
                var docs = new DocumentFields();
                docs.ReturnedDocumentFields = new RuntimeFieldCollection();
                var field = new RuntimeField();
                docs.ReturnedDocumentFields.Add(field);
                jobProgressOutput.ReturnedDocumentFields.Add(docs);
            }

            jobProgressOutput.ReturnedVariables = new Sdk.Model.Rest.Variables.VariableValueCollection();
            var variableValue = new Sdk.Model.Rest.Variables.VariableValue();
            jobProgressOutput.ReturnedVariables.Add(variableValue);

           // Status and manual-activity list are built as in the other overload.
           jobProgressOutput.JobStatus = new Sdk.Model.Rest.Jobs.JobStatus();
            jobProgressOutput.ManualPendingActivities = new Sdk.Model.Rest.Jobs.JobManualActivityCollection();
            var jobManualActivity = new Sdk.Model.Rest.Jobs.JobManualActivity();
            jobManualActivity.JobActivityId = JsonPayloadConstants.JobActivityIdPlaceholder;
            jobProgressOutput.ManualPendingActivities.Add(jobManualActivity);

            return jobProgressOutput;
        }

        #endregion

        /// <summary>
        /// Gets NewSyncJob SDK REST
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>NewSyncJob SDK</returns>
        private NewSyncJob GetRestSdkNewSyncJob(ProcessIdentity processIdentity)
        {
            var newSyncJob = new NewSyncJob();
            newSyncJob.ProcessName = processIdentity.Name;
            newSyncJob.ProcessId = processIdentity.Id;
            newSyncJob.JobInitialization = new Sdk.Model.Rest.Jobs.JobInitialization();
            var captureVariables = new VariableCollection();
            var newInputVariableCollection = this.GetSdkInputVariables(processIdentity, captureVariables);
            newSyncJob.JobInitialization.InputVariables = new Sdk.Model.Rest.Jobs.InputVariableCollection();
            newSyncJob.JobInitialization.InputVariables.ConvertToRestSdk(newInputVariableCollection);

            // Documents are added only when a capture variable exists.
            if (captureVariables.Count > 0)
            {
                // A NewDocument3 placeholder with one runtime field and one field to return.
                newSyncJob.Documents = new NewDocument3Collection();
                var newDocument3 = new NewDocument3();
                newDocument3.RuntimeFields = new RuntimeFieldCollection();
                var runtimeField = new RuntimeField();
                newDocument3.RuntimeFields.Add(runtimeField);
                newDocument3.FieldsToReturn = new RuntimeFieldToReturnCollection();

                var runtimeFieldToReturn = new Sdk.Model.Rest.Capture.RuntimeFieldToReturn();
                newDocument3.FieldsToReturn.Add(runtimeFieldToReturn);
                newSyncJob.Documents.Add(newDocument3);
            }

            // VariablesToReturn is always filled with every process variable id, whether or not
            // capture variables exist.
            newSyncJob.VariablesToReturn = new Sdk.Model.Rest.Variables.VariableIdCollection();
            var variableIdCollection = this.GetSdkVariableIdentityCollection(processIdentity);
            newSyncJob.VariablesToReturn.ConvertToRestSdk(variableIdCollection);

            return newSyncJob;
        }

        /// <summary>
        /// Gets CreatedSynJob SDK REST
        /// </summary>
        /// <param name="newSyncJob">NewSyncJob</param>
        /// <returns>CreatedSyncJob SDK</returns>
        private CreatedSyncJob GetRestSdkCreatedSyncJob(NewSyncJob newSyncJob)
        {
            var createdSyncJob = new CreatedSyncJob();
            createdSyncJob.JobId = "ReturnedJobID";
            // The detailed document-field sample is built only when the request has a non-empty
            // documents list.
            if (newSyncJob.Documents != null && newSyncJob.Documents.Count > 0)
            {
                createdSyncJob.ReturnedDocumentFields = new DocumentFields2Collection();
                var docField2 = new DocumentFields2();
                docField2.ReturnedDocumentFields = new RuntimeField2Collection();
                var runtimeField2 = new RuntimeField2();
                runtimeField2.DocumentFieldAlternatives = new FieldAlternatives();
                // The same FieldAlternative object is added both to the field's list and to the
                // table cell's list, and Json.NET writes it out in both places.
                var alt = new FieldAlternative();
                runtimeField2.DocumentFieldAlternatives.Add(alt);
                runtimeField2.TableCells = new RuntimeTableCellCollection();
                var runtimeTableCell = new RuntimeTableCell();
                runtimeTableCell.FieldSystemProperties = new FieldSystemProperties();
                runtimeTableCell.FieldSystemProperties.DocumentFieldAlternatives = new FieldAlternatives();
                runtimeTableCell.FieldSystemProperties.DocumentFieldAlternatives.Add(alt);
                runtimeField2.TableCells.Add(runtimeTableCell);
                docField2.ReturnedDocumentFields.Add(runtimeField2);
                // Classification, OCR word and page property lists each get one empty element so
                // their element shapes appear.
                docField2.ClassificationResults = new ClassificationResultCollection();
                var classificationResult = new ClassificationResult();
                docField2.ClassificationResults.Add(classificationResult);
                docField2.PageTextOcrs = new PageTextOcrCollection();
                var pageTextOcr = new PageTextOcr();
                pageTextOcr.FullTextOcr = new WordCollection();
                var word = new Word();
                pageTextOcr.FullTextOcr.Add(word);
                docField2.PageTextOcrs.Add(pageTextOcr);
                docField2.PageProperties = new PagePropertiesCollection();
                var pageProps = new PageProperties();
                pageProps.Properties = new FieldSystemPropertyCollection();
                var fldSysProp = new FieldSystemProperty();
                pageProps.Properties.Add(fldSysProp);
                docField2.PageProperties.Add(pageProps);
                createdSyncJob.ReturnedDocumentFields.Add(docField2);
            }
            // Returned variables always contain one empty value, with or without documents.
            createdSyncJob.ReturnedVariables = new Sdk.Model.Rest.Variables.VariableValueCollection();
            var variableValue = new Sdk.Model.Rest.Variables.VariableValue();
            createdSyncJob.ReturnedVariables.Add(variableValue);

            return createdSyncJob;
        }

        /// <summary>
        /// Process the capture and data object variables.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <param name="ignoreDataObject">if set to <c>true</c> [ignore data object].</param>
        private object ProcessCaptureAndDataObjectVariables(Model.Variables.Variable variable, bool ignoreDataObject)
        {
            // Ensure Document and Folder variables have no values.
            if ((int)variable.VariableType == SdkVariableType.Document || (int)variable.VariableType == SdkVariableType.Folder)
            {
                // Document and Folder values are always replaced by an empty string, whatever
                // value the lookup produced.
                return string.Empty;
            }
            // Only reached for non-capture types; with ignoreDataObject false the value's ToString
            // is converted to JSON, so a null value throws NullReferenceException.
            if ((int)variable.VariableType == SdkVariableType.DataObject && !ignoreDataObject)
            {
                DataObjectProcessor processor = new DataObjectProcessor();
                return processor.ConvertVariableValueToJson(variable.Value.ToString());
            }
            // Serializes DateTime and DataObject properly
            if(variable.VariableType == VariableType.DateTime || (int)variable.VariableType == SdkVariableType.DataObjectEntity)
            {
                // DateTime and data-object-entity values are converted to universal time in ISO
                // form; a DataObject with ignoreDataObject true matches neither test and falls
                // through to the raw value.
                return VariableConverter.ConvertToUniversalTime(variable.Value, VariableDateFormat.Iso);
            }
            // Every other type returns its value unchanged, as stored in the variable.
            return variable.Value;
        }
    }
    #endregion SDK Template Generators
}
