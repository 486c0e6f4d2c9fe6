/*
 * Models an automatic capture activity that extracts from a document and, when partial completion
 * is on, also carries the settings of a new job to start in another process. Those settings are a
 * target process, a selected variable, a job type, a reference type, and input and output variable
 * mappings. They travel alongside the base activity data through repository load and save, XML
 * import and export, validation and version comparison, each guarded by PartialCompletion. On save
 * and load they live in a separate CreateNewJobActivity record that shares this node's Identity.
 * On export they are built as a detached createnewjobinfo fragment and passed to the base
 * conversion through the shared ProcessExportOptions.
 */
namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.XPath;

    [DataContract]
    public class ExtractionCaptureActivity : ActivityNode, IXmlConvertible
    {
        /// <summary>
        /// Unlike the process constructor, this one leaves CreateJobProcess, both mapping
        /// collections and SelectedVariable unassigned, so code that reads them must expect null on
        /// instances built this way.
        /// </summary>
        public ExtractionCaptureActivity()
        {
            this.NodeType = NodeType.ExtractionCaptureActivity;
            this.NodeColorGroup = NodeColorGroup.AutomaticCapture;
            this.ActivitySettings = new ExtractionCaptureActivitySettings();
        }

        /// <summary>
        /// Creates empty create-job settings, so a new node can be saved or exported before any
        /// create-job values are chosen.
        /// </summary>
        public ExtractionCaptureActivity(ProcessSummary process)
            : base(process)
        {
            this.NodeType = NodeType.ExtractionCaptureActivity;
            this.CreateJobProcess = new ProcessIdentity();
            this.InputMappedVariables = new VariableMappingCollection();
            this.OutputMappedVariables = new VariableMappingCollection();
            this.SelectedVariable = new VariableIdentity();
            this.NodeColorGroup = NodeColorGroup.AutomaticCapture;
            this.ActivitySettings = new ExtractionCaptureActivitySettings();
        }

        [DataMember]
        public ClassificationGroupIdentity ClassificationGroup
        {
            get;
            set;
        }

        #region CreateJob Fields
        /// <summary>
        /// The process the new job is started in; SaveToRepository writes the create-job record
        /// only when its Id is non-empty.
        /// </summary>
        [DataMember]
        public ProcessIdentity CreateJobProcess
        {
            get;
            set;
        }

        /// <summary>
        /// Each mapping pairs a variable of CreateJobProcess (source) with a variable of this
        /// process (target), as ConstructXmlForDocumentProcess looks them up.
        /// </summary>
        [DataMember]
        public VariableMappingCollection InputMappedVariables
        {
            get;
            set;
        }

        [DataMember]
        public VariableMappingCollection OutputMappedVariables
        {
            get;
            set;
        }

        [DataMember]
        public VariableIdentity SelectedVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Stored in XML as its short numeric value and restored by casting the read integer back,
        /// so enum values must keep their numbers.
        /// </summary>
        [DataMember]
        public CreateJobType CreateJobType
        {
            get;
            set;
        }

        /// <summary>
        /// Written and read with the invariant culture, so a value such as 3 round-trips as the
        /// text "3".
        /// </summary>
        [DataMember]
        public short ReferenceType
        {
            get;
            set;
        }

        /// <summary>
        /// Loads in three steps: base data, then the capture activity fields, then, only with
        /// partial completion, the create-job record keyed by this node's Identity. Identity must
        /// therefore be set before this runs.
        /// </summary>
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            activityRepository.GetCaptureActivity(this);

            // The create-job values are read into a temporary CreateNewJobActivity and copied
            // field by field, so any new create-job field has to be added to this copy and to the
            // one in SaveToRepository.
            if (this.PartialCompletion)
            {
                CreateNewJobActivity jobActivity = new CreateNewJobActivity(base.Process);
                jobActivity.Identity = this.Identity;
                activityRepository.GetCreateNewJobActivity(jobActivity);

                this.CreateJobProcess = jobActivity.CreateJobProcess;
                this.InputMappedVariables = jobActivity.InputMappedVariables;
                this.OutputMappedVariables = jobActivity.OutputMappedVariables;
                this.SelectedVariable = jobActivity.SelectedVariable;
                this.CreateJobType = jobActivity.CreateJobType;
                this.ReferenceType = jobActivity.ReferenceType;
            }
        }

        /// <summary>
        /// Saves the base data, then the capture activity. The create-job record follows only when
        /// partial completion is on and a target process is chosen; otherwise just the capture
        /// record is written.
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

            // The identity returned here is assigned before the create-job record is built, so
            // both records share it and LoadFromRepository can find the second through the first.
            this.Identity = activityRepository.AddCaptureActivity(this);

            // Checking the process Id skips the create-job record when partial completion is on
            // but no process was picked.
            if (this.PartialCompletion && !string.IsNullOrEmpty(this.CreateJobProcess.Id))
            {
                CreateNewJobActivity jobActivity = new CreateNewJobActivity(base.Process);
                jobActivity.Identity = this.Identity;

                jobActivity.CreateJobProcess = this.CreateJobProcess;
                jobActivity.InputMappedVariables = this.InputMappedVariables;
                jobActivity.OutputMappedVariables = this.OutputMappedVariables;
                jobActivity.SelectedVariable = this.SelectedVariable;
                jobActivity.CreateJobType = this.CreateJobType;
                jobActivity.ReferenceType = this.ReferenceType;

                activityRepository.AddCreateNewJobActivity(jobActivity);
            }
        }

        /// <summary>
        /// Fills this node in place from xmlData and always returns null. The create-job part is
        /// read only with partial completion, from activitydata/createnewjobinfo; each child
        /// element is optional and leaves its property unchanged when missing.
        /// </summary>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            //call to base class for initializing the base class information
            base.ConvertFromXml(xmlData, converterFilter);

            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // Without partial completion only the base fields are read, and the create-job
            // properties keep their constructor values.
            if (this.PartialCompletion)
            {
                this.CreateJobProcess = new ProcessIdentity();

                // Retrieve the Create New Job activity node
                XPathNavigator createJobNodes = xmlData.XmlNode.SelectSingleNode("activitydata").SelectSingleNode("createnewjobinfo");
                
                XPathNavigator xpathNode = createJobNodes.SelectSingleNode("cnjprocessid");
                if (xpathNode != null)
                {
                    this.CreateJobProcess.Id = xpathNode.Value;
                }

                xpathNode = createJobNodes.SelectSingleNode("jobtype");
                if (xpathNode != null)
                {
                    // ValueAsInt reads the text as an integer, so "2" becomes (CreateJobType)2;
                    // non-numeric text throws.
                    this.CreateJobType = (CreateJobType)xpathNode.ValueAsInt;
                }

                xpathNode = createJobNodes.SelectSingleNode("reftype");
                if (xpathNode != null)
                {
                    // Convert.ToInt16 throws FormatException on non-numeric text and
                    // OverflowException outside -32768 to 32767.
                    this.ReferenceType = Convert.ToInt16(xpathNode.Value, CultureInfo.InvariantCulture);
                }

                xpathNode = createJobNodes.SelectSingleNode("varid");
                if (xpathNode != null)
                {
                    // A fresh identity is created only when varid is present, so a missing element
                    // keeps whatever SelectedVariable held before.
                    this.SelectedVariable = new VariableIdentity();
                    this.SelectedVariable.Id = xpathNode.Value;
                }

                // vars
                XPathNavigator xpathNavInitParams = createJobNodes.SelectSingleNode("initparams");
                if (xpathNavInitParams != null)
                {
                    XPathNodeIterator nodeIterator = xpathNavInitParams.Select("initparam");
                    // Each initparam becomes one mapping: initvarid sets the source id and
                    // initdefaultvarid the target id, matching the non-document export. Mappings
                    // are appended to the existing collection rather than replacing it.
                    while (nodeIterator.MoveNext())
                    {
                        VariableMapping mapping = new VariableMapping();
                        mapping.SourceVariable = new VariableSummary();
                        mapping.SourceVariable.Identity = new VariableIdentity();
                        mapping.TargetVariable = new VariableSummary();
                        mapping.TargetVariable.Identity = new VariableIdentity();
                        // Type and value elements written on export are not read back; only the
                        // two ids are restored.
                        XPathNavigator xpathInitvarDefaultid = nodeIterator.Current.SelectSingleNode("initdefaultvarid");
                        
                        if (xpathInitvarDefaultid != null)
                        {
                            mapping.TargetVariable.Identity.Id = xpathInitvarDefaultid.Value;
                        }

                        XPathNavigator xpathInitVarId = nodeIterator.Current.SelectSingleNode("initvarid");
                        if (xpathInitVarId != null)
                        {
                            mapping.SourceVariable.Identity.Id = xpathInitVarId.Value;
                        }

                        this.InputMappedVariables.Add(mapping);
                    }
                }

                XPathNavigator xpathNavOutputs = createJobNodes.SelectSingleNode("outputs");
                if (xpathNavOutputs != null)
                {
                    // outputvarid holds the source and outputsettovarid holds the target, as
                    // written by ConvertJobOutputListToXML.
                    XPathNodeIterator outputIterator = xpathNavOutputs.Select("output");
                    // Each output element adds one mapping; a missing child leaves that side's id
                    // at its default.
                    while (outputIterator.MoveNext())
                    {
                        VariableMapping mapping = new VariableMapping();
                        mapping.SourceVariable = new VariableSummary();
                        mapping.SourceVariable.Identity = new VariableIdentity();
                        mapping.TargetVariable = new VariableSummary();
                        mapping.TargetVariable.Identity = new VariableIdentity();

                        XPathNavigator xpathOutputVarId = outputIterator.Current.SelectSingleNode("outputvarid");
                        if (xpathOutputVarId != null)
                        {
                            mapping.SourceVariable.Identity.Id = xpathOutputVarId.Value;
                        }

                        XPathNavigator xpathOutputSetToVarId = outputIterator.Current.SelectSingleNode("outputsettovarid");
                        if (xpathOutputSetToVarId != null)
                        {
                            mapping.TargetVariable.Identity.Id = xpathOutputSetToVarId.Value;
                        }

                        this.OutputMappedVariables.Add(mapping);
                    }
                }
            }

            // The caller works with this instance, which has been populated in place.
            return null;
        }

        /// <summary>
        /// Builds createnewjobinfo as a detached element and hands only its OuterXml text to the
        /// base conversion through exportOptions. existingXmlData is otherwise left to the base,
        /// which writes its own members.
        /// </summary>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            // options must be a ProcessExportOptions; any other type throws InvalidCastException
            // here.
            ProcessExportOptions exportOptions = (ProcessExportOptions)options;

            if (this.PartialCompletion)
            {
                // Created from the document but never appended to it; only its serialized text is
                // used.
                XmlElement elementCreateJobInfo = existingXmlData.Document.CreateElement("createnewjobinfo");

                XmlElement elementCreateNewJobProcessId = existingXmlData.Document.CreateElement("cnjprocessid");
                elementCreateNewJobProcessId.InnerText = this.CreateJobProcess.Id;
                elementCreateJobInfo.AppendChild(elementCreateNewJobProcessId);

                // For a process document, the target process name is looked up through the process
                // repository and added beside its id.
                if (exportOptions.ProcessDocument)
                {
                    XmlElement elementCreateNewJobProcessName = existingXmlData.Document.CreateElement("cnjprocessname");
                    IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                    elementCreateNewJobProcessName.InnerText = processRepository.GetProcessNameUsingId(this.CreateJobProcess.Id);
                    elementCreateJobInfo.AppendChild(elementCreateNewJobProcessName);
                }

                XmlElement elementCreateJobInitEntries = existingXmlData.Document.CreateElement("initparams");
                // In process document mode this writes variable names instead of ids and updates
                // the mappings in place.
                elementCreateJobInitEntries = ConvertJobInitEntryListToXML(existingXmlData, elementCreateJobInitEntries, exportOptions);
                elementCreateJobInfo.AppendChild(elementCreateJobInitEntries);

                XmlElement elementCreateJobOutputList = existingXmlData.Document.CreateElement("outputs");
                elementCreateJobOutputList = ConvertJobOutputListToXML(existingXmlData, elementCreateJobOutputList);
                elementCreateJobInfo.AppendChild(elementCreateJobOutputList);

                // The varid element is always written, and stays empty when no variable is
                // selected. For a process document it holds the variable name, otherwise its id,
                // while ConvertFromXml reads the element back as an id.
                XmlElement elementCreateJobType = existingXmlData.Document.CreateElement("varid");
                if (this.SelectedVariable != null)
                {
                    if (exportOptions.ProcessDocument)
                    {
                        elementCreateJobType.InnerText = this.SelectedVariable.Name;
                    }
                    else
                    {
                        elementCreateJobType.InnerText = this.SelectedVariable.Id;
                    }
                }

                elementCreateJobInfo.AppendChild(elementCreateJobType);

                XmlElement elementCreateJobTypeFlag = existingXmlData.Document.CreateElement("jobtype");
                // Casting to short writes the enum number, e.g. the second-valued type as "2" if
                // that is its number, which ConvertFromXml reads back with ValueAsInt.
                elementCreateJobTypeFlag.InnerText = Convert.ToString((short)this.CreateJobType, CultureInfo.InvariantCulture);
                elementCreateJobInfo.AppendChild(elementCreateJobTypeFlag);

                XmlElement elementCreateJobRefType = existingXmlData.Document.CreateElement("reftype");
                elementCreateJobRefType.InnerText = Convert.ToString(this.ReferenceType, CultureInfo.InvariantCulture);
                elementCreateJobInfo.AppendChild(elementCreateJobRefType);

                // The fragment is stored on the shared options before the base call so it is
                // present during that conversion.
                exportOptions.CreateNewJobActivityXml = elementCreateJobInfo.OuterXml;
            }

            // add call to the base class to have its members written to the xml.
            base.ConvertToXml(existingXmlData, options);
            // Cleared right after the base call so a later node converted with the same options
            // object does not pick up this node's create-job fragment.
            exportOptions.CreateNewJobActivityXml = string.Empty;
            return existingXmlData;
        }

        /// <summary>
        /// Adds messages to errorsList instead of throwing for configuration problems. Base checks
        /// run first, then the document variable check, then the create-job checks when partial
        /// completion is on.
        /// </summary>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            if (!ValidateCaptureActivityDocumentVariable(caseVariables, processVariables))
            {
                // The message template is filled with this activity's name, so the user sees which
                // node lacks its document variable.
                string errorString = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DocumentVariableNotSet), this.Identity.Name);
                errorsList.Add(errorString);
            }

            if (this.PartialCompletion)
            {
                // Checks the job type, selected variable and target process together.
                ValidatePartialCompletionCreateNewJobNodeData(errorsList, this.CreateJobType, this.SelectedVariable, this.CreateJobProcess);

                // by adding the output variable of document of extraction activity to input mapping, it is validated as part of the step below <caseVariables, processVariables>
                AddDocumentOutputVariableForPartialCompletion(caseVariables, processVariables, this.InputMappedVariables);
            }
        }

        /// <summary>
        /// Starts from the base comparison and adds the extraction-specific differences only when
        /// the other node is also an ExtractionCaptureActivity; otherwise the base result is
        /// returned unchanged.
        /// </summary>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith",nodeCompareInfo.NodeToCompareWith);

            var result = base.CompareWith(nodeCompareInfo);

            var activityToCompareWith = nodeCompareInfo.NodeToCompareWith as ExtractionCaptureActivity;
            if (activityToCompareWith != null)
            {
                this.CompareConfigurationProperties(ref result, activityToCompareWith, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith, nodeCompareInfo.AllVariables, nodeCompareInfo.AllVariablesToCompareWith);
            }

            return result;
        }

        /// <summary>
        /// Appends one Changed entry to properties.ChildArtefacts for each setting that differs.
        /// Settings that match add nothing, so an unchanged node yields no extra entries.
        /// </summary>
        private void CompareConfigurationProperties(ref ArtefactCompareResult properties, ExtractionCaptureActivity activityToCompareWith, double version, double versionToCompareWith, VariableCollection allVariables, VariableCollection allVariablesToCompareWith)
        {
            Variable inputVariable = new Variable();
            Variable inputVariableToCompareWith = new Variable();

            // Either lookup may return null, so Identity is read from each result null-safely.
            inputVariable = allVariables.FindDocumentOrFolderVariable(this.InputVariables);
            inputVariableToCompareWith = allVariablesToCompareWith.FindDocumentOrFolderVariable(activityToCompareWith.InputVariables);

            // The document variable is matched by id but reported by name, so a renamed variable
            // with the same id counts as unchanged. If neither side finds one, both are null and
            // no entry is added.
            if (inputVariable?.Identity.Id != inputVariableToCompareWith?.Identity.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.DocumentVarText),
                                                                inputVariable?.Identity.Name,
                                                                inputVariableToCompareWith?.Identity.Name,
                                                                ArtefactCompareResultStatus.Changed);
            }

            if (this.PartialCompletion != activityToCompareWith.PartialCompletion)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PartialCompletion),
                                                                 this.PartialCompletion,
                                                                 activityToCompareWith.PartialCompletion,
                                                                 ArtefactCompareResultStatus.Changed);
            }

            // Differences are shown through the enum descriptions rather than the raw numbers.
            if (this.CreateJobType != activityToCompareWith.CreateJobType)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CreateJobType),
                                                                EnumDescriptor.GetDescription(this.CreateJobType),
                                                                EnumDescriptor.GetDescription(activityToCompareWith.CreateJobType),
                                                                ArtefactCompareResultStatus.Changed);
            }

            // Null-propagation lets a missing selected variable on either side compare as null
            // instead of throwing.
            if (this.SelectedVariable?.Id != activityToCompareWith.SelectedVariable?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CreateNewJobVariable),
                                                                this.SelectedVariable?.Id,
                                                                activityToCompareWith.SelectedVariable?.Id,
                                                                ArtefactCompareResultStatus.Changed);
            }

            // The process is matched by id but shown by name.
            if (this.CreateJobProcess?.Id != activityToCompareWith.CreateJobProcess?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CreateNewJobProcess),
                                                                this.CreateJobProcess?.Name,
                                                                activityToCompareWith.CreateJobProcess?.Name,
                                                                ArtefactCompareResultStatus.Changed);
            }

            // The whole input mapping collection is compared as one value, and a difference is
            // reported as a single complex entry carrying both versions so the details can be
            // resolved per version.
            if (!JsonConverter.CompareComplexValues(this.InputMappedVariables, activityToCompareWith?.InputMappedVariables))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.CreateNewJobInitVar),
                                                                       ArtefactCompareResultStatus.Changed,
                                                                       version,
                                                                       versionToCompareWith);
            }
        }

        /// <summary>
        /// Returns the same element it received, with one initparam child per input mapping. A null
        /// collection leaves the element empty. For a process document it delegates to
        /// ConstructXmlForDocumentProcess; otherwise it writes ids.
        /// </summary>
        private XmlElement ConvertJobInitEntryListToXML(XmlData existingXmlData, XmlElement jobInitEntries, ProcessExportOptions exportOptions)
        {
            if (this.InputMappedVariables != null)
            {
                if (exportOptions.ProcessDocument == true)
                {
                    this.ConstructXmlForDocumentProcess(existingXmlData, jobInitEntries, exportOptions);
                }
                else
                {
                    foreach (VariableMapping inputMappedVariable in this.InputMappedVariables)
                    {
                        XmlElement itemInitEntry = existingXmlData.Document.CreateElement("initparam");

                        XmlElement jobInitVarId = existingXmlData.Document.CreateElement("initvarid");
                        // Type and value come from the source variable, while initdefaultvarid
                        // carries the target variable's id.
                        jobInitVarId.InnerText = Convert.ToString(inputMappedVariable.SourceVariable.Identity.Id, CultureInfo.InvariantCulture);
                        itemInitEntry.AppendChild(jobInitVarId);

                        XmlElement jobInitVarType = existingXmlData.Document.CreateElement("initvartype");
                        jobInitVarType.InnerText = Convert.ToString((short)inputMappedVariable.SourceVariable.VariableType, CultureInfo.InvariantCulture);
                        itemInitEntry.AppendChild(jobInitVarType);

                        XmlElement jobInitVarValue = existingXmlData.Document.CreateElement("initvarvalue");
                        jobInitVarValue.InnerText = Convert.ToString(inputMappedVariable.SourceVariable.Value, CultureInfo.InvariantCulture);
                        itemInitEntry.AppendChild(jobInitVarValue);

                        XmlElement jobInitDefaultVarId = existingXmlData.Document.CreateElement("initdefaultvarid");
                        jobInitDefaultVarId.InnerText = Convert.ToString(inputMappedVariable.TargetVariable.Identity.Id, CultureInfo.InvariantCulture);
                        itemInitEntry.AppendChild(jobInitDefaultVarId);

                        jobInitEntries.AppendChild(itemInitEntry);
                    }
                }
            }

            return jobInitEntries;
        }

        /// <summary>
        /// Mirrors the init-entry layout: source id, type and value, plus the id of the variable
        /// the output is set to. ConvertFromXml reads back only the two ids.
        /// </summary>
        private XmlElement ConvertJobOutputListToXML(XmlData existingXmlData, XmlElement jobOutputList)
        {
            // A null collection produces an empty outputs element rather than an error.
            if (this.OutputMappedVariables != null)
            {
                foreach (VariableMapping outputMappedVariable in this.OutputMappedVariables)
                {
                    XmlElement itemOutputEntry = existingXmlData.Document.CreateElement("output");

                    XmlElement jobOutputVarId = existingXmlData.Document.CreateElement("outputvarid");
                    jobOutputVarId.InnerText = Convert.ToString(outputMappedVariable.SourceVariable.Identity.Id, CultureInfo.InvariantCulture);
                    itemOutputEntry.AppendChild(jobOutputVarId);

                    XmlElement jobOutputVarType = existingXmlData.Document.CreateElement("outputvartype");
                    jobOutputVarType.InnerText = Convert.ToString((short)outputMappedVariable.SourceVariable.VariableType, CultureInfo.InvariantCulture);
                    itemOutputEntry.AppendChild(jobOutputVarType);

                    XmlElement jobOutputVarValue = existingXmlData.Document.CreateElement("outputvarvalue");
                    jobOutputVarValue.InnerText = Convert.ToString(outputMappedVariable.SourceVariable.Value, CultureInfo.InvariantCulture);
                    itemOutputEntry.AppendChild(jobOutputVarValue);

                    XmlElement jobOutputSetToVarId = existingXmlData.Document.CreateElement("outputsettovarid");
                    jobOutputSetToVarId.InnerText = Convert.ToString(outputMappedVariable.TargetVariable.Identity.Id, CultureInfo.InvariantCulture);
                    itemOutputEntry.AppendChild(jobOutputSetToVarId);

                    jobOutputList.AppendChild(itemOutputEntry);
                }
            }

            return jobOutputList;
        }

        /// <summary>
        /// Resolves mappings to names for a process document and writes one initparam per input
        /// mapping. It changes this node's state as it goes: SelectedVariable's names, each
        /// mapping's target and the source's identity and type are overwritten. A later save or
        /// export therefore sees the resolved values.
        /// </summary>
        private void ConstructXmlForDocumentProcess(XmlData existingXmlData, XmlElement jobInitEntries, ProcessExportOptions exportOptions)
        {
            // Source variables belong to the target process of the new job, while target variables
            // are looked up in this process through exportOptions.AllProcessVariables.
            VariableCollection createJobProcessVariables = GetProcessVariablesForDocumentProcessPartialCompletion(this.CreateJobProcess);
            if (this.SelectedVariable != null && !string.IsNullOrWhiteSpace(SelectedVariable.Id))
            {
                VariableSummary activityVariable = exportOptions.AllProcessVariables.Find(x => x.Identity.Id == this.SelectedVariable.Id);
                if (activityVariable != null)
                {
                    // The display name is copied into Name because ConvertToXml writes
                    // SelectedVariable.Name into varid for process documents.
                    this.SelectedVariable.Name = this.SelectedVariable.DisplayName = activityVariable.Identity.DisplayName;
                }
            }
            foreach (VariableMapping inputMappedVariable in this.InputMappedVariables)
            {
                VariableSummary targetVariable = exportOptions.AllProcessVariables.Find(x => x.Identity.Id == inputMappedVariable.TargetVariable.Identity.Id);
                if (targetVariable != null)
                {
                    // Replacing the target with the found summary gives initdefaultvarid its name.
                    // The source type is set from the target first so it has a value even when the
                    // source lookup below fails.
                    inputMappedVariable.TargetVariable = targetVariable;
                    inputMappedVariable.SourceVariable.VariableType = targetVariable.VariableType;
                }

                // When the source is found, its own type overrides the one taken from the target;
                // e.g. a target of one type and a source of another ends with the source's type.
                Variable sourceVariable = createJobProcessVariables.Find(x => x.Identity.Id == inputMappedVariable.SourceVariable.Identity.Id);
                if (sourceVariable != null)
                {
                    inputMappedVariable.SourceVariable.Identity = sourceVariable.Identity;
                    // Name is set to the display name so initvarid below carries a readable name
                    // instead of an id.
                    inputMappedVariable.SourceVariable.Identity.Name = sourceVariable.Identity.DisplayName;
                    inputMappedVariable.SourceVariable.VariableType = sourceVariable.VariableType;
                }

                XmlElement itemInitEntry = existingXmlData.Document.CreateElement("initparam");

                XmlElement jobInitVarId = existingXmlData.Document.CreateElement("initvarid");
                // Unlike the id-based export, both initvarid and initdefaultvarid here hold names,
                // and ConvertFromXml stores whatever text it finds as ids.
                jobInitVarId.InnerText = Convert.ToString(inputMappedVariable.SourceVariable.Identity.Name, CultureInfo.InvariantCulture);
                itemInitEntry.AppendChild(jobInitVarId);

                XmlElement jobInitVarType = existingXmlData.Document.CreateElement("initvartype");
                jobInitVarType.InnerText = Convert.ToString((short)inputMappedVariable.SourceVariable.VariableType, CultureInfo.InvariantCulture);
                itemInitEntry.AppendChild(jobInitVarType);

                XmlElement jobInitVarValue = existingXmlData.Document.CreateElement("initvarvalue");
                jobInitVarValue.InnerText = Convert.ToString(inputMappedVariable.SourceVariable.Value, CultureInfo.InvariantCulture);
                itemInitEntry.AppendChild(jobInitVarValue);

                XmlElement jobInitDefaultVarId = existingXmlData.Document.CreateElement("initdefaultvarid");
                jobInitDefaultVarId.InnerText = Convert.ToString(inputMappedVariable.TargetVariable.Identity.Name, CultureInfo.InvariantCulture);
                itemInitEntry.AppendChild(jobInitDefaultVarId);

                jobInitEntries.AppendChild(itemInitEntry);
            }
        }
        #endregion
    }
}
