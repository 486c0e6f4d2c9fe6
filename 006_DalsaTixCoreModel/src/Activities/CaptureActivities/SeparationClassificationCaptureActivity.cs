/*
 * Models a capture activity whose separation profile and classification group are stored in its
 * settings object. When partial completion is on, it also carries create-new-job data: the process
 * to start, input and output variable mappings, a selected variable, a job type and a reference
 * type. Repository load and save handle the capture activity first and then, only under partial
 * completion, copy that job data to or from a CreateNewJobActivity that shares this activity's
 * identity. XML import and export read and write the job data as a createnewjobinfo element.
 * Export builds that element before the base conversion and passes its text through the export
 * options. Validation and version comparison cover the document variable, the classification group
 * and the job settings.
 */
namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.XPath;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Separation;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// The ClassificationGroup and SeparationProfile accessors cast ActivitySettings with as, so
    /// they depend on it holding a SeparationClassificationCaptureActivitySettings, which both
    /// constructors install.
    /// </summary>
    [DataContract]
    public class SeparationClassificationCaptureActivity : ActivityNode, IXmlConvertible
    {
        /// <summary>
        /// Starts with an empty job identity, empty mappings and an empty selected variable, so
        /// later code can append to the mappings and read ids without null checks.
        /// </summary>
        public SeparationClassificationCaptureActivity()
        {
            NodeType = NodeType.SeparationClassificationCaptureActivity;
            // Any other settings type would make the as-casts in the ClassificationGroup and
            // SeparationProfile accessors give null, and their member access would then throw.
            ActivitySettings = new SeparationClassificationCaptureActivitySettings();
            CreateJobProcess = new ProcessIdentity();
            // ConvertFromXml appends to these collections rather than replacing them, so they must
            // already exist before an import.
            InputMappedVariables = new VariableMappingCollection();
            OutputMappedVariables = new VariableMappingCollection();
            SelectedVariable = new VariableIdentity();
            this.NodeColorGroup = NodeColorGroup.AutomaticCapture;
        }

        /// <summary>
        /// Sets the same defaults as the parameterless constructor and passes the owning process to
        /// the base.
        /// </summary>
        public SeparationClassificationCaptureActivity(ProcessSummary process)
            : base(process)
        {
            NodeType = NodeType.SeparationClassificationCaptureActivity;
            ActivitySettings = new SeparationClassificationCaptureActivitySettings();
            CreateJobProcess = new ProcessIdentity();
            InputMappedVariables = new VariableMappingCollection();
            OutputMappedVariables = new VariableMappingCollection();
            SelectedVariable = new VariableIdentity();
            this.NodeColorGroup = NodeColorGroup.AutomaticCapture;
        }

        /// <summary>
        /// Reads and writes straight through the settings object, so this property and the settings
        /// never hold different values.
        /// </summary>
        [DataMember]
        public ClassificationGroupIdentity ClassificationGroup
        {
            get
            {
                return (ActivitySettings as SeparationClassificationCaptureActivitySettings).ClassificationGroup;
            }

            set
            {
                (ActivitySettings as SeparationClassificationCaptureActivitySettings).ClassificationGroup = value;
            }
        }

        /// <summary>
        /// Plain auto-property stored on the activity itself, unlike ClassificationGroup, which is
        /// stored in the settings.
        /// </summary>
        [DataMember]
        public string ClassificationGroupVarId { get; set; }

        [DataMember]
        public SeparationProfileIdentity SeparationProfile
        {
            get
            {
                return (ActivitySettings as SeparationClassificationCaptureActivitySettings).SeparationProfile;
            }

            set
            {
                (ActivitySettings as SeparationClassificationCaptureActivitySettings).SeparationProfile = value;
            }
        }

        /// <summary>
        /// Under partial completion this is the process the new job runs; SaveToRepository stores
        /// the job data only when its Id is non-empty.
        /// </summary>
        [DataMember]
        public ProcessIdentity CreateJobProcess { get; set; }

        /// <summary>
        /// Each mapping pairs a source variable with a target variable; in XML the source becomes
        /// initvarid and the target initdefaultvarid inside an initparam entry.
        /// </summary>
        [DataMember]
        public VariableMappingCollection InputMappedVariables { get; set; }

        /// <summary>
        /// In XML each mapping becomes an output entry, with the source as outputvarid and the
        /// target as outputsettovarid.
        /// </summary>
        [DataMember]
        public VariableMappingCollection OutputMappedVariables { get; set; }

        [DataMember]
        public VariableIdentity SelectedVariable { get; set; }

        /// <summary>
        /// Exported under jobtype as its short value and imported by casting the integer back to
        /// the enum.
        /// </summary>
        [DataMember]
        public CreateJobType CreateJobType { get; set; }

        /// <summary>
        /// Exported and imported under reftype as an invariant-culture integer string.
        /// </summary>
        [DataMember]
        public short ReferenceType { get; set; }

        /// <summary>
        /// Loads the base data and the capture fields first, then, only under partial completion,
        /// loads the companion create-new-job record and copies its six job fields onto this
        /// activity.
        /// </summary>
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            activityRepository.GetCaptureActivity(this);

            if (this.PartialCompletion)
            {
                // The temporary CreateNewJobActivity only carries data for the repository to fill;
                // giving it this activity's identity is what selects the matching record.
                var cnj = new CreateNewJobActivity(Process);
                cnj.Identity = this.Identity;
                activityRepository.GetCreateNewJobActivity(cnj);

                // These assignments overwrite the defaults set by the constructor.
                this.CreateJobProcess = cnj.CreateJobProcess;
                this.InputMappedVariables = cnj.InputMappedVariables;
                this.OutputMappedVariables = cnj.OutputMappedVariables;
                this.SelectedVariable = cnj.SelectedVariable;
                this.CreateJobType = cnj.CreateJobType;
                this.ReferenceType = cnj.ReferenceType;
            }
        }

        /// <summary>
        /// Saves the base data, then the capture activity, and takes the identity the repository
        /// returns; the job record is saved after that, so it carries the new identity.
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            this.Identity = activityRepository.AddCaptureActivity(this);


            // Job data is stored only when partial completion is on and a job process has been
            // chosen; if CreateJobProcess.Id is null or empty, only the capture activity is saved.
            if (this.PartialCompletion && !string.IsNullOrEmpty(this.CreateJobProcess.Id))
            {
                var cnj = new CreateNewJobActivity(Process);
                cnj.Identity = this.Identity;
                cnj.CreateJobProcess = this.CreateJobProcess;
                cnj.InputMappedVariables = this.InputMappedVariables;
                cnj.OutputMappedVariables = this.OutputMappedVariables;
                cnj.SelectedVariable = this.SelectedVariable;
                cnj.CreateJobType = this.CreateJobType;
                cnj.ReferenceType = this.ReferenceType;
                activityRepository.AddCreateNewJobActivity(cnj);
            }
        }

        /// <summary>
        /// Lets the base read the common node data, then, under partial completion, reads
        /// activitydata/createnewjobinfo. A missing child node leaves its property as it was,
        /// except CreateJobProcess, which is always replaced with a fresh identity. The method
        /// always returns null; the loaded values are in this object.
        /// </summary>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            base.ConvertFromXml(xmlData, converterFilter);
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            if (this.PartialCompletion)
            {
                CreateJobProcess = new ProcessIdentity();
                // activitydata and createnewjobinfo are read without a null check, so under
                // partial completion both elements must be present in the XML.
                var activityDataNode = xmlData.XmlNode.SelectSingleNode("activitydata");
                var createNewJobInfoNode = activityDataNode.SelectSingleNode("createnewjobinfo");
                var cnjProcessIdNode = createNewJobInfoNode.SelectSingleNode("cnjprocessid");

                if (cnjProcessIdNode != null)
                {
                    CreateJobProcess.Id = cnjProcessIdNode.Value;
                }

                var jobTypeNode = createNewJobInfoNode.SelectSingleNode("jobtype");
                if (jobTypeNode != null)
                {
                    // The integer is cast straight to the enum, so a number that is not a defined
                    // member is kept as it is.
                    CreateJobType = (CreateJobType)jobTypeNode.ValueAsInt;
                }

                var referenceTypeNode = createNewJobInfoNode.SelectSingleNode("reftype");
                if (referenceTypeNode != null)
                {
                    // Parsed with the invariant culture, the same culture ConvertToXml uses; text
                    // that is not numeric or is outside the short range throws.
                    ReferenceType = Convert.ToInt16(referenceTypeNode.Value, CultureInfo.InvariantCulture);
                }

                var variableNode = createNewJobInfoNode.SelectSingleNode("varid");
                if (variableNode != null)
                {
                    // A new identity is created, so only its Id is set; with no varid node the
                    // constructor's empty identity remains.
                    SelectedVariable = new Variables.VariableIdentity();
                    SelectedVariable.Id = variableNode.Value;
                }

                var initParamsNodes = createNewJobInfoNode.SelectSingleNode("initparams");

                if (initParamsNodes != null)
                {
                    // Each initparam adds one mapping to the existing InputMappedVariables, so
                    // importing into an object that already has mappings adds to them rather than
                    // replacing them.
                    var initParamsNode = initParamsNodes.Select("initparam");
                    while (initParamsNode.MoveNext())
                    {
                        // Both sides get empty summaries and identities up front, so an entry
                        // missing either id still gives a complete mapping with that Id unset.
                        var variableMap = new VariableMapping();
                        variableMap.SourceVariable = new VariableSummary();
                        variableMap.SourceVariable.Identity = new VariableIdentity();
                        variableMap.TargetVariable = new VariableSummary();
                        variableMap.TargetVariable.Identity = new VariableIdentity();

                        var bindVarIdNode = initParamsNode.Current.SelectSingleNode("initdefaultvarid");
                        if (bindVarIdNode != null)
                        {
                            // initdefaultvarid fills the target and initvarid fills the source;
                            // the initvartype and initvarvalue elements written on export are not
                            // read here.
                            variableMap.TargetVariable.Identity.Id = bindVarIdNode.Value;
                        }

                        var initvaridNode = initParamsNode.Current.SelectSingleNode("initvarid");
                        if (initvaridNode != null)
                        {
                            variableMap.SourceVariable.Identity.Id = initvaridNode.Value;
                        }

                        this.InputMappedVariables.Add(variableMap);
                    }
                }

                // outputvarid holds the source and outputsettovarid the target, as
                // ConvertJobOutputListToXML writes them.
                var outputsNode = createNewJobInfoNode.SelectSingleNode("outputs");
                if (outputsNode != null)
                {
                    // Each output entry is built the same way as an input mapping and appended to
                    // the existing OutputMappedVariables.
                    var outputNodes = outputsNode.Select("output");
                    while (outputNodes.MoveNext())
                    {
                        var variableMap = new VariableMapping();
                        variableMap.SourceVariable = new VariableSummary();
                        variableMap.SourceVariable.Identity = new VariableIdentity();
                        variableMap.TargetVariable = new VariableSummary();
                        variableMap.TargetVariable.Identity = new VariableIdentity();

                        var outputVarIdNode = outputNodes.Current.SelectSingleNode("outputvarid");
                        if (outputVarIdNode != null)
                        {
                            variableMap.SourceVariable.Identity.Id = outputVarIdNode.Value;
                        }

                        var outputSetToVarIdNode = outputNodes.Current.SelectSingleNode("outputsettovarid");
                        if (outputSetToVarIdNode != null)
                        {
                            variableMap.TargetVariable.Identity.Id = outputSetToVarIdNode.Value;
                        }

                        this.OutputMappedVariables.Add(variableMap);
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Under partial completion, builds a createnewjobinfo element that is never attached to
        /// the document and stores its outer XML in exportOptions before the base conversion runs.
        /// The string is reset afterwards, so it is not left in the shared options. The base
        /// conversion runs in both cases, and the same existingXmlData is returned.
        /// </summary>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // This is a direct cast, so any other options type throws, and null options fails at
            // the first property access, at the latest when the options are reset after the base
            // call.
            var exportOptions = (ProcessExportOptions)options;
            if (this.PartialCompletion)
            {
                XmlElement createNewJobInfoXmlElement = existingXmlData.Document.CreateElement("createnewjobinfo");

                var cnjProcessIdXmlElement = existingXmlData.Document.CreateElement("cnjprocessid");
                cnjProcessIdXmlElement.InnerText = this.CreateJobProcess.Id;
                createNewJobInfoXmlElement.AppendChild(cnjProcessIdXmlElement);

                // In process-document mode, a readable process name, looked up by id through the
                // process repository, is added next to the id.
                if (exportOptions.ProcessDocument)
                {
                    var varXMLElement = existingXmlData.Document.CreateElement("cnjprocessname");
                    IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                    varXMLElement.InnerText = processRepository.GetProcessNameUsingId(this.CreateJobProcess.Id);
                    createNewJobInfoXmlElement.AppendChild(varXMLElement);
                }

                XmlElement initParamsXmlElement = existingXmlData.Document.CreateElement("initparams");
                // In process-document mode this call also writes display names into
                // SelectedVariable, which the varid block below relies on, so it must stay before
                // that block.
                initParamsXmlElement = ConvertJobInitEntryListToXML(existingXmlData, initParamsXmlElement, exportOptions);
                createNewJobInfoXmlElement.AppendChild(initParamsXmlElement);

                var outputsXmlElement = existingXmlData.Document.CreateElement("outputs");
                // The helper fills the element it is given and returns that same element.
                outputsXmlElement = ConvertJobOutputListToXML(existingXmlData, outputsXmlElement);
                createNewJobInfoXmlElement.AppendChild(outputsXmlElement);

                var varIdXmlElement = existingXmlData.Document.CreateElement("varid");
                // The varid element is always added. It stays empty when no variable is selected;
                // otherwise it holds the Name in process-document mode and the Id in other modes.
                if (this.SelectedVariable != null)
                {
                    if (exportOptions.ProcessDocument)
                    {
                        varIdXmlElement.InnerText = this.SelectedVariable.Name;
                    }
                    else
                    {
                        varIdXmlElement.InnerText = this.SelectedVariable.Id;
                    }
                }

                createNewJobInfoXmlElement.AppendChild(varIdXmlElement);

                var jobTypeXmlElement = existingXmlData.Document.CreateElement("jobtype");
                // Cast to short before formatting, so jobtype holds the number; for example, an
                // enum value of 2 is written as "2", which ConvertFromXml casts back.
                jobTypeXmlElement.InnerText = Convert.ToString((short)this.CreateJobType, CultureInfo.InvariantCulture);
                createNewJobInfoXmlElement.AppendChild(jobTypeXmlElement);

                var refTypeXmlElement = existingXmlData.Document.CreateElement("reftype");
                refTypeXmlElement.InnerText = Convert.ToString(this.ReferenceType, CultureInfo.InvariantCulture);
                createNewJobInfoXmlElement.AppendChild(refTypeXmlElement);

                // Only the XML text is passed on; the element itself is never attached to the
                // document in existingXmlData.
                exportOptions.CreateNewJobActivityXml = createNewJobInfoXmlElement.OuterXml;
            }

            base.ConvertToXml(existingXmlData, options);

            // Clear the exportOptions variable after the actity is processed 
            exportOptions.CreateNewJobActivityXml = string.Empty;
            return existingXmlData;
        }

        /// <summary>
        /// Adds messages to errorsList rather than throwing, in this order: the base checks, the
        /// document variable type, the classification group when it is set at activity level, and
        /// the create-job data under partial completion.
        /// </summary>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);
            // Assumed to be the settings type installed by the constructors; it is dereferenced
            // below without a null check.
            var settings = ActivitySettings as SeparationClassificationCaptureActivitySettings;

            if (!this.ValidateCaptureActivityDocumentVariable(caseVariables, processVariables))
            {
                string errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CaptureActivityVariableTypeInvalid, this.Identity.Name));
                errorsList.Add(errorMessage);
            }

            //Validate classification group
            if (settings.ClassificationGroupLevel == ClassificationGroupLevel.Activity)
            {
                // At activity level, a group can come either directly or through a variable, so an
                // error is added only when the group is missing or has an empty Id and no group
                // variable id is set. At process level, nothing is checked here.
                if (settings.ClassificationGroup == null || string.IsNullOrEmpty(settings.ClassificationGroup.Id))
                {
                    if (string.IsNullOrEmpty(settings.ClassificationGroupVarId))
                    {
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CaptureActivityClassificationInValid), Identity.Name);
                        errorsList.Add(errorMessage);
                    }
                }
            }

            //if PartialCompletion is true, then validating the create job info
            if (this.PartialCompletion)
            {
                ValidatePartialCompletionCreateNewJobNodeData(errorsList, this.CreateJobType, this.SelectedVariable, this.CreateJobProcess);
                // Runs after the create-job checks and receives the input mappings together with
                // the case and process variable collections.
                AddDocumentOutputVariableForPartialCompletion(caseVariables, processVariables, this.InputMappedVariables);
            }
        }

        /// <summary>
        /// Starts from the base comparison result and adds this type's differences only when the
        /// other node is also a SeparationClassificationCaptureActivity; for any other node type,
        /// the base result is returned unchanged.
        /// </summary>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);
            ArtefactCompareResult properties = base.CompareWith(nodeCompareInfo);

            if (nodeCompareInfo.NodeToCompareWith is SeparationClassificationCaptureActivity activityToCompareWith)
            {
                this.CompareConfigurationProperties(ref properties, activityToCompareWith, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith, nodeCompareInfo.AllVariables, nodeCompareInfo.AllVariablesToCompareWith);
            }

            return properties;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private void CompareConfigurationProperties(ref ArtefactCompareResult properties, SeparationClassificationCaptureActivity activityToCompareWith, double version, double versionToCompareWith, VariableCollection allVariables, VariableCollection allVariablesToCompareWith)
        {
            var settings = this.ActivitySettings as SeparationClassificationCaptureActivitySettings;
            var settingsToCompareWith = activityToCompareWith.ActivitySettings as SeparationClassificationCaptureActivitySettings;

            // These new instances are replaced at once by the lookup results on the next lines.
            var documentVariable = new Variable();
            var documentVariableOfComparedToCompareWith = new Variable();
            documentVariable = allVariables.FindDocumentOrFolderVariable(this.InputVariables);
            documentVariableOfComparedToCompareWith = allVariablesToCompareWith.FindDocumentOrFolderVariable(activityToCompareWith.InputVariables);

            // Both document variables are looked up from each version's input variables; a
            // lookup that finds nothing gives null, so the ids are read null-safely.
            if (documentVariable?.Identity.Id != documentVariableOfComparedToCompareWith?.Identity.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Variable), documentVariable?.Identity.Name, documentVariableOfComparedToCompareWith?.Identity.Name, ArtefactCompareResultStatus.Changed);
            }


            // Because of null-conditional access, a missing profile compares equal to a profile
            // with a null Id.
            if (this.SeparationProfile?.Id != activityToCompareWith.SeparationProfile?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.SeparationProfile), this.SeparationProfile?.Name, activityToCompareWith.SeparationProfile?.Name, ArtefactCompareResultStatus.Changed);

            }

            if (settings.ClassificationGroupLevel != settingsToCompareWith.ClassificationGroupLevel)
            {
                // The level is shown as a bool that is true for Process level; for example,
                // Activity against Process appears as false against true.
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ClassificationGroupLevel), (settings.ClassificationGroupLevel == ClassificationGroupLevel.Process), (settingsToCompareWith.ClassificationGroupLevel == ClassificationGroupLevel.Process), ArtefactCompareResultStatus.Changed);
            }

            // As with the profile, a null group and a group with a null Id compare as equal.
            if (settings.ClassificationGroup?.Id != settingsToCompareWith.ClassificationGroup?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ClassificationGroup), settings.ClassificationGroup?.Name, settingsToCompareWith.ClassificationGroup?.Name, ArtefactCompareResultStatus.Changed);
            }

            // PartialCompletion is compared in every case, even when both sides have it off.
            if (this.PartialCompletion != activityToCompareWith.PartialCompletion)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PartialCompletion), this.PartialCompletion, activityToCompareWith.PartialCompletion, ArtefactCompareResultStatus.Changed);
            }


            if (this.CreateJobType != activityToCompareWith.CreateJobType)
            {
                // The job types are shown by their enum descriptions rather than by number.
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Type), EnumDescriptor.GetDescription(this.CreateJobType), EnumDescriptor.GetDescription(activityToCompareWith.CreateJobType), ArtefactCompareResultStatus.Changed);
            }

            if (this.SelectedVariable?.Id != activityToCompareWith.SelectedVariable?.Id)
            {
                // Unlike the other entries, this entry shows the raw ids rather than names.
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.SelectedVariable), this.SelectedVariable?.Id, activityToCompareWith.SelectedVariable?.Id, ArtefactCompareResultStatus.Changed);
            }
            if (this.CreateJobProcess?.Id != activityToCompareWith.CreateJobProcess?.Id)
            {
                // The ids decide whether there is a difference, but the names are what is shown.
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CreateJobProcess), this.CreateJobProcess.Name, activityToCompareWith.CreateJobProcess.Name, ArtefactCompareResultStatus.Changed);
            }

            // The input mappings are compared as a whole through
            // JsonConverter.CompareComplexValues, and a difference adds a single complex entry
            // tagged with both version numbers rather than one entry per mapping.
            if (!JsonConverter.CompareComplexValues(this.InputMappedVariables, activityToCompareWith?.InputMappedVariables))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.InitializationParameters), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
            }
        }

        /// <summary>
        /// Method to Convert Job InitEntry List object into XML Format
        /// </summary>
        /// <param name="existingXmlData">Xml Data from existing Xml Document</param>
        /// <param name="jobInitEntries">Xml Element to initiate entries</param>
        /// <param name="exportOptions">ProccesExportOptions</param>
        /// <returns>Job Init Entry in Xml Format</returns>
        private XmlElement ConvertJobInitEntryListToXML(XmlData existingXmlData, XmlElement jobInitEntries, ProcessExportOptions exportOptions)
        {
            // A null collection leaves the element empty. In process-document mode,
            // ConstructXmlForDocumentProcess writes names; in other modes, each mapping is written
            // with ids, the source type as a short and the source value, all using the invariant
            // culture.
            if (this.InputMappedVariables != null)
            {
                if (exportOptions.ProcessDocument)
                {
                    this.ConstructXmlForDocumentProcess(existingXmlData, jobInitEntries, exportOptions);
                }
                else
                {
                    // Each mapping's SourceVariable, TargetVariable and their identities are read
                    // directly, so all of them must be non-null.
                    foreach (VariableMapping inputEntry in this.InputMappedVariables)
                    {
                        var initParamXmlElement = existingXmlData.Document.CreateElement("initparam");

                        var initVarIdXmlElement = existingXmlData.Document.CreateElement("initvarid");
                        // The source id is written as initvarid and the target id as
                        // initdefaultvarid, the pairing that ConvertFromXml maps back.
                        initVarIdXmlElement.InnerText = Convert.ToString(inputEntry.SourceVariable.Identity.Id, CultureInfo.InvariantCulture);
                        initParamXmlElement.AppendChild(initVarIdXmlElement);

                        var initVarTypeXmlElement = existingXmlData.Document.CreateElement("initvartype");
                        initVarTypeXmlElement.InnerText = Convert.ToString((short)inputEntry.SourceVariable.VariableType, CultureInfo.InvariantCulture);
                        initParamXmlElement.AppendChild(initVarTypeXmlElement);

                        var initVarValueXmlElement = existingXmlData.Document.CreateElement("initvarvalue");
                        initVarValueXmlElement.InnerText = Convert.ToString(inputEntry.SourceVariable.Value, CultureInfo.InvariantCulture);
                        initParamXmlElement.AppendChild(initVarValueXmlElement);

                        var initDefaultVarIdXmlElement = existingXmlData.Document.CreateElement("initdefaultvarid");
                        initDefaultVarIdXmlElement.InnerText = Convert.ToString(inputEntry.TargetVariable.Identity.Id, CultureInfo.InvariantCulture);
                        initParamXmlElement.AppendChild(initDefaultVarIdXmlElement);

                        jobInitEntries.AppendChild(initParamXmlElement);
                    }
                }
            }

            return jobInitEntries;
        }

        /// <summary>
        /// Method to Convert Job OutputList object into XML Format.
        /// </summary>
        /// <param name="existingXmlData">Xml Data from existing Xml Document</param>
        /// <param name="jobOutputList">Xml Element to an Output</param>
        /// <returns>Job Output in Xml Format</returns>
        private XmlElement ConvertJobOutputListToXML(XmlData existingXmlData, XmlElement jobOutputList)
        {
            // A null collection yields an empty outputs element; ConvertFromXml reads back only
            // the two ids.
            if (this.OutputMappedVariables != null)
            {
                // Uses the same layout as the input entries: source id, source type as a short,
                // source value, then target id.
                foreach (VariableMapping outputMappedVariable in this.OutputMappedVariables)
                {
                    var outputXmlElement = existingXmlData.Document.CreateElement("output");

                    var outputVarXmlElement = existingXmlData.Document.CreateElement("outputvarid");
                    outputVarXmlElement.InnerText = Convert.ToString(outputMappedVariable.SourceVariable.Identity.Id, CultureInfo.InvariantCulture);
                    outputXmlElement.AppendChild(outputVarXmlElement);

                    var outputVarTypeXmlElement = existingXmlData.Document.CreateElement("outputvartype");
                    outputVarTypeXmlElement.InnerText = Convert.ToString((short)outputMappedVariable.SourceVariable.VariableType, CultureInfo.InvariantCulture);
                    outputXmlElement.AppendChild(outputVarTypeXmlElement);

                    var outputVarValueXmlElement = existingXmlData.Document.CreateElement("outputvarvalue");
                    outputVarValueXmlElement.InnerText = Convert.ToString(outputMappedVariable.SourceVariable.Value, CultureInfo.InvariantCulture);
                    outputXmlElement.AppendChild(outputVarValueXmlElement);

                    var outputSetToVarIdXmlElement = existingXmlData.Document.CreateElement("outputsettovarid");
                    outputSetToVarIdXmlElement.InnerText = Convert.ToString(outputMappedVariable.TargetVariable.Identity.Id, CultureInfo.InvariantCulture);
                    outputXmlElement.AppendChild(outputSetToVarIdXmlElement);

                    jobOutputList.AppendChild(outputXmlElement);
                }
            }

            return jobOutputList;
        }

        /// <summary>
        /// Handling create new job's job initialization parameter using variables to match respectively.
        /// </summary>
        /// <param name="existingXmlData">Xml Data from existing Xml Document</param>
        /// <param name="jobInitEntries">Xml Element to initiate entries</param>
        /// <param name="exportOptions">ProccesExportOptions</param>
        private void ConstructXmlForDocumentProcess(XmlData existingXmlData, XmlElement jobInitEntries, ProcessExportOptions exportOptions)
        {
            // The job process's variables are fetched once and used below to resolve source ids,
            // while target ids are resolved against exportOptions.AllProcessVariables.
            var processVariables = this.GetProcessVariablesForDocumentProcessPartialCompletion(this.CreateJobProcess);

            if (this.SelectedVariable != null && !string.IsNullOrWhiteSpace(this.SelectedVariable.Id))
            {
                // On a match, both Name and DisplayName of the activity's own SelectedVariable
                // take the found display name, which ConvertToXml then writes into varid; an
                // unknown id leaves them unchanged.
                var variableSummary = exportOptions.AllProcessVariables.Find(x => x.Identity.Id == this.SelectedVariable.Id);

                if (variableSummary != null)
                {
                    this.SelectedVariable.Name = this.SelectedVariable.DisplayName = variableSummary.Identity.DisplayName;
                }
            }

            foreach (var inputMappedVariable in this.InputMappedVariables)
            {
                var targetVariableSummary = exportOptions.AllProcessVariables.Find(x => x.Identity.Id == inputMappedVariable.TargetVariable.Identity.Id);

                if (targetVariableSummary != null)
                {
                    // A match replaces the whole target summary with the found one and copies its
                    // type onto the source, so exporting changes the activity's mappings in place.
                    inputMappedVariable.TargetVariable = targetVariableSummary;
                    inputMappedVariable.SourceVariable.VariableType = targetVariableSummary.VariableType;
                }

                var variable = processVariables.Find(x => x.Identity.Id == inputMappedVariable.SourceVariable.Identity.Id);
                if (variable != null)
                {
                    // A match in the job process replaces the source identity and sets its Name to
                    // the display name, which is what initvarid receives below; the source type
                    // then comes from that variable, replacing the type copied from the target.
                    inputMappedVariable.SourceVariable.Identity = variable.Identity;
                    inputMappedVariable.SourceVariable.Identity.Name = variable.Identity.DisplayName;
                    inputMappedVariable.SourceVariable.VariableType = variable.VariableType;
                }

                var initParamXmlElement = existingXmlData.Document.CreateElement("initparam");

                var initVarIdXmlElement = existingXmlData.Document.CreateElement("initvarid");
                // In this mode, initvarid and initdefaultvarid carry names instead of ids; when no
                // lookup matched, the names already on the identities are written.
                initVarIdXmlElement.InnerText = Convert.ToString(inputMappedVariable.SourceVariable.Identity.Name, CultureInfo.InvariantCulture);
                initParamXmlElement.AppendChild(initVarIdXmlElement);

                var initVarTypeXmlElement = existingXmlData.Document.CreateElement("initvartype");
                initVarTypeXmlElement.InnerText = Convert.ToString((short)inputMappedVariable.SourceVariable.VariableType, CultureInfo.InvariantCulture);
                initParamXmlElement.AppendChild(initVarTypeXmlElement);

                var initVarValueXmlElement = existingXmlData.Document.CreateElement("initvarvalue");
                initVarValueXmlElement.InnerText = Convert.ToString(inputMappedVariable.SourceVariable.Value, CultureInfo.InvariantCulture);
                initParamXmlElement.AppendChild(initVarValueXmlElement);

                var initDefaultVarIdXmlElement = existingXmlData.Document.CreateElement("initdefaultvarid");
                // The target name comes from the summary found in AllProcessVariables, or from the
                // existing target identity when nothing matched.
                initDefaultVarIdXmlElement.InnerText = Convert.ToString(inputMappedVariable.TargetVariable.Identity.Name, CultureInfo.InvariantCulture);
                initParamXmlElement.AppendChild(initDefaultVarIdXmlElement);

                jobInitEntries.AppendChild(initParamXmlElement);
            }
        }
    }
}
