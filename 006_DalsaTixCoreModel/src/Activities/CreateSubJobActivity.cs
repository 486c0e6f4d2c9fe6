using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Activity class to encapsulate Create Sub Job activity.
    /// </summary>
    [DataContract]
    public class CreateSubJobActivity : ActivityNode, IXmlConvertible
    {

        #region constructor
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public CreateSubJobActivity() : base()
        {
            // The default constructor leaves the process identity and mapping collections null, so
            // they have to be assigned before import or export.
            this.NodeType = NodeType.CreateSubJobActivity;
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
            this.ActivitySettings = new CSJActivitySettings();
        }

        /// <summary>
        ///  Constructor that takes Process summary as parameter.
        /// </summary>
        /// <param name="process"></param>
        public CreateSubJobActivity(ProcessSummary process)
            : base(process)
        {
            // Only this constructor creates the mapping collections and the process identity.
            // Import and export rely on them being non-null.
            CreateSubJobProcess = new ProcessIdentity();
            this.InputMappedVariables = new VariableMappingCollection();
            this.OutputMappedVariables = new VariableMappingCollection();
            this.NodeType = NodeType.CreateSubJobActivity;
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
            this.ActivitySettings = new CSJActivitySettings();
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the sub job process.
        /// </summary>
        /// <value>Returns Process Identity.</value>
        [DataMember]
        public ProcessIdentity CreateSubJobProcess { get; set; }

        /// <summary>
        /// Gets or sets the input mapped variables.
        /// </summary>
        /// <value>Returns input variables mappings collection.</value>
        [DataMember]
        public VariableMappingCollection InputMappedVariables { get; set; }

        /// <summary>
        /// Gets or sets the output mapped variables.
        /// </summary>
        /// <value>Returns output variables mappings collection.</value>
        [DataMember]
        public VariableMappingCollection OutputMappedVariables { get; set; }
        
        /// <summary>
        /// Gets or Sets the process id variable.
        /// </summary>
        [DataMember]
        public VariableIdentity CreateSubJobProcessIdVariable { get; set; }
        
        /// <summary>
        /// Gets or Sets the process name variable.
        /// </summary>
        [DataMember]
        public VariableIdentity CreateSubJobProcessNameVariable { get; set; }

        /// <summary>
        /// Gets or sets whether it's dynamic process or not
        /// </summary>
        [DataMember]
        public bool IsDynamicProcess { get; set; }

        /// <summary>
        /// Selected Variable from dropdown use to save case id.
        /// </summary>
        /// <value>Returns variableId.</value>
        [DataMember]
        public VariableIdentity SelectedVariable { get; set; }

        /// <summary>
        /// Gets or sets the type of job to be created
        /// </summary>
        [DataMember]
        public CreateJobType CreateJobType { get; set; }

        /// <summary>
        /// Gets or sets the referenceType
        /// </summary>
        [DataMember]
        public short ReferenceType { get; set; }

        /// <summary>
        /// Gets or sets the UseAdvancedWorkflowRules
        /// </summary>
        [DataMember]
        public bool UseAdvancedWorkflowRules { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// Load design time object of the create sub job activity from the repository
        /// </summary>               
        public override void LoadFromRepository()
        {
            // The base node data is loaded first, then the repository fills in this activity's own
            // fields.
            base.LoadFromRepository();
            RepositoryFactory.CreateActivityRepository().GetCreateSubJobActivity(this);

            // When no advanced-workflow-rules resource is available, the flag is forced to false
            // instead of keeping its previous value.
            if (Resources.AdvanceWorkflowRules == null)
                UseAdvancedWorkflowRules = false;
            else
                UseAdvancedWorkflowRules = Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules;
        }

        /// <summary>
        /// Method to save create sub job activity to repository
        /// </summary>               
        public override void SaveToRepository()
        {
            base.SaveToRepository();

            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            // The repository's returned identity replaces the current one, so the save must run
            // after base.SaveToRepository.
            this.Identity = activityRepository.AddCreateSubJobActivity(this);
        }

        /// <summary>
        /// Method to convert object from Xml
        /// </summary>
        /// <param name="xmlData">xml to be converted to object</param>
        /// <param name="converterFilter">Filter to be used while converting xml to object</param>
        /// <returns></returns>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            base.ConvertFromXml(xmlData, converterFilter);

            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            CreateSubJobProcess = new ProcessIdentity();
            // Both activitydata and createnewjobinfo must exist. If either is missing,
            // SelectSingleNode returns null and the next call throws a NullReferenceException. The
            // child elements read below are all optional.
            XPathNavigator activityDataNode = xmlData.XmlNode.SelectSingleNode("activitydata").SelectSingleNode("createnewjobinfo");
            XPathNavigator processIdNode = activityDataNode.SelectSingleNode("cnjprocessid");
            if (processIdNode != null)
                CreateSubJobProcess.Id = processIdNode.Value;

            XPathNavigator createJobTypeNode = activityDataNode.SelectSingleNode("jobtype");
            if (createJobTypeNode != null)
                CreateJobType = (CreateJobType)createJobTypeNode.ValueAsInt;

            XPathNavigator refTypeNode = activityDataNode.SelectSingleNode("reftype");
            // Convert.ToInt16 throws a FormatException for non-numeric text and an
            // OverflowException outside -32768 to 32767.
            if (refTypeNode != null)
                ReferenceType = Convert.ToInt16(refTypeNode.Value, CultureInfo.InvariantCulture);

            XPathNavigator initParamsNode = activityDataNode.SelectSingleNode("initparams");

            if (initParamsNode != null)
            {
                // Each initparam element becomes one input mapping, in document order.
                XPathNodeIterator initParamIterator = initParamsNode.Select("initparam");
                while (initParamIterator.MoveNext())
                {
                    // Both identities start out as empty objects, so an entry without initvarid or
                    // initdefaultvarid still has non-null identities with default ids.
                    VariableMapping variableMapping = new VariableMapping();
                    variableMapping.SourceVariable = new VariableSummary();
                    variableMapping.SourceVariable.Identity = new VariableIdentity();
                    variableMapping.TargetVariable = new VariableSummary();
                    variableMapping.TargetVariable.Identity = new VariableIdentity();

                    XPathNavigator mySourceVarIdNode = initParamIterator.Current.SelectSingleNode("initvarid");
                    if (mySourceVarIdNode != null)
                        variableMapping.SourceVariable.Identity.Id = mySourceVarIdNode.Value;

                    XPathNavigator targetVarIdNode = initParamIterator.Current.SelectSingleNode("initdefaultvarid");

                    if (targetVarIdNode != null)
                        variableMapping.TargetVariable.Identity.Id = targetVarIdNode.Value;

                    // For In-line values
                    XPathNavigator inlineValueNode = initParamIterator.Current.SelectSingleNode("inlinevalue");

                    if (inlineValueNode != null)
                    {
                        variableMapping.InlineValue = inlineValueNode.Value;
                        // An inline value replaces the target variable, so an inline mapping keeps
                        // a null target identity. On export, the initdefaultvarid element is then
                        // skipped and only inlinevalue is written.
                        variableMapping.TargetVariable.Identity = null;
                    }

                    // Imported entries are appended to whatever the collection already holds. The
                    // collection must already exist, which only the ProcessSummary constructor
                    // guarantees.
                    this.InputMappedVariables.Add(variableMapping);
                }
            }
            XPathNavigator outputsNode = activityDataNode.SelectSingleNode("outputs");

            if (outputsNode != null)
            {
                // Each output element becomes one output mapping, in document order.
                XPathNodeIterator outputIterator = outputsNode.Select("output");
                while (outputIterator.MoveNext())
                {
                    VariableMapping variableMapping = new VariableMapping();
                    variableMapping.SourceVariable = new VariableSummary();
                    variableMapping.SourceVariable.Identity = new VariableIdentity();
                    variableMapping.TargetVariable = new VariableSummary();
                    variableMapping.TargetVariable.Identity = new VariableIdentity();

                    XPathNavigator sourceIdNode = outputIterator.Current.SelectSingleNode("outputvarid");
                    if (sourceIdNode != null)
                        variableMapping.SourceVariable.Identity.Id = sourceIdNode.Value;

                    XPathNavigator targetIdNode = outputIterator.Current.SelectSingleNode("outputsettovarid");

                    if (targetIdNode != null)
                        variableMapping.TargetVariable.Identity.Id = targetIdNode.Value;

                    // Same rule as the inputs: entries are appended to the existing output
                    // collection.
                    this.OutputMappedVariables.Add(variableMapping);
                }
            }

            XPathNavigator subProcessIdVarNode = activityDataNode.SelectSingleNode("dynamicprocessidvar");
            XPathNavigator subProcessNameVarNode = activityDataNode.SelectSingleNode("dynamicprocessnamevar");         

            // Either a non-empty id variable or a non-empty name variable marks the step as
            // dynamic. Import only ever sets IsDynamicProcess to true, never back to false. An
            // element that is present but empty counts the same as a missing one.
            if (subProcessIdVarNode != null && !string.IsNullOrEmpty(subProcessIdVarNode.Value))
            {                
                CreateSubJobProcessIdVariable = new VariableIdentity();
                CreateSubJobProcessIdVariable.Id = subProcessIdVarNode.Value;
                IsDynamicProcess = true;
            }

            if (subProcessNameVarNode != null && !string.IsNullOrEmpty(subProcessNameVarNode.Value))
            {
                CreateSubJobProcessNameVariable = new VariableIdentity();
                CreateSubJobProcessNameVariable.Id = subProcessNameVarNode.Value;
                IsDynamicProcess = true;
            }

            // The XML is applied to this instance in place, so the return value is always null and
            // callers should use the instance itself.
            return null;
        }

        /// <summary>
        /// Method to convert object to Xml
        /// This method must be called only after storing the Xml document in process.ProcessXMLData
        /// </summary>
        /// <param name="existingXmlData">existing Xml to be replaced or updated</param>
        /// <param name="options"></param>
        /// <returns></returns>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            // The options must be a ProcessExportOptions instance, or this cast throws an
            // InvalidCastException. A null options object fails when ProcessDocument is read
            // below.
            ProcessExportOptions exportOptions = (ProcessExportOptions)options;

            XmlElement createJobNode = existingXmlData.Document.CreateElement("createnewjobinfo");

            XmlElement processIDNode = existingXmlData.Document.CreateElement("cnjprocessid");
            // CreateSubJobProcess must be set before conversion. The id element is written even
            // when the id is empty.
            processIDNode.InnerText = CreateSubJobProcess.Id;
            createJobNode.AppendChild(processIDNode);

            // The process name is looked up in the repository only for process documents. Import
            // never reads it back.
            if (exportOptions.ProcessDocument)
            {
                XmlElement processNameNode = existingXmlData.Document.CreateElement("cnjprocessname");
                IProcessRepository processRepo = RepositoryFactory.CreateProcessRepository();
                processNameNode.InnerText = processRepo.GetProcessNameUsingId(CreateSubJobProcess.Id);
                createJobNode.AppendChild(processNameNode);
            }

            XmlElement paramsNode = existingXmlData.Document.CreateElement("initparams");
            paramsNode = ConvertJobInitEntryListToXML(existingXmlData, paramsNode);
            createJobNode.AppendChild(paramsNode);

            XmlElement outputsNode = existingXmlData.Document.CreateElement("outputs");
            outputsNode = ConvertJobOutputListToXML(existingXmlData, outputsNode);
            createJobNode.AppendChild(outputsNode);

            XmlElement varIdNode = existingXmlData.Document.CreateElement("varid");
            // The varid element is always written and stays empty when no variable is selected.
            // Import does not read it.
            if (SelectedVariable != null)
                varIdNode.InnerText = SelectedVariable.Id;
            createJobNode.AppendChild(varIdNode);


            XmlElement jobTypeNode = existingXmlData.Document.CreateElement("jobtype");
            // The job type is written as its short value in invariant culture. Import reads it
            // back as an int and casts it to the enum.
            jobTypeNode.InnerText = Convert.ToString((short)CreateJobType, CultureInfo.InvariantCulture);
            createJobNode.AppendChild(jobTypeNode);

            XmlElement refTypeNode = existingXmlData.Document.CreateElement("reftype");
            refTypeNode.InnerText = Convert.ToString(this.ReferenceType, CultureInfo.InvariantCulture);
            createJobNode.AppendChild(refTypeNode);

            // Ordinary exports write both dynamic variable elements every time, left empty when
            // unset. The importer treats those empty elements as not dynamic.
            if (!exportOptions.ProcessDocument)
            {
                XmlElement processIdVarNode = existingXmlData.Document.CreateElement("dynamicprocessidvar");
                if (CreateSubJobProcessIdVariable != null && !string.IsNullOrEmpty(CreateSubJobProcessIdVariable.Id))
                {
                    processIdVarNode.InnerText = CreateSubJobProcessIdVariable.Id;
                }
                createJobNode.AppendChild(processIdVarNode);

                XmlElement processNameVarNode = existingXmlData.Document.CreateElement("dynamicprocessnamevar");
                if (CreateSubJobProcessNameVariable != null && !string.IsNullOrEmpty(CreateSubJobProcessNameVariable.Id))
                {
                    processNameVarNode.InnerText = CreateSubJobProcessNameVariable.Id;
                }
                createJobNode.AppendChild(processNameVarNode);

            }
            else
            {
                // A process document carries a single dynamic variable. The id variable wins over
                // the name variable, and its display name is written next to it. For example, if
                // both are set, only the id variable's id and display name appear. If neither has
                // an id, no dynamic elements are written at all.
                string varId = string.Empty;
                string varName = string.Empty;
                bool isValidVar = false;
                if (CreateSubJobProcessIdVariable != null && !string.IsNullOrEmpty(CreateSubJobProcessIdVariable.Id))
                {
                    varId = CreateSubJobProcessIdVariable.Id;
                    varName = CreateSubJobProcessIdVariable.DisplayName;
                    isValidVar = true;

                }
                else if (CreateSubJobProcessNameVariable != null && !string.IsNullOrEmpty(CreateSubJobProcessNameVariable.Id))
                {
                    varId = CreateSubJobProcessNameVariable.Id;
                    varName = CreateSubJobProcessNameVariable.DisplayName;
                    isValidVar = true;
                }

                if (isValidVar)
                {
                    XmlElement varNode = existingXmlData.Document.CreateElement("dynamicprocessvarid");
                    varNode.InnerText = varId;
                    createJobNode.AppendChild(varNode);

                    XmlElement varNameNode = existingXmlData.Document.CreateElement("dynamicprocessvarname");
                    varNameNode.InnerText = varName;
                    createJobNode.AppendChild(varNameNode);
                }

            }

            // Assign the node to activity data string so that only this node can be serialized.
            exportOptions.CreateNewJobActivityXml = createJobNode.OuterXml;

            // Convert base object
            base.ConvertToXml(existingXmlData, options);

            // Reset the activity data variable
            exportOptions.CreateNewJobActivityXml = string.Empty;
            return existingXmlData;
        }

        /// <summary>
        /// Validates the CreateSubJob activity on the following.
        /// Input Values- None.
        /// Errors- Mandatory properties are null or empty.
        /// </summary>
        /// <param name="errorsList">List of Errors</param>
        /// <param name="secureServerVariables">List of Secure Server Variables</param>
        /// <param name="caseVariables">List of Case Variables</param>
        /// <param name="processVariables">List of Process Variables</param>
        /// <param name="overwrite">bool indicating whether the activity should overwrite the same.</param>
        /// <param name="isSecureVariableUsedInactivity">boolean indicating whether current activity uses secure variables</param>
        public override void Validate(
            ArrayList errorsList,
            VariableCollection secureServerVariables,
            VariableCollection caseVariables,
            VariableCollection processVariables,
            bool overwrite,
            ref bool isSecureVariableUsedInactivity)
        {
            ArgumentValidator.ValidateForNotNull("error list", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            // If the process name is Null or empty, then add error and return.
            if (this.CreateSubJobProcess == null || string.IsNullOrEmpty(this.CreateSubJobProcess.Id))
            {
                // The missing-process error is added only when the list is still empty after base
                // validation. This way, errors already reported for the same node are not followed
                // by this one.
                if (errorsList.Count == 0)
                {
                    errorsList.Add(Identity.Name + Strings.GetString(StringName.SubJobColon) + Strings.GetString(StringName.ErrorNoJob));
                }
            }

            // The missing-variable error is raised when neither variable is present with a
            // non-empty id.
            if (IsDynamicProcess)
            {
                // For IsDynamic Checkbox
                if ((CreateSubJobProcessIdVariable == null || string.IsNullOrEmpty(CreateSubJobProcessIdVariable.Id)) &&
                    (CreateSubJobProcessNameVariable == null || string.IsNullOrEmpty(CreateSubJobProcessNameVariable.Id)))
                {
                    errorsList.Add(Identity.Name + Strings.GetString(StringName.SubJobColon) + Strings.GetString(StringName.ErrorNoVariable));
                }
            }

        }

        /// <summary>
        /// Compares two CreateSubJobActivity nodes
        /// </summary>
        /// <param name="nodeCompareInfo">NodeCompareInfo object</param>
        /// <returns>ArtefactCompareResult of comparison</returns>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

            ArtefactCompareResult compareResult = base.CompareWith(nodeCompareInfo);

            CreateSubJobActivity createSubJobActivity = nodeCompareInfo.NodeToCompareWith as CreateSubJobActivity;
            // Field-by-field comparison runs only when both nodes have the same design-time type.
            // Otherwise only the base result is returned.
            if (this.DesignTimeType == nodeCompareInfo.NodeToCompareWith.DesignTimeType)
            {
                // Process ids are compared, but the names are what get reported as the changed
                // values.
                if (this.CreateSubJobProcess.Id != createSubJobActivity?.CreateSubJobProcess.Id)
                    compareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ActivitySubJobType),
                        this.CreateSubJobProcess.Name, createSubJobActivity?.CreateSubJobProcess.Name, ArtefactCompareResultStatus.Changed);

                // The id and name variables are reported under the same label, so both can show as
                // separate changes.
                if (this.CreateSubJobProcessIdVariable?.Id != createSubJobActivity.CreateSubJobProcessIdVariable?.Id)
                    compareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ActivitySubSubJobVariableType),
                        this.CreateSubJobProcessIdVariable?.Id, createSubJobActivity.CreateSubJobProcessIdVariable?.Id, ArtefactCompareResultStatus.Changed);

                if (this.CreateSubJobProcessNameVariable?.Id != createSubJobActivity.CreateSubJobProcessNameVariable?.Id)
                    compareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ActivitySubSubJobVariableType),
                        this.CreateSubJobProcessNameVariable?.Id, createSubJobActivity.CreateSubJobProcessNameVariable?.Id, ArtefactCompareResultStatus.Changed);

                if (this.UseAdvancedWorkflowRules != createSubJobActivity?.UseAdvancedWorkflowRules)
                {
                    compareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.UseAdvancedWorkflowRules), this.UseAdvancedWorkflowRules, createSubJobActivity?.UseAdvancedWorkflowRules, ArtefactCompareResultStatus.Changed);
                }

                // The mapping collections are compared as whole values. A difference reports the
                // input or output list as changed for the two versions, without naming the entry
                // that differs.
                if (!JsonConverter.CompareComplexValues(this.InputMappedVariables, createSubJobActivity?.InputMappedVariables))
                {
                    compareResult.ChildArtefacts.AddComplexComparisonProperty(
                        Strings.GetString(StringName.ActivitySubJobInput),
                        ArtefactCompareResultStatus.Changed, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
                }

                if (!JsonConverter.CompareComplexValues(this.OutputMappedVariables, createSubJobActivity?.OutputMappedVariables))
                {
                    compareResult.ChildArtefacts.AddComplexComparisonProperty(
                        Strings.GetString(StringName.ActivitySubJobOutput),
                        ArtefactCompareResultStatus.Changed, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
                }
            }

            return compareResult;
        }


        #endregion

        #region private members

        /// <summary>
        /// Converts the complete Job Initialization List Object to XML
        /// </summary>
        /// <param name="existingXmlData"></param>
        /// <param name="jobInitEntries"></param>
        XmlElement ConvertJobInitEntryListToXML(XmlData existingXmlData, XmlElement jobInitEntries)
        {
            // If InputMappedVariables is not null
            if (this.InputMappedVariables != null)
            {
                foreach (VariableMapping createSubJobInitEntry in this.InputMappedVariables)
                {
                    // Create JobInit Params Element
                    XmlElement jobInitEntry = existingXmlData.Document.CreateElement("initparam");

                    // Create Variable Id Element
                    XmlElement initVarId = existingXmlData.Document.CreateElement("initvarid");

                    // Every input entry needs a SourceVariable with an Identity. Its type is
                    // written as a short and its value as text, all in invariant culture.
                    initVarId.InnerText = Convert.ToString(createSubJobInitEntry.SourceVariable.Identity.Id, CultureInfo.InvariantCulture);
                    // Add Variable Id Element to Initialize Entries element
                    jobInitEntry.AppendChild(initVarId);

                    // Create Variable Type Element
                    XmlElement initVarType = existingXmlData.Document.CreateElement("initvartype");

                    initVarType.InnerText = Convert.ToString((short)createSubJobInitEntry.SourceVariable.VariableType, CultureInfo.InvariantCulture);
                    // Add Variable Type Element to Initialize Entries element
                    jobInitEntry.AppendChild(initVarType);

                    // Create Variable Default value Element
                    XmlElement initVarValue = existingXmlData.Document.CreateElement("initvarvalue");

                    initVarValue.InnerText = Convert.ToString(createSubJobInitEntry.SourceVariable.Value, CultureInfo.InvariantCulture);
                    // Add Variable Default value Element to Initialize Entries element
                    jobInitEntry.AppendChild(initVarValue);

                    // The default-variable id is written only when a target identity with a
                    // non-empty id exists. Inline mappings and unmapped entries are written
                    // without it.
                    if (createSubJobInitEntry.TargetVariable != null && createSubJobInitEntry.TargetVariable.Identity != null && !string.IsNullOrEmpty(createSubJobInitEntry.TargetVariable.Identity.Id))
                    {
                        // Create Default Variable Id Element
                        XmlElement initDefaultVarId = existingXmlData.Document.CreateElement("initdefaultvarid");

                        initDefaultVarId.InnerText = Convert.ToString(createSubJobInitEntry.TargetVariable.Identity.Id, CultureInfo.InvariantCulture);
                        // Add Default Variable Id Element to Initialize Entries element
                        jobInitEntry.AppendChild(initDefaultVarId);
                    }

                    // An empty inline value is still written, because the check is against null
                    // only. The importer then treats it as inline and clears the target.
                    if (createSubJobInitEntry.InlineValue != null)
                    {
                        // Create InLine Value Element
                        XmlElement inlineValue = existingXmlData.Document.CreateElement("inlinevalue");

                        inlineValue.InnerText = Convert.ToString(createSubJobInitEntry.InlineValue, CultureInfo.InvariantCulture);
                        // Add Inline Value Element to Initialize Entries element
                        jobInitEntry.AppendChild(inlineValue);

                    }

                    // Append this new element to end of JobInitEntryFull
                    jobInitEntries.AppendChild(jobInitEntry);
                }
            }
            return jobInitEntries;
        }

        /// <summary>
        /// Converts the complete Job Output List Object to XML
        /// </summary>
        /// <param name="existingXmlData"></param>
        /// <param name="jobOutputList"></param>
        XmlElement ConvertJobOutputListToXML(XmlData existingXmlData, XmlElement jobOutputList)
        {
            // If OutputMappedVariables is not null
            if (this.OutputMappedVariables != null)
            {
                foreach (VariableMapping createSubJobOutput in this.OutputMappedVariables)
                {
                    // Create JobOuput Element
                    XmlElement jobOutput = existingXmlData.Document.CreateElement("output");

                    // Create Output Variable Id Element
                    XmlElement outputVarId = existingXmlData.Document.CreateElement("outputvarid");

                    // Every output entry needs a SourceVariable with an Identity as well.
                    outputVarId.InnerText = Convert.ToString(createSubJobOutput.SourceVariable.Identity.Id, CultureInfo.InvariantCulture);
                    // Add Output Variable Id Element to Output element
                    jobOutput.AppendChild(outputVarId);

                    // Create Output Variable Element
                    XmlElement outputVarType = existingXmlData.Document.CreateElement("outputvartype");

                    outputVarType.InnerText = Convert.ToString((short)createSubJobOutput.SourceVariable.VariableType, CultureInfo.InvariantCulture);
                    // Add Output Variable Element to Output element
                    jobOutput.AppendChild(outputVarType);

                    // Create Output Variable Value Element
                    XmlElement outputVarValue = existingXmlData.Document.CreateElement("outputvarvalue");

                    outputVarValue.InnerText = Convert.ToString(createSubJobOutput.SourceVariable.Value, CultureInfo.InvariantCulture);
                    // Add Output Variable Value Element to Output element
                    jobOutput.AppendChild(outputVarValue);

                    // Create Output Set To Variable Id Element
                    XmlElement outputToVarId = existingXmlData.Document.CreateElement("outputsettovarid");

                    // Unlike the inputs, every output writes its target id unconditionally, so
                    // each output mapping needs a TargetVariable with an Identity.
                    outputToVarId.InnerText = Convert.ToString(createSubJobOutput.TargetVariable.Identity.Id, CultureInfo.InvariantCulture);
                    // Add Output Set To Variable Id Element to Output element
                    jobOutput.AppendChild(outputToVarId);

                    jobOutputList.AppendChild(jobOutput);
                }
            }
            return jobOutputList;
        }


        #endregion
    }
}
