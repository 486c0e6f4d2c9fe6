namespace DalsaTix.Core.Model.Activities
{
    using System;
    using System.Collections;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.XPath;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;
    using Nodes;

    /// <summary>
    /// Class to handle job variable information activity data.
    /// </summary>
    [DataContract]
    public class JobVariableInfoActivity : ActivityNode, IXmlConvertible
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="JobVariableInfoActivity"/> class.
        /// </summary>
        public JobVariableInfoActivity()
        {
            // The parameterless constructor leaves both mapping collections, JobVariableProcess
            // and CategoryIdentity null, so members that touch them expect the process constructor
            // or ConvertFromXml to have run first.
            NodeType = NodeType.JobVariableInfoActivity;
            NodeColorGroup = NodeColorGroup.AutomaticGeneral;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JobVariableInfoActivity"/> class.
        /// </summary>
        /// <param name="process">Process object which contains node.</param>
        public JobVariableInfoActivity(ProcessSummary process)
            : base(process)
        {
            // Creating every collection and identity here lets Validate, CompareWith and
            // ConvertToXml read them without null checks; CategoryIdentity is still left null and
            // is only set by ConvertFromXml.
            InputMappedVariables = new VariableMappingCollection();

            OutputMappingVariables = new VariableMappingCollection();

            JobVariableProcess = new ProcessIdentity();

            NodeType = NodeType.JobVariableInfoActivity;

            NodeColorGroup = NodeColorGroup.AutomaticGeneral;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the input target variable to which job id is set.
        /// </summary>
        /// <value>The value is not fixed.</value>
        [DataMember]
        public VariableMappingCollection InputMappedVariables { get; set; }

        /// <summary>
        /// Gets or sets the variable Mapping.
        /// </summary>
        /// <value>Variable Mapping.</value>
        [DataMember]
        public VariableMappingCollection OutputMappingVariables { get; set; }

        /// <summary>
        /// Gets or sets the variable Mapping.
        /// </summary>
        /// <value>VariableIdentity Mapping.</value>
        [DataMember]
        public Variable JobIdVariable { get; set; }

        /// <summary>
        /// Gets or sets the process identity for which this activity was configured.
        /// </summary>
        /// <value>Process name.</value>
        [DataMember]
        public ProcessIdentity JobVariableProcess { get; set; }

        /// <summary>
        /// Gets or sets the case category identity for which this activity was configured.
        /// </summary>
        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Load from database.
        /// </summary>
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
            // The base load has to run first so the repository call fills in the job variable
            // fields on top of an already loaded node.
            RepositoryFactory.CreateActivityRepository().GetJobVariableInfoActivity(this);
        }

        /// <summary>
        /// Saves this activity.
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();

            Interfaces.Repository.IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

            // The identity returned by the repository replaces the current one, so anything that
            // captured Identity before this call may hold the old value.
            Identity = activityRepository.AddJobVariableInfoActivity(this);
        }

        /// <summary>
        /// Converts from Xml data to .Net object.
        /// </summary>
        /// <param name="xmlData">Xml data which holds activity information serialized in xml format.</param>
        /// <param name="converterFilter">Converters can be parameterized based on the need. This param can be null.</param>
        /// <returns>Retuns .Net null object.</returns>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // The base conversion runs before the argument check, so a null xmlData fails inside
            // the base class rather than here.
            base.ConvertFromXml(xmlData, converterFilter);

            // Validating the input
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // Assign values from xml to JobVariableInfoActivity object.
            CategoryIdentity = new CategoryIdentity();
            JobVariableProcess = new ProcessIdentity();
            // Every one of these nodes must be present: a missing activitydata, jobvariableinfo,
            // id or name element gives a null navigator and the Value read throws.
            XPathNavigator jobVarInfoActivity = xmlData.XmlNode.SelectSingleNode("activitydata").SelectSingleNode("jobvariableinfo");
            XPathNavigator jobCategoryId = jobVarInfoActivity.SelectSingleNode("jvcategoryid");
            CategoryIdentity.Id = jobCategoryId.Value;
            XPathNavigator jobCategoryName = jobVarInfoActivity.SelectSingleNode("jvcategoryname");
            CategoryIdentity.Name = jobCategoryName.Value;
            XPathNavigator jobBpmId = jobVarInfoActivity.SelectSingleNode("jvbpmapid");
            JobVariableProcess.Id = jobBpmId.Value;
            XPathNavigator jobBpmName = jobVarInfoActivity.SelectSingleNode("jvbpmapname");
            JobVariableProcess.Name = jobBpmName.Value;

            // variableMappings could be more than 1, so iterate and collect them.
            XPathNodeIterator jobOutputIterator = jobVarInfoActivity.SelectSingleNode("outputs").Select("output");
            // Counts the output rows so the first one can be treated differently from the rest.
            int count = 0;
            while (jobOutputIterator.MoveNext())
            {
                VariableMapping variableMapping = new VariableMapping();
                variableMapping.SourceVariable = new VariableSummary();
                variableMapping.SourceVariable.Identity = new VariableIdentity();
                variableMapping.TargetVariable = new VariableSummary();
                variableMapping.TargetVariable.Identity = new VariableIdentity();

                // Get variable Identifier of the target Variable to which we wanted to assign the selected jobs identifier value.
                XPathNavigator VariableIdentifier = jobOutputIterator.Current.SelectSingleNode("outputvarid");
                // The variable id and the target id are both read for every row, including the
                // first, which is not a real mapping.
                variableMapping.SourceVariable.Identity.Id = VariableIdentifier.Value;

                // Get variable Identifier of the Avaliable variables which we can use to setJObValue
                XPathNavigator InputTargetVariableIdentifier = jobOutputIterator.Current.SelectSingleNode("outputsettovarid");
                variableMapping.TargetVariable.Identity.Id = InputTargetVariableIdentifier.Value;

                // first row with static value will be the jobid.
                if (count == 0)
                {
                    // The first output row is always the job id row written by
                    // ConvertJobOutputListToXML. Its target is the variable that receives the job
                    // id and becomes JobIdVariable, so it is never added to
                    // OutputMappingVariables.
                    Variable jobIdVariable = new Variable();
                    jobIdVariable.Identity = variableMapping.TargetVariable.Identity;

                    // Get the detailed information of the Job id  variable
                    this.JobIdVariable = jobIdVariable;
                    // Matching ignores case, so an input variable whose id differs only in letter
                    // case counts as already present and is not added a second time.
                    Variable jobIdVariableMapped = this.InputVariables.FirstOrDefault(var => var.Identity.Id.Equals(variableMapping.TargetVariable.Identity.Id, StringComparison.OrdinalIgnoreCase));

                    // if not found in the variable input mapping, then add that variable to input mapping
                    // as we need to show this variable in the configuration UI drop down so that end user
                    // can pickup the variable to which this job setting should happen
                    if (jobIdVariableMapped == null)
                    {
                        Variable inputMappingVariable = new Variable { Identity = variableMapping.TargetVariable.Identity };
                        this.InputVariables.Add(inputMappingVariable);
                    }
                }
                else
                {
                    // Every row after the first is a real mapping. Rows are appended, so calling
                    // this method twice on one instance duplicates them.
                    if (this.OutputMappingVariables == null)
                    {
                        this.OutputMappingVariables = new VariableMappingCollection();
                    }

                    this.OutputMappingVariables.Add(variableMapping);
                }

                count++;
            }

            // The object fills itself in place, so there is nothing to return.
            return null;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Converts .Net object to XML data.
        /// </summary>
        /// <param name="existingXmlData">Xml Data to be updated with the activity information.</param>
        /// <param name="options">General purpose variable which holds extra information.</param>
        /// <returns>Newly formed Xml data.</returns>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Validating the input
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // A direct cast: options must be a ProcessExportOptions. A null options value gets
            // through the cast but throws at the assignment below.
            ProcessExportOptions processOptions = (ProcessExportOptions)options;

            // create all job node elements
            XmlElement jobVarInfoActivityNode = existingXmlData.Document.CreateElement("jobvariableinfo");

            // When the owning process has no id yet, an empty jobvariableinfo element is exported,
            // and reading it back through ConvertFromXml would fail.
            if (!string.IsNullOrEmpty(this.Process.Identity.Id))
            {
                XmlElement jobCategoryIdNode = existingXmlData.Document.CreateElement("jvcategoryid");
                // CategoryIdentity must not be null here. Objects built with the process
                // constructor keep it null until ConvertFromXml sets it.
                jobCategoryIdNode.InnerText = Convert.ToString(this.CategoryIdentity.Id, System.Globalization.CultureInfo.InvariantCulture);
                jobVarInfoActivityNode.AppendChild(jobCategoryIdNode);

                XmlElement jobCategoryNameNode = existingXmlData.Document.CreateElement("jvcategoryname");
                jobCategoryNameNode.InnerText = Convert.ToString(this.CategoryIdentity.Name, System.Globalization.CultureInfo.InvariantCulture);
                jobVarInfoActivityNode.AppendChild(jobCategoryNameNode);

                XmlElement jobBpmNode = existingXmlData.Document.CreateElement("jvbpmapid");
                jobBpmNode.InnerText = Convert.ToString(this.JobVariableProcess.Id, System.Globalization.CultureInfo.InvariantCulture);
                jobVarInfoActivityNode.AppendChild(jobBpmNode);

                XmlElement jobNameNode = existingXmlData.Document.CreateElement("jvbpmapname");
                jobNameNode.InnerText = Convert.ToString(this.JobVariableProcess.Name, System.Globalization.CultureInfo.InvariantCulture);
                jobVarInfoActivityNode.AppendChild(jobNameNode);

                XmlElement jobOutputsNode = existingXmlData.Document.CreateElement("outputs");

                // The job id row is always written first because ConvertFromXml relies on row
                // position and does not look at the id to find it.
                jobOutputsNode = this.ConvertJobOutputListToXML(existingXmlData, jobOutputsNode);
                jobVarInfoActivityNode.AppendChild(jobOutputsNode);
            }

            // Assign the XML string to readily available ProcessExportOptions.JobVariableInfoActivityXml
            processOptions.JobVariableInfoActivityXml = jobVarInfoActivityNode.OuterXml;

            // base call will make use of the above XML string.
            base.ConvertToXml(existingXmlData, options);

            // Set it back to NULL so that this will not stop the next evaluation
            // of the next ActivityNode descendentant object.
            processOptions.JobVariableInfoActivityXml = null;

            return existingXmlData;
        }

        /// <summary>
        /// Performs Validation Testing to Configure Job Variable Info Activity - for Process Validation Framework.
        /// </summary>
        /// <param name="errorsList">Contains validation Errors.</param>
        /// <param name="secureServerVariables">Secure Server Variables.</param>
        /// <param name="caseVariables">The case variables.</param>
        /// <param name="processVariables">Converted Case Variables to Process Variables.</param>
        /// <param name="overwrite">Import Artefact with Overwrite.</param>
        /// <param name="isSecureVariableUsedInactivity">Is secured variable used in activity.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
         "Microsoft.Design",
         "CA1045:DoNotPassTypesByReference",
         MessageId = "5#",
         Justification = "Required")]
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            // Validating the input
            ArgumentValidator.ValidateForNotNull("error list", errorsList);
            // Base checks run first so their errors come before the ones this activity adds.
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            // A process id is the minimum needed to know which job to read from.
            if (this.JobVariableProcess == null || string.IsNullOrEmpty(this.JobVariableProcess.Id))
            {
                errorsList.Add(this.Identity.Name + Strings.GetString(StringName.DoesNotConfigureCorrectly) + Strings.GetString(StringName.ProcessIsNotProperlyConfigured));
            }

            if (this.JobIdVariable == null || this.JobIdVariable.Identity == null || string.IsNullOrEmpty(this.JobIdVariable.Identity.Id))
            {
                errorsList.Add(this.Identity.Name + Strings.GetString(StringName.DoesNotConfigureCorrectly) + Strings.GetString(StringName.InputVariableMappingNotConfigured));
            }

            // Only one mapping needs a target id to pass; an empty collection raises the same
            // error as a collection in which no mapping has a target.
            if (this.InputMappedVariables.Count > 0)
            {
                bool isTargetVariableConfigured = false;
                foreach (VariableMapping mapping in this.InputMappedVariables)
                {
                    if (mapping != null && mapping.TargetVariable != null && mapping.TargetVariable.Identity != null && !string.IsNullOrEmpty(mapping.TargetVariable.Identity.Id))
                    {
                        isTargetVariableConfigured = true;
                        break;
                    }
                }

                if (!isTargetVariableConfigured)
                {
                    errorsList.Add(this.Identity.Name + Strings.GetString(StringName.DoesNotConfigureCorrectly) + Strings.GetString(StringName.NoTargetVariableSelectedInInputVariableMappings));
                }
            }
            else
            {
                errorsList.Add(this.Identity.Name + Strings.GetString(StringName.DoesNotConfigureCorrectly) + Strings.GetString(StringName.NoTargetVariableSelectedInInputVariableMappings));
            }
        }

        /// <summary>
        /// Compare this instance with outher JobVariableInfoActivity instance.
        /// </summary>
        /// <param name="nodeCompareInfo">this object holds the input related to compare operation.</param>
        /// <returns>Result of the compare operation.</returns>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

            // Initialize default values in base activity node.
            ArtefactCompareResult result = base.CompareWith(nodeCompareInfo);

            // Compare this instance with other JobVariableInfoActivity instance, only when the both instance are of same Design type.
            if (base.DesignTimeType == nodeCompareInfo.NodeToCompareWith.DesignTimeType)
            {
                // Same DesignTimeType is taken to mean the other node is also a
                // JobVariableInfoActivity; otherwise the as cast gives null and the property reads
                // below throw.
                JobVariableInfoActivity objectToCompareWith = nodeCompareInfo.NodeToCompareWith as JobVariableInfoActivity;

                // Compare the job activity target process and variable
                if (!this.JobVariableProcess.Id.Equals(objectToCompareWith.JobVariableProcess.Id, StringComparison.OrdinalIgnoreCase))
                {
                    result.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Process), this.JobVariableProcess.Name, objectToCompareWith.JobVariableProcess.Name, ArtefactCompareResultStatus.Changed);
                }

                if (!this.JobIdVariable.Identity.Id.Equals(objectToCompareWith.JobIdVariable.Identity.Id, StringComparison.OrdinalIgnoreCase))
                {
                    // Names are looked up in each version's own variable set, because the same id
                    // can carry a different name in the other version. FindVariable must find the
                    // id in each set for the Name read to succeed.
                    result.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Variable), nodeCompareInfo.AllVariables.FindVariable(this.JobIdVariable.Identity.Id).Identity.Name, nodeCompareInfo.AllVariablesToCompareWith.FindVariable(objectToCompareWith.JobIdVariable.Identity.Id).Identity.Name, ArtefactCompareResultStatus.Changed);
                }

                // compare ouput variable mappings.
                if (!JsonConverter.CompareComplexValues(OutputMappingVariables, objectToCompareWith.OutputMappingVariables))
                {
                    // Mappings are compared as whole collections, so any difference, including a
                    // change of order, is reported as a single changed property.
                    result.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.VariableMapping), ArtefactCompareResultStatus.Changed, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
                }
            }

            // Return the result of the comparison operation.
            return result;
        }

        /// <summary>
        /// Converts the model object InputParameterMapping collection object to Process variable identity collection to compare it with process
        /// object.
        /// </summary>
        /// <param name="variables">The Variables.</param>
        /// <returns>Variable identity collection.</returns>
        public VariableIdentityCollection ConvertMappingToVariableIdentityCollection(VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull("variables", variables);
            ArgumentValidator.ValidateForNotNull("OutputMappingVariables", this.OutputMappingVariables);

            var variableIdentityCollection = new VariableIdentityCollection();

            foreach (Variable variable in variables)
            {
                foreach (VariableMapping variableMapping in this.OutputMappingVariables)
                {
                    // Each process variable that is the target of a mapping contributes that
                    // mapping's source identity; a variable that is not a target adds nothing.
                    if (string.Compare(variableMapping.TargetVariable.Identity.Id, variable.Identity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        variableIdentityCollection.Add(variableMapping.SourceVariable.Identity);

                        // source variable, as target variable will be always set as process variables
                        // if this loop is getting entered so break at once
                        break;
                    }
                }
            }

            return variableIdentityCollection;
        }
        #endregion

        /// <summary>
        /// Converting the variable mapping object to XML data.
        /// </summary>
        /// <param name="existingXmlData">Xml Data to be updated with the activity information.</param>
        /// <param name="jobOutputList">The job output list.</param>
        /// <returns>Newly formed Xml data.</returns>
        private XmlElement ConvertJobOutputListToXML(XmlData existingXmlData, XmlElement jobOutputList)
        {
            XmlElement outputElement = existingXmlData.Document.CreateElement("output");

            XmlElement outputVarIdElement = existingXmlData.Document.CreateElement("outputvarid");
            // This fixed source id marks the job id row. It is written only on export; on import
            // the first row is recognised by position.
            outputVarIdElement.InnerText = Convert.ToString("JOBSPPID", System.Globalization.CultureInfo.InvariantCulture);
            outputElement.AppendChild(outputVarIdElement);

            XmlElement outputVarTypeElement = existingXmlData.Document.CreateElement("outputvartype");
            // The job id row is always stored as a String variable type with an empty value, since
            // the value only comes from the selected job at run time.
            outputVarTypeElement.InnerText = Convert.ToString((short)VariableType.String, System.Globalization.CultureInfo.InvariantCulture);
            outputElement.AppendChild(outputVarTypeElement);

            XmlElement outputVarValueElement = existingXmlData.Document.CreateElement("outputvarvalue");
            outputVarValueElement.InnerText = string.Empty;

            outputElement.AppendChild(outputVarValueElement);

            XmlElement outputSetToVarIdElement = existingXmlData.Document.CreateElement("outputsettovarid");
            // JobIdVariable must be set before export, or reading its Identity throws.
            outputSetToVarIdElement.InnerText = Convert.ToString(this.JobIdVariable.Identity.Id, System.Globalization.CultureInfo.InvariantCulture);
            outputElement.AppendChild(outputSetToVarIdElement);

            jobOutputList.AppendChild(outputElement);

            if (this.OutputMappingVariables != null)
            {
                foreach (VariableMapping variableMapping in this.OutputMappingVariables)
                {
                    outputElement = existingXmlData.Document.CreateElement("output");

                    outputVarIdElement = existingXmlData.Document.CreateElement("outputvarid");
                    outputVarIdElement.InnerText = Convert.ToString(variableMapping.SourceVariable.Identity.Id, System.Globalization.CultureInfo.InvariantCulture);
                    outputElement.AppendChild(outputVarIdElement);

                    outputVarTypeElement = existingXmlData.Document.CreateElement("outputvartype");
                    outputVarTypeElement.InnerText = Convert.ToString((short)variableMapping.SourceVariable.VariableType, System.Globalization.CultureInfo.InvariantCulture);

                    outputElement.AppendChild(outputVarTypeElement);

                    outputVarValueElement = existingXmlData.Document.CreateElement("outputvarvalue");
                    // The source value is written as it stands, so a null value becomes an empty
                    // element.
                    outputVarValueElement.InnerText = Convert.ToString(variableMapping.SourceVariable.Value, System.Globalization.CultureInfo.InvariantCulture);
                    outputElement.AppendChild(outputVarValueElement);

                    outputSetToVarIdElement = existingXmlData.Document.CreateElement("outputsettovarid");
                    outputSetToVarIdElement.InnerText = Convert.ToString(variableMapping.TargetVariable.Identity.Id, System.Globalization.CultureInfo.InvariantCulture);
                    outputElement.AppendChild(outputSetToVarIdElement);

                    jobOutputList.AppendChild(outputElement);
                }
            }

            return jobOutputList;
        }
    }
}
