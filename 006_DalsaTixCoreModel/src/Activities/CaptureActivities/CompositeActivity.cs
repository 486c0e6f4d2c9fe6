/*
 * Models a composite automatic-capture node whose settings hold a list of capture actions. When
 * PartialCompletion is set, the node also carries settings for creating a new job: the target
 * process, input and output variable mappings, a selected variable, a job type and a reference
 * type. These create-job settings travel with the base activity data on every path. Repository
 * load and save read or write a separate create-new-job record under the same identity, and XML
 * import reads a createnewjobinfo element. XML export builds that element and places it on the
 * shared ProcessExportOptions while the base export runs. Validation checks the document input
 * variable, then each action by type, then the create-job settings, and comparison adds these
 * properties to the base node comparison.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;
using CpuServerRenditionLevel = DalsaTix.Core.Model.Enumerations.RenditionLevel;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    /// <summary>
    /// Members marked DataMember below, including the create-job settings, take part in data
    /// contract serialization.
    /// </summary>
    [DataContract]
    public class CompositeActivity : ActivityNode, IXmlConvertible
    {
        /// <summary>
        /// Only the node type and color group are assigned here, so the settings, create-job
        /// process, mapping collections and selected variable stay at their defaults. The process
        /// constructor below creates empty instances for all of them.
        /// </summary>
        public CompositeActivity()
        {
            this.NodeType = NodeType.Composite;
            this.NodeColorGroup = NodeColorGroup.AutomaticCapture;
        }
        /// <summary>
        /// Creates empty settings, process identity, mapping collections and selected variable, so
        /// later code can set ids and add mappings without creating these first.
        /// </summary>
        public CompositeActivity(ProcessSummary process)
            : base(process)
        {
            this.NodeType = NodeType.Composite;
            this.ActivitySettings = new CompositeCaptureActivitySettings();
            this.CreateJobProcess = new ProcessIdentity();
            this.InputMappedVariables = new VariableMappingCollection();
            this.OutputMappedVariables = new VariableMappingCollection();
            this.SelectedVariable = new VariableIdentity();
            this.NodeColorGroup = NodeColorGroup.AutomaticCapture;
        }
        /// <summary>
        /// Process in which the new job is created when PartialCompletion is on. An empty Id means
        /// none is chosen, and SaveToRepository then skips the create-job record.
        /// </summary>
        [DataMember]
        public ProcessIdentity CreateJobProcess { get; set; }
        /// <summary>
        /// Variables passed into the new job: SourceVariable is exported as initvarid and
        /// TargetVariable as initdefaultvarid, and the import reads them back the same way.
        /// </summary>
        [DataMember]
        public VariableMappingCollection InputMappedVariables
        {
            get;
            set;
        }
        /// <summary>
        /// Mappings for values coming back from the new job; SourceVariable maps to outputvarid and
        /// TargetVariable to outputsettovarid.
        /// </summary>
        [DataMember]
        public VariableMappingCollection OutputMappedVariables
        {
            get;
            set;
        }
        /// <summary>
        /// Exported as varid: its Id for a normal export, its Name for a document export.
        /// </summary>
        [DataMember]
        public VariableIdentity SelectedVariable { get; set; }
        /// <summary>
        /// Exported as its numeric short value in the jobtype element and cast back from an integer
        /// on import.
        /// </summary>
        [DataMember]
        public CreateJobType CreateJobType { get; set; }
        /// <summary>
        /// Written and read as invariant-culture integer text in reftype; on import, a number
        /// outside the short range makes Convert.ToInt16 throw.
        /// </summary>
        [DataMember]
        public short ReferenceType { get; set; }
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            activityRepository.GetCaptureActivity(this);
            // PartialCompletion is tested only after the capture activity has been loaded. The
            // create-job settings live in a separate record keyed by the same Identity, so a
            // temporary CreateNewJobActivity is loaded and its fields copied across. Without
            // partial completion, these properties keep their current values.
            if (PartialCompletion)
            {
                CreateNewJobActivity createNewJobActivity = new CreateNewJobActivity(this.Process);
                createNewJobActivity.Identity = this.Identity;
                activityRepository.GetCreateNewJobActivity(createNewJobActivity);
                this.CreateJobProcess = createNewJobActivity.CreateJobProcess;
                this.InputMappedVariables = createNewJobActivity.InputMappedVariables;
                this.OutputMappedVariables = createNewJobActivity.OutputMappedVariables;
                this.SelectedVariable = createNewJobActivity.SelectedVariable;
                this.CreateJobType = createNewJobActivity.CreateJobType;
                this.ReferenceType = createNewJobActivity.ReferenceType;
            }
        }
        public override void SaveToRepository()
        {
            base.SaveToRepository();
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            // The identity returned for the capture record is stored before the create-job record
            // is built, so both records share it.
            this.Identity = activityRepository.AddCaptureActivity(this);
            // The create-job record is written only when partial completion is on and a process
            // has been chosen. For example, PartialCompletion true with an empty
            // CreateJobProcess.Id saves the capture activity alone.
            if (PartialCompletion && !String.IsNullOrEmpty(CreateJobProcess.Id))
            {
                var newJobActivity = new CreateNewJobActivity(Process);
                newJobActivity.Identity = Identity;
                newJobActivity.CreateJobProcess = CreateJobProcess;
                newJobActivity.InputMappedVariables = InputMappedVariables;
                newJobActivity.OutputMappedVariables = OutputMappedVariables;
                newJobActivity.SelectedVariable = SelectedVariable;
                newJobActivity.CreateJobType = CreateJobType;
                newJobActivity.ReferenceType = ReferenceType;
                activityRepository.AddCreateNewJobActivity(newJobActivity);
            }
        }
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Base node data is read before the create-job block below.
            base.ConvertFromXml(xmlData, converterFilter);
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            if (PartialCompletion)
            {
                // A fresh process identity is created on every import, so an earlier process id
                // does not survive when cnjprocessid is absent.
                this.CreateJobProcess = new ProcessIdentity();                
                // With PartialCompletion set, activitydata and its createnewjobinfo child must
                // both exist, since the second SelectSingleNode is called on the result of the
                // first. Each child element read below is optional; a missing one leaves its
                // property as it was.
                XPathNavigator inputParametersNode = xmlData.XmlNode.SelectSingleNode("activitydata").SelectSingleNode("createnewjobinfo");
                XPathNavigator node = inputParametersNode.SelectSingleNode("cnjprocessid");
                if (node != null)
                    this.CreateJobProcess.Id = node.Value;
                XPathNavigator jobType = inputParametersNode.SelectSingleNode("jobtype");
                // ValueAsInt throws if the text is not an integer.
                if (jobType != null)
                    this.CreateJobType = (CreateJobType)(jobType.ValueAsInt);
                XPathNavigator refType = inputParametersNode.SelectSingleNode("reftype");
                if (refType != null)
                    this.ReferenceType = Convert.ToInt16(refType.Value, CultureInfo.InvariantCulture);
                // On import varid is taken as an id. A document export writes the variable name
                // here instead, so such a file yields the name as the Id.
                XPathNavigator variableId = inputParametersNode.SelectSingleNode("varid");
                if (variableId != null)
                {
                    this.SelectedVariable = new VariableIdentity();
                    this.SelectedVariable.Id = variableId.Value;
                }
                // Each initparam becomes one mapping with fresh source and target identities. Only
                // the two ids are read back; the initvartype and initvarvalue elements that export
                // writes are ignored. Mappings are appended to whatever InputMappedVariables
                // already holds.
                XPathNavigator inputParamsNode = inputParametersNode.SelectSingleNode("initparams");
                if (inputParamsNode != null)
                {
                    XPathNodeIterator inputParamIterator = inputParamsNode.Select("initparam");
                    while (inputParamIterator.MoveNext())
                    {
                        VariableMapping variableMapping = new VariableMapping();
                        variableMapping.SourceVariable = new VariableSummary();
                        variableMapping.SourceVariable.Identity = new VariableIdentity();
                        variableMapping.TargetVariable = new VariableSummary();
                        variableMapping.TargetVariable.Identity = new VariableIdentity();
                        XPathNavigator paramDefaultNode = inputParamIterator.Current.SelectSingleNode("initdefaultvarid");
                        if (paramDefaultNode != null)
                            variableMapping.TargetVariable.Identity.Id = paramDefaultNode.Value;
                        XPathNavigator variableNode = inputParamIterator.Current.SelectSingleNode("initvarid");
                        if (variableNode != null)
                            variableMapping.SourceVariable.Identity.Id = variableNode.Value;
                        InputMappedVariables.Add(variableMapping);
                    }
                }
                // outputvarid holds the source and outputsettovarid the target, as
                // ConvertJobOutputListToXML writes them.
                XPathNavigator outputsNode = inputParametersNode.SelectSingleNode("outputs");
                if (outputsNode != null)
                {
                    // Each output element becomes one mapping, appended to OutputMappedVariables,
                    // with only its two ids read back.
                    XPathNodeIterator outputIterator = outputsNode.Select("output");
                    while (outputIterator.MoveNext())
                    {
                        VariableMapping variableMapping = new VariableMapping();
                        variableMapping.SourceVariable = new VariableSummary();
                        variableMapping.SourceVariable.Identity = new VariableIdentity();
                        variableMapping.TargetVariable = new VariableSummary();
                        variableMapping.TargetVariable.Identity = new VariableIdentity();
                        XPathNavigator outputVariableNode = outputIterator.Current.SelectSingleNode("outputvarid");
                        if (outputVariableNode != null)
                            variableMapping.SourceVariable.Identity.Id = outputVariableNode.Value;
                        XPathNavigator outputSetToNode = outputIterator.Current.SelectSingleNode("outputsettovarid");
                        if (outputSetToNode != null)
                            variableMapping.TargetVariable.Identity.Id = outputSetToNode.Value;
                        OutputMappedVariables.Add(variableMapping);
                    }
                }
            }
            // Always returns null; all results are stored on this instance.
            return null;
        }
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // options must be a ProcessExportOptions, or the cast throws. It must also be
            // non-null, since it is dereferenced further down whether or not partial completion is
            // on.
            var processExportOptions = (ProcessExportOptions)options;           
            if (PartialCompletion)
            {
                // Builds a createnewjobinfo element from the owning document. The element is never
                // appended to that document here; it is only serialized to text.
                XmlElement jobConfiguration = existingXmlData.Document.CreateElement("createnewjobinfo");
                XmlElement jobProcessId = existingXmlData.Document.CreateElement("cnjprocessid");
                jobProcessId.InnerText = this.CreateJobProcess.Id;
                jobConfiguration.AppendChild(jobProcessId);

                // A document export also writes the process name next to its id, looked up through
                // the process repository.
                if (processExportOptions.ProcessDocument)
                {
                    XmlElement jobProcessName = existingXmlData.Document.CreateElement("cnjprocessname");
                    IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                    jobProcessName.InnerText = processRepository.GetProcessNameUsingId(this.CreateJobProcess.Id);
                    jobConfiguration.AppendChild(jobProcessName);
                }
                XmlElement jobInitEntries = existingXmlData.Document.CreateElement("initparams");
                // Init entries are built before varid on purpose: for a document export,
                // ConstructXmlForDocumentProcess fills SelectedVariable.Name, which varid uses a
                // few steps later.
                jobInitEntries = ConvertJobInitEntryListToXML(existingXmlData, jobInitEntries, processExportOptions);
                jobConfiguration.AppendChild(jobInitEntries);
                XmlElement jobOutputEntries = existingXmlData.Document.CreateElement("outputs");
                jobOutputEntries = ConvertJobOutputListToXML(existingXmlData, jobOutputEntries);
                jobConfiguration.AppendChild(jobOutputEntries);
                // The varid element is appended even when SelectedVariable is null, and is then
                // empty.
                XmlElement variableId = existingXmlData.Document.CreateElement("varid");
                if (SelectedVariable != null)
                {
                    if (processExportOptions.ProcessDocument)
                    {
                        variableId.InnerText = SelectedVariable.Name;
                    }
                    else
                    {
                        variableId.InnerText = SelectedVariable.Id;
                    }
                }
                jobConfiguration.AppendChild(variableId);
                XmlElement jobType = existingXmlData.Document.CreateElement("jobtype");
                // Written as the numeric short value; for example, an enum member with value 2
                // becomes "2", which ConvertFromXml reads back with ValueAsInt.
                jobType.InnerText = Convert.ToString((short)this.CreateJobType, CultureInfo.InvariantCulture);
                jobConfiguration.AppendChild(jobType);
                XmlElement refType = existingXmlData.Document.CreateElement("reftype");
                refType.InnerText = Convert.ToString(this.ReferenceType, CultureInfo.InvariantCulture);
                jobConfiguration.AppendChild(refType);

                // The fragment is passed on as text through the shared options object, not
                // inserted into existingXmlData.
                processExportOptions.CreateNewJobActivityXml = jobConfiguration.OuterXml;
            }
            
            // The base export runs on every call, with or without partial completion. The fragment
            // sits on the options only during that call and is then reset to an empty string, so
            // it does not remain for the next node exported with the same options.
            base.ConvertToXml(existingXmlData, options);            
            processExportOptions.CreateNewJobActivityXml = String.Empty;
            return existingXmlData;
        }
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            // Base checks run first and append their errors to the same list.
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            var actions = new Actions();
            // The settings must be CompositeCaptureActivitySettings; the cast throws for any other
            // settings type.
            actions = ((CompositeCaptureActivitySettings)ActivitySettings).Actions;

            // If the capture document variable check fails, only that error is added here, and no
            // action is examined or changed.
            if (!ValidateCaptureActivityDocumentVariable(caseVariables, processVariables))
            {
                var errorMessageTitle = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ValidateCaptureActivityNoCaptureDocumentManualMapping), Identity.Name);
                errorsList.Add(errorMessageTitle);
            }
            else
            {
                // An empty action list is itself an error.
                if (actions.Count == 0)
                {
                    var errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ValidateCompositeCaptureActivityNoActions), Identity.Name);
                    errorsList.Add(errorMessage);
                }
                else
                {
                    // This does not depend on the action, so it is evaluated once. It is cleared
                    // after its error is reported, so several separation actions report it once.
                    var isDocumentVariableMappedForClassificationActivity =
                        this.IsDocumentVariableMappedForClassificationActivity(caseVariables, processVariables);

                    // Each action keeps only the settings for its own type; the other settings are
                    // set to null, so validation also trims the stored configuration. The three
                    // type checks are separate ifs, so an action of any other type is left
                    // untouched.
                    foreach (var action in actions)
                    {
                        if (action.ActionType == CpuServerActionType.AutomaticVerification)
                        {
                            action.SeparationClassificationCaptureActivitySettings = null;
                            action.ImageProcessingActivitySettings = null;
                        }

                        if (action.ActionType == CpuServerActionType.ImageProcessingCapture)
                        {
                            action.SeparationClassificationCaptureActivitySettings = null;
                            // Either a fixed profile or a profile variable is enough; the error is
                            // raised only when both are missing or have an empty Id.
                            if ((action.ImageProcessingActivitySettings.ScanVrsProfile == null || string.IsNullOrEmpty(action.ImageProcessingActivitySettings.ScanVrsProfile.Id))
                                && (action.ImageProcessingActivitySettings.ScanVrsProfileVariable == null || string.IsNullOrEmpty(action.ImageProcessingActivitySettings.ScanVrsProfileVariable.Id)))
                            {
                                var errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ValidateActionNoScanVrsProfileMapping), Identity.Name);
                                errorsList.Add(errorMessage);
                            }
                            // Backing up input image as page rendition, but page rendition configured is "None"
                            else if (action.ImageProcessingActivitySettings.RenditionLevel == CpuServerRenditionLevel.Activity &&
                                action.ImageProcessingActivitySettings.BackupInputImageAsPageRendition)
                            {
                                // This check runs only when a profile is configured. None is
                                // rejected outright, and any other value must appear among the
                                // process's page renditions, compared by Id.
                                if (action.ImageProcessingActivitySettings.PageRendition == PageRenditionType.None)
                                {
                                    string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.BackupInputImageAsPageRenditionNone), Identity.Name);
                                    errorsList.Add(error);
                                }
                                else if (Process.PageRenditions.FindIndex(x => x.Id == action.ImageProcessingActivitySettings.PageRendition) < 0)
                                {
                                    string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.PageRenditionInActionNotConfigured), Identity.Name, action.Name);
                                    errorsList.Add(error);
                                }
                            }
                        }

                        if (action.ActionType == CpuServerActionType.SeparationClassificationCapture)
                        {
                            action.ImageProcessingActivitySettings = null;

                            if (isDocumentVariableMappedForClassificationActivity)
                            {
                                var errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ValidateCompositeCaptureActivityClassificationActionDocumentVariableMapped), Identity.Name);
                                isDocumentVariableMappedForClassificationActivity = false;
                                errorsList.Add(errorMessage);                                
                            }

                            // A classification group is required only at Activity level, and
                            // either a fixed group with a non-empty Id or a non-empty group
                            // variable id satisfies it. Other levels skip this check.
                            if (action.SeparationClassificationCaptureActivitySettings.ClassificationGroupLevel == ClassificationGroupLevel.Activity)
                            {
                                if (action.SeparationClassificationCaptureActivitySettings.ClassificationGroup == null || string.IsNullOrEmpty(action.SeparationClassificationCaptureActivitySettings.ClassificationGroup.Id))
                                {
                                    if (string.IsNullOrEmpty(action.SeparationClassificationCaptureActivitySettings.ClassificationGroupVarId))
                                    {
                                        var errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ValidateActionNoClassificationGroup), Identity.Name);
                                        errorsList.Add(errorMessage);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Create-job checks run regardless of the results above, including when the document
            // variable check failed.
            if (PartialCompletion)
            {
                ValidatePartialCompletionCreateNewJobNodeData(errorsList, CreateJobType, SelectedVariable, CreateJobProcess);
                AddDocumentOutputVariableForPartialCompletion(caseVariables, processVariables, InputMappedVariables);
            }
        }
        /// <summary>
        /// Returns true when any of this activity's InputVariables has the Id of a Document-type
        /// variable from the process or case collections. For example, with process variables A
        /// (Document) and B (Text) and case variable C (Document), an input matching A or C gives
        /// true, while one matching only B gives false. Null or empty collections contribute
        /// nothing, so both empty gives false.
        /// </summary>
        private bool IsDocumentVariableMappedForClassificationActivity(
            VariableCollection caseVariables, VariableCollection processVariables)
        {
            var isDocumentVariableMappedForClassificationActivity = false;
            var variables = new VariableCollection();
            if (processVariables != null && processVariables.Count > 0)
            {
                foreach (var processVariable in processVariables)
                {
                    if (processVariable.VariableType == VariableType.Document)
                    {
                        variables.Add(processVariable);
                    }
                }
            }

            if (caseVariables != null && caseVariables.Count > 0)
            {
                foreach (var variable in caseVariables)
                {
                    if (variable.VariableType == VariableType.Document)
                    {
                        variables.Add(variable);
                    }
                }
            }

            // The result is overwritten on every pass, so the break at the first match is what
            // keeps it true.
            foreach (var var in variables)
            {
                isDocumentVariableMappedForClassificationActivity =
                    this.InputVariables.FirstOrDefault(a => a.Identity.Id == var.Identity.Id) != null;
                if (isDocumentVariableMappedForClassificationActivity)
                {
                    break;
                }
            }

            return isDocumentVariableMappedForClassificationActivity;

        }

        /// <summary>
        /// Writes one initparam per input mapping, using ids for a normal export and handing off to
        /// ConstructXmlForDocumentProcess for a document export. It appends to and returns the same
        /// element it was given, which stays empty when InputMappedVariables is null.
        /// </summary>
        private XmlElement ConvertJobInitEntryListToXML(XmlData existingXmlData, XmlElement jobInitEntries, ProcessExportOptions exportOptions)
        {
            if (InputMappedVariables != null)
            {
                if (exportOptions.ProcessDocument)
                {
                    ConstructXmlForDocumentProcess(existingXmlData, jobInitEntries, exportOptions);
                }
                else
                {
                    foreach (VariableMapping inputParam in InputMappedVariables)
                    {
                        XmlElement jobInitEntry = existingXmlData.Document.CreateElement("initparam");
                        XmlElement inputVariableId = existingXmlData.Document.CreateElement("initvarid");
                        // initvarid holds the source id and initdefaultvarid the target id,
                        // matching what ConvertFromXml reads into SourceVariable and
                        // TargetVariable.
                        inputVariableId.InnerText = Convert.ToString(inputParam.SourceVariable.Identity.Id, CultureInfo.InvariantCulture);
                        jobInitEntry.AppendChild(inputVariableId);
                        XmlElement inputVariableType = existingXmlData.Document.CreateElement("initvartype");
                        // Variable types are written as their numeric short value.
                        inputVariableType.InnerText = Convert.ToString((short)(inputParam.SourceVariable.VariableType), CultureInfo.InvariantCulture);
                        jobInitEntry.AppendChild(inputVariableType);
                        XmlElement inputVariableValue = existingXmlData.Document.CreateElement("initvarvalue");
                        inputVariableValue.InnerText = Convert.ToString(inputParam.SourceVariable.Value, CultureInfo.InvariantCulture);
                        jobInitEntry.AppendChild(inputVariableValue);
                        XmlElement variableDisplayName = existingXmlData.Document.CreateElement("initdefaultvarid");
                        variableDisplayName.InnerText = Convert.ToString(inputParam.TargetVariable.Identity.Id, CultureInfo.InvariantCulture);
                        jobInitEntry.AppendChild(variableDisplayName);
                        jobInitEntries.AppendChild(jobInitEntry);
                    }
                }
            }
            return jobInitEntries;
        }

        /// <summary>
        /// Writes one output element per output mapping with the source id, numeric type, value and
        /// target id. It returns the given element, left empty when OutputMappedVariables is null.
        /// </summary>
        private XmlElement ConvertJobOutputListToXML(XmlData existingXmlData, XmlElement jobOutputList)
        {
            if (OutputMappedVariables != null)
            {
                foreach (VariableMapping outputParam in OutputMappedVariables)
                {
                    XmlElement jobOutEntry = existingXmlData.Document.CreateElement("output");
                    XmlElement jobOutputId = existingXmlData.Document.CreateElement("outputvarid");
                    jobOutputId.InnerText = Convert.ToString(outputParam.SourceVariable.Identity.Id, CultureInfo.InvariantCulture);
                    jobOutEntry.AppendChild(jobOutputId);

                    XmlElement jobOutputType = existingXmlData.Document.CreateElement("outputvartype");
                    jobOutputType.InnerText = Convert.ToString((short)(outputParam.SourceVariable.VariableType), CultureInfo.InvariantCulture);
                    jobOutEntry.AppendChild(jobOutputType);
                    XmlElement jobOutputValue = existingXmlData.Document.CreateElement("outputvarvalue");
                    jobOutputValue.InnerText = Convert.ToString(outputParam.SourceVariable.Value, CultureInfo.InvariantCulture);
                    jobOutEntry.AppendChild(jobOutputValue);
                    XmlElement jobOutputVariableDisplayName = existingXmlData.Document.CreateElement("outputsettovarid");
                    jobOutputVariableDisplayName.InnerText = Convert.ToString(outputParam.TargetVariable.Identity.Id, CultureInfo.InvariantCulture);
                    jobOutEntry.AppendChild(jobOutputVariableDisplayName);
                    jobOutputList.AppendChild(jobOutEntry);
                }
            }
            return jobOutputList;
        }

        /// <summary>
        /// Prepares input mappings for a document export by resolving ids to readable names, then
        /// writes initparam entries whose initvarid and initdefaultvarid hold those names. The
        /// mappings and SelectedVariable are changed in place, so the instance keeps the resolved
        /// names after the export.
        /// </summary>
        private void ConstructXmlForDocumentProcess(XmlData existingXmlData, XmlElement jobInitEntries, ProcessExportOptions exportOptions)
        {
            // Source variables are resolved against the variables returned for CreateJobProcess.
            // Targets are resolved against all variables of the exporting process held in
            // exportOptions.
            var partialCreateNewJobVariables = GetProcessVariablesForDocumentProcessPartialCompletion(CreateJobProcess);

            if (SelectedVariable != null && !string.IsNullOrWhiteSpace(SelectedVariable.Id))
            {
                var variable = exportOptions.AllProcessVariables.Find(x => x.Identity.Id == SelectedVariable.Id);

                if (variable != null)
                {
                    // Name and DisplayName both take the matching variable's display name; with no
                    // match, both keep their values.
                    SelectedVariable.Name = SelectedVariable.DisplayName = variable.Identity.DisplayName;
                }
            }
            foreach (VariableMapping inputParam in InputMappedVariables)
            {
                var asTargetVariableResult = exportOptions.AllProcessVariables.Find(x => x.Identity.Id == inputParam.TargetVariable.Identity.Id);
                if (asTargetVariableResult != null)
                {
                    // The whole target is replaced by the variable found, and the source type is
                    // first copied from it. The source lookup below can overwrite that type again.
                    inputParam.TargetVariable = asTargetVariableResult;
                    inputParam.SourceVariable.VariableType = asTargetVariableResult.VariableType;
                }

                var asSourceVariableResult = partialCreateNewJobVariables.Find(x => x.Identity.Id == inputParam.SourceVariable.Identity.Id);
                if (asSourceVariableResult != null)
                {
                    // The source takes over the found variable's identity object itself, so
                    // setting its Name also changes that variable's identity.
                    inputParam.SourceVariable.Identity = asSourceVariableResult.Identity;
                    inputParam.SourceVariable.Identity.Name = asSourceVariableResult.Identity.DisplayName;
                    inputParam.SourceVariable.VariableType = asSourceVariableResult.VariableType;
                }

                XmlElement jobInitEntry = existingXmlData.Document.CreateElement("initparam");
                XmlElement inputVariableId = existingXmlData.Document.CreateElement("initvarid");
                // When a lookup found nothing, the names written are whatever Name the mapping
                // already held.
                inputVariableId.InnerText = Convert.ToString(inputParam.SourceVariable.Identity.Name, CultureInfo.InvariantCulture);
                jobInitEntry.AppendChild(inputVariableId);
                XmlElement inputVariableType = existingXmlData.Document.CreateElement("initvartype");
                inputVariableType.InnerText = Convert.ToString((short)(inputParam.SourceVariable.VariableType), CultureInfo.InvariantCulture);
                jobInitEntry.AppendChild(inputVariableType);
                XmlElement inputVariableValue = existingXmlData.Document.CreateElement("initvarvalue");
                inputVariableValue.InnerText = Convert.ToString(inputParam.SourceVariable.Value, CultureInfo.InvariantCulture);
                jobInitEntry.AppendChild(inputVariableValue);
                XmlElement variableDisplayName = existingXmlData.Document.CreateElement("initdefaultvarid");
                variableDisplayName.InnerText = Convert.ToString(inputParam.TargetVariable.Identity.Name, CultureInfo.InvariantCulture);
                jobInitEntry.AppendChild(variableDisplayName);
                jobInitEntries.AppendChild(jobInitEntry);
            }
        }

        #region IAgilityComparable Members

        /// <summary>
        /// Adds composite-specific properties only when the other node is also a CompositeActivity;
        /// for any other node type, the base result is returned as is.
        /// </summary>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);
            
            ArtefactCompareResult result = base.CompareWith(nodeCompareInfo);

            CompositeActivity activityToCompareWith = nodeCompareInfo.NodeToCompareWith as CompositeActivity;
            if (activityToCompareWith != null)
            {
                CompareConfigurationProperties(
                    ref result,
                    activityToCompareWith,
                    nodeCompareInfo.Version,
                    nodeCompareInfo.VersionToCompareWith,
                    nodeCompareInfo.AllVariables,
                    nodeCompareInfo.AllVariablesToCompareWith);
            }
            return result;
        }

        /// <summary>
        /// Adds one Changed entry to the result's child artefacts for each property that differs.
        /// Simple values are reported with both sides, while the action list and input mappings are
        /// compared as complex values and reported with the two versions instead.
        /// </summary>
        private void CompareConfigurationProperties(
            ref ArtefactCompareResult properties,
            CompositeActivity activityToCompareWith,
            double version,
            double versionToCompareWith,
            VariableCollection allVariables,
            VariableCollection allVariablesToCompareWith)
        {
            // Both settings are read with as, but the action comparison dereferences them, so both
            // nodes must hold CompositeCaptureActivitySettings.
            CompositeCaptureActivitySettings nodeSettings = this.ActivitySettings as CompositeCaptureActivitySettings;
            CompositeCaptureActivitySettings nodeSettingsToCompareWith = activityToCompareWith.ActivitySettings as CompositeCaptureActivitySettings;

            Variable inputDocumentVariable = new Variable();
            Variable inputDocumentVariableToCompareWith = new Variable();

            // Each side's input document or folder variable is looked up in its own version's
            // variable collection.
            inputDocumentVariable = allVariables.FindDocumentOrFolderVariable(this.InputVariables);
            inputDocumentVariableToCompareWith = allVariablesToCompareWith.FindDocumentOrFolderVariable(activityToCompareWith.InputVariables);

            // Compared by id but reported by name. Either lookup may return null, so the
            // identities are read null-safely.
            if (inputDocumentVariable?.Identity.Id != inputDocumentVariableToCompareWith?.Identity.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.Case_DisplayName_InputVariables),
                    inputDocumentVariable?.Identity.Name,
                    inputDocumentVariableToCompareWith?.Identity.Name,
                    ArtefactCompareResultStatus.Changed);
            }

            // Actions are compared as a whole through JsonConverter.CompareComplexValues, so any
            // difference reports the list as changed without naming the action.
            if (!JsonConverter.CompareComplexValues(nodeSettings.Actions, nodeSettingsToCompareWith.Actions))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                    Strings.GetString(StringName.CaptureActivity_Actions),
                    ArtefactCompareResultStatus.Changed,
                    version,
                    versionToCompareWith);
            }

            if (this.PartialCompletion != activityToCompareWith.PartialCompletion)
            {
                properties.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PeThroughput_Parameter_PartialCompletion),
                    this.PartialCompletion,
                    activityToCompareWith.PartialCompletion,
                    ArtefactCompareResultStatus.Changed);
            }

            // The job type is reported by its description text, not its numeric value.
            if (this.CreateJobType != activityToCompareWith.CreateJobType)
            {
                properties.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PeThroughput_Parameter_CreateJobType),
                    CreateJobType.GetDescription(),
                    activityToCompareWith.CreateJobType.GetDescription(),
                    ArtefactCompareResultStatus.Changed);
            }

            // Selected variables are compared and reported by Id; a null variable on either side
            // counts as a null Id.
            if (SelectedVariable?.Id != activityToCompareWith.SelectedVariable?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PeThroughput_Parameter_OutReference),
                    SelectedVariable?.Id,
                    activityToCompareWith.SelectedVariable?.Id,
                    ArtefactCompareResultStatus.Changed);
            }

            // Compared by Id but reported by Name, so two processes with equal names but different
            // ids still produce an entry.
            if (this.CreateJobProcess?.Id != activityToCompareWith.CreateJobProcess?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PeThroughput_Parameter_Process),
                    CreateJobProcess?.Name,
                    activityToCompareWith.CreateJobProcess?.Name,
                    ArtefactCompareResultStatus.Changed);
            }

            // Input mappings are compared as one complex value, like the actions.
            if (!JsonConverter.CompareComplexValues(InputMappedVariables, activityToCompareWith?.InputMappedVariables))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                    Strings.GetString(StringName.PeThroughput_Param_Section_InputVariables),
                    ArtefactCompareResultStatus.Changed,
                    version,
                    versionToCompareWith);
            }
        }
        #endregion
    }
}
