/*
 * Models a workflow activity node that generates a PDF and, when PartialCompletion is true, also
 * carries create-new-job data: a target process, input and output variable mappings, a selected
 * variable, a job type and a reference type. The PDF metadata properties are not stored on the
 * node; they read and write a PdfActivitySettings object held in ActivitySettings, so that object
 * must exist before any of them is touched. The create-job data is persisted through a separate
 * CreateNewJobActivity that shares this node's Identity. It is written to XML as a
 * "createnewjobinfo" element whose outer XML goes to the base conversion through
 * ProcessExportOptions and is cleared afterwards. Validation and comparison cover the PDF profile,
 * the document variable, the metadata wrappers and the create-job data.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.XPath;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    /// <summary>
    /// Represnets a PDF Generation Activity.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "PDF", Justification = "PDF is ok")]
    [DataContract]
    public class PDFGenerationCaptureActivity : ActivityNode, IXmlConvertible
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PDFGenerationCaptureActivity"/> class. 	
        /// </summary>
        public PDFGenerationCaptureActivity()
        {
            // Sets the same defaults as the process constructor, so the casts in the PDF metadata
            // properties find a PdfActivitySettings from the start.
            Initialize();
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PDFGenerationCaptureActivity"/> class.
        /// </summary>
        /// <param name="process">The process summary that is associated with the node. A node must be associated with a process, no matter what.</param>
        public PDFGenerationCaptureActivity(ProcessSummary process)
            : base(process)
        {
            // These assignments repeat Initialize inline instead of calling it, so a new default
            // added to one place must also be added to the other.
            NodeType = NodeType.PDFGenerationActivity;
            ActivitySettings = new PdfActivitySettings();
            CreateJobProcess = new ProcessIdentity();
            InputMappedVariables = new VariableMappingCollection();
            OutputMappedVariables = new VariableMappingCollection();
            SelectedVariable = new VariableIdentity();
            NodeColorGroup = NodeColorGroup.AutomaticCapture;
        }

        #endregion

        #region Pulic/Internal Properties

        /// <summary>
        /// Gets or sets the Id of the PDF Generation Profile.
        /// </summary>       
        [DataMember]
        public PdfGenerationProfileIdentity PdfProfileId
        {
            get
            {
                // The hard cast throws InvalidCastException if ActivitySettings has been replaced
                // by any other settings type; every metadata property below depends on the same
                // cast.
                return ((PdfActivitySettings)ActivitySettings).PdfProfileId;
            }
            set
            {
                ((PdfActivitySettings)ActivitySettings).PdfProfileId = value;
            }
        }

        /// <summary>
        /// Gets or sets the Title of the output file in the PDF document created by the PDF Generation activity. The Title text can include
        /// the literals and variables resulting from the Document Processing activity or scan activity.
        /// </summary>       
        [DataMember]
        public string Title
        {
            get
            {
                // Title is a wrapper object; this property exposes only its PropertyValue, while
                // CompareConfigurationProperties compares the whole wrapper.
                return ((PdfActivitySettings)ActivitySettings).Title.PropertyValue;
            }
            set
            {
                ((PdfActivitySettings)ActivitySettings).Title.PropertyValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the Subject of the PDF document created by the PDF Generation activity. The Subjec text can include
        /// the literals and variables resulting from the Document Processing activity or scan activity.
        /// </summary>       
        [DataMember]
        public string Subject
        {
            get
            {
                return ((PdfActivitySettings)ActivitySettings).Subject.PropertyValue;
            }
            set
            {
                ((PdfActivitySettings)ActivitySettings).Subject.PropertyValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the Author of the PDF document created by the PDF Generation activity. The Author text can include
        /// the literals and variables resulting from the Document Processing activity or scan activity.
        /// </summary>       
        [DataMember]
        public string Author
        {
            get
            {
                return ((PdfActivitySettings)ActivitySettings).Author.PropertyValue;
            }
            set
            {
                ((PdfActivitySettings)ActivitySettings).Author.PropertyValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the Keywords of the PDF document created by the PDF Generation activity. The Keywords text can include
        /// the literals and variables resulting from the Document Processing activity or scan activity.
        /// </summary>       
        [DataMember]
        public string Keywords
        {
            get
            {
                return ((PdfActivitySettings)ActivitySettings).Keywords.PropertyValue;
            }
            set
            {
                ((PdfActivitySettings)ActivitySettings).Keywords.PropertyValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the Application of the PDF document created by the PDF Generation activity. The Application text can include
        /// the literals and variables resulting from the Document Processing activity or scan activity.
        /// </summary>       
        [DataMember]
        public string Application
        {
            get
            {
                return ((PdfActivitySettings)ActivitySettings).Application.PropertyValue;
            }
            set
            {
                ((PdfActivitySettings)ActivitySettings).Application.PropertyValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the Producer of the PDF document created by the PDF Generation activity. The Producer text can include
        /// the literals and variables resulting from the Document Processing activity or scan activity.
        /// </summary>       
        [DataMember]
        public string Producer
        {
            get
            {
                return ((PdfActivitySettings)ActivitySettings).Producer.PropertyValue;
            }
            set
            {
                ((PdfActivitySettings)ActivitySettings).Producer.PropertyValue = value;
            }
        }

        /// <summary>
        /// Gets or sets create new job process identity to create new child job.
        /// </summary>       
        [DataMember]
        public ProcessIdentity CreateJobProcess { get; set; }

        /// <summary>
        /// Gets or sets bottom input varables and
        /// </summary>       
        [DataMember]
        public VariableMappingCollection InputMappedVariables { get; set; }

        /// <summary>
        /// Gets or sets bottom output varables and
        /// </summary>
        [DataMember]
        public VariableMappingCollection OutputMappedVariables { get; set; }

        /// <summary>
        /// Gets or sets selected variable
        /// </summary>
        [DataMember]
        public VariableIdentity SelectedVariable { get; set; }

        /// <summary>
        /// Gets or sets type  of activity
        /// </summary>
        [DataMember]
        public CreateJobType CreateJobType { get; set; }

        /// <summary>
        /// Gets or sets refernce type
        /// </summary>
        [DataMember]
        public short ReferenceType { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the node data from the persistance store.
        /// </summary>
        public override void LoadFromRepository()
        {
            // The base load and GetCaptureActivity both run before PartialCompletion is checked,
            // so that flag and the capture settings are in place when the create-job data is
            // decided on.
            base.LoadFromRepository();

            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            activityRepository.GetCaptureActivity(this);

            if (PartialCompletion == true)
            {
                // A temporary CreateNewJobActivity keyed by this node's Identity is filled by the
                // repository; its collections and identities are then taken over by reference,
                // replacing the defaults set by Initialize.
                var createNewJobActivity = new CreateNewJobActivity(Process);
                createNewJobActivity.Identity = Identity;
                activityRepository.GetCreateNewJobActivity(createNewJobActivity);
                CreateJobProcess = createNewJobActivity.CreateJobProcess;
                InputMappedVariables = createNewJobActivity.InputMappedVariables;
                OutputMappedVariables = createNewJobActivity.OutputMappedVariables;
                SelectedVariable = createNewJobActivity.SelectedVariable;
                CreateJobType = createNewJobActivity.CreateJobType;
                ReferenceType = createNewJobActivity.ReferenceType;
            }
        }

        /// <summary>
        /// Saves the node data to the persistance store.
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();

            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            // AddCaptureActivity returns the stored identity, which replaces Identity here; the
            // create-job record below is keyed by this returned value, so the order of the two
            // saves matters.
            Identity = activityRepository.AddCaptureActivity(this); 
            
            // A partially completing node with no target process Id (null or empty) saves no
            // create-job record at all.
            if(PartialCompletion == true && !String.IsNullOrEmpty(CreateJobProcess.Id))
            {
                // The create-job values are copied onto a separate CreateNewJobActivity because
                // the repository stores them through that type rather than through this node.
                var createNewJobActivity = new CreateNewJobActivity(Process);
                createNewJobActivity.Identity = Identity;
                createNewJobActivity.CreateJobProcess = CreateJobProcess;
                createNewJobActivity.InputMappedVariables = InputMappedVariables;
                createNewJobActivity.OutputMappedVariables = OutputMappedVariables;
                createNewJobActivity.SelectedVariable = SelectedVariable;
                createNewJobActivity.CreateJobType = CreateJobType;
                createNewJobActivity.ReferenceType = ReferenceType;
                activityRepository.AddCreateNewJobActivity(createNewJobActivity);
            }
        }

        /// <summary>
        /// Converts from the provided XML data to the actual object data
        /// </summary>
        /// <param name="xmlData">The XML data representation relevant to this object type.</param>
        /// <param name="converterFilter">The filter that is passed into all XmlConverter derivatives during a conversion operation on Xml.</param>
        /// <returns>An arbitrary object that is particular to this type.</returns>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // activitydata is selected before the base conversion and handed to SetSettingsXml,
            // which applies the settings part of the node XML.
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            XPathNavigator activityDataNav = xmlData.XmlNode.SelectSingleNode("activitydata");

            base.ConvertFromXml(xmlData, converterFilter);
            SetSettingsXml(activityDataNav);

            // PartialCompletion is read only after the base conversion and settings have been
            // applied from the XML.
            if (PartialCompletion == true)
            {
                // A fresh identity replaces any earlier one, so if "cnjprocessid" is absent the Id
                // stays unset rather than keeping an old value.
                CreateJobProcess = new ProcessIdentity();
                XPathNavigator createJobNav = activityDataNav.SelectSingleNode("createnewjobinfo");

                XPathNavigator cnjProcessidNav = createJobNav.SelectSingleNode("cnjprocessid");
                if (cnjProcessidNav != null)
                {
                    CreateJobProcess.Id = cnjProcessidNav.Value;
                }

                XPathNavigator jobTypeNav = createJobNav.SelectSingleNode("jobtype");
                if (jobTypeNav != null)
                {
                    // ValueAsInt parses the text as an integer and throws FormatException on
                    // non-numeric content; for example "2" becomes (CreateJobType)2 with no check
                    // that the enum defines it.
                    CreateJobType = (CreateJobType)jobTypeNav.ValueAsInt;
                }

                XPathNavigator refTypeNav = createJobNav.SelectSingleNode("reftype");
                if (refTypeNav != null)
                {
                    // Parsed with the invariant culture; text outside the short range, such as
                    // "70000", throws OverflowException.
                    ReferenceType = Convert.ToInt16(refTypeNav.Value, CultureInfo.InvariantCulture);
                }

                XPathNavigator varIdNav = createJobNav.SelectSingleNode("varid");
                if (varIdNav != null)
                {
                    // Only the Id is restored here; the Name stays unset until something else
                    // fills it.
                    SelectedVariable = new VariableIdentity();
                    SelectedVariable.Id = varIdNav.Value;
                }

                XPathNavigator initParamsNav = createJobNav.SelectSingleNode("initparams");
                if (initParamsNav != null)
                {
                    // Each "initparam" element becomes one mapping appended to
                    // InputMappedVariables; the collection is not cleared first, so entries
                    // already present stay.
                    XPathNodeIterator initParamNodeIterator = initParamsNav.Select("initparam");

                    while (initParamNodeIterator.MoveNext())
                    {
                        // Both sides get empty identities up front, so a missing child element
                        // leaves that Id unset instead of leaving a null summary or identity
                        // behind.
                        var variableMapping = new VariableMapping();
                        variableMapping.SourceVariable = new VariableSummary();
                        variableMapping.SourceVariable.Identity = new VariableIdentity();
                        variableMapping.TargetVariable = new VariableSummary();
                        variableMapping.TargetVariable.Identity = new VariableIdentity();

                        XPathNavigator initDefaultVarIdNav = initParamNodeIterator.Current.SelectSingleNode("initdefaultvarid");
                        if (initDefaultVarIdNav != null)
                        {
                            // "initdefaultvarid" fills the target side and "initvarid" the source
                            // side, matching how ConvertJobInitEntryListToXML writes them.
                            variableMapping.TargetVariable.Identity.Id = initDefaultVarIdNav.Value;
                        }

                        XPathNavigator initVarIdNav = initParamNodeIterator.Current.SelectSingleNode("initvarid");
                        if (initVarIdNav != null)
                        {
                            variableMapping.SourceVariable.Identity.Id = initVarIdNav.Value;
                        }

                        InputMappedVariables.Add(variableMapping);
                    }
                }

                // outputvarid fills the source side and outputsettovarid the target side, as
                // ConvertJobOutputListToXML writes them.
                XPathNavigator outputsNav = createJobNav.SelectSingleNode("outputs");
                if (outputsNav != null)
                {
                    // Each "output" element becomes one mapping appended to OutputMappedVariables,
                    // built the same way as the input mappings above.
                    XPathNodeIterator outputNodeIterator = outputsNav.Select("output");
                    while (outputNodeIterator.MoveNext())
                    {
                        var variableMapping = new VariableMapping();
                        variableMapping.SourceVariable = new VariableSummary();
                        variableMapping.SourceVariable.Identity = new VariableIdentity();
                        variableMapping.TargetVariable = new VariableSummary();
                        variableMapping.TargetVariable.Identity = new VariableIdentity();

                        XPathNavigator outputVarIdNav = outputNodeIterator.Current.SelectSingleNode("outputvarid");
                        if (outputVarIdNav != null)
                        {
                            variableMapping.SourceVariable.Identity.Id = outputVarIdNav.Value;
                        }

                        XPathNavigator outputSetToVarIdNav = outputNodeIterator.Current.SelectSingleNode("outputsettovarid");
                        if (outputSetToVarIdNav != null)
                        {
                            variableMapping.TargetVariable.Identity.Id = outputSetToVarIdNav.Value;
                        }

                        OutputMappedVariables.Add(variableMapping);
                    }
                }
            }

            // The result is carried by the changes made to this instance; the returned object is
            // always null.
            return null;
        }

        /// <summary>
        /// Converts the provided object to its XML representation
        /// </summary>
        /// <param name="existingXmlData">The already existing XmlData.</param>
        /// <param name="options">Any arbitrary, non-type-specific options for conversion.</param>
        /// <returns>The resultant XmlData</returns>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // options is cast directly, so it must be a ProcessExportOptions; it is dereferenced
            // after the base call whether or not PartialCompletion is true.
            ProcessExportOptions processExportOptions = (ProcessExportOptions)options;

            if (PartialCompletion == true)
            {
                // The element is created with the target document but never attached to it; only
                // its outer XML is used, through the export options.
                XmlElement createNewJobInfoElem = existingXmlData.Document.CreateElement("createnewjobinfo");

                XmlElement cnjProcessidElem = existingXmlData.Document.CreateElement("cnjprocessid");
                cnjProcessidElem.InnerText = CreateJobProcess.Id;
                createNewJobInfoElem.AppendChild(cnjProcessidElem);

                // In document-export mode the target process name is also written, looked up from
                // the process repository by CreateJobProcess.Id.
                if (processExportOptions.ProcessDocument)
                {
                    XmlElement cnjProcessnameElem = existingXmlData.Document.CreateElement("cnjprocessname");
                    IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                    cnjProcessnameElem.InnerText = processRepository.GetProcessNameUsingId(CreateJobProcess.Id);
                    createNewJobInfoElem.AppendChild(cnjProcessnameElem);
                }
                
                XmlElement jobInitEntriesElem = existingXmlData.Document.CreateElement("initparams");
                // The helper appends children to the element it receives and returns that same
                // element, so the reassignment keeps the same reference.
                jobInitEntriesElem = ConvertJobInitEntryListToXML(existingXmlData, jobInitEntriesElem, processExportOptions);
                createNewJobInfoElem.AppendChild(jobInitEntriesElem);

                XmlElement outputListElem = existingXmlData.Document.CreateElement("outputs");
                outputListElem = ConvertJobOutputListToXML(existingXmlData, outputListElem);
                createNewJobInfoElem.AppendChild(outputListElem);

                // "varid" is always written; it stays empty when SelectedVariable is null and
                // otherwise holds the Name in document-export mode or the Id otherwise.
                XmlElement varIdElem = existingXmlData.Document.CreateElement("varid");

                // In document-export mode SelectedVariable.Name was filled moments earlier by
                // ConstructXmlForDocumentProcess inside ConvertJobInitEntryListToXML, which is why
                // the input mappings are converted before this element is built.
                if (SelectedVariable != null)
                {
                    if (processExportOptions.ProcessDocument)
                    {
                        varIdElem.InnerText = SelectedVariable.Name;
                    }
                    else
                    {
                        varIdElem.InnerText = SelectedVariable.Id;
                    }
                }

                createNewJobInfoElem.AppendChild(varIdElem);

                XmlElement jobTypeElem = existingXmlData.Document.CreateElement("jobtype");
                // The enum is written as its numeric value, for example a CreateJobType of 1
                // becomes the text "1", which ConvertFromXml reads back with ValueAsInt.
                jobTypeElem.InnerText = Convert.ToString((short)CreateJobType, CultureInfo.InvariantCulture);
                createNewJobInfoElem.AppendChild(jobTypeElem);

                XmlElement refTypeElem = existingXmlData.Document.CreateElement("reftype");
                refTypeElem.InnerText = Convert.ToString(ReferenceType, CultureInfo.InvariantCulture);
                createNewJobInfoElem.AppendChild(refTypeElem);

                // The create-job XML is handed over through the shared options object before the
                // base conversion runs.
                processExportOptions.CreateNewJobActivityXml = createNewJobInfoElem.OuterXml;
            }

            base.ConvertToXml(existingXmlData, options);
            // Reset after the base call, so a later node converted with the same options object
            // does not pick up this activity's create-job XML.
            processExportOptions.CreateNewJobActivityXml = string.Empty;

            return existingXmlData;
        }

        /// <summary>
        /// Validates this instance and returns the errors found in the provided <paramref name="errorsList"/>
        /// </summary>
        /// <param name="errorsList">Errors found are added to this.</param>
        /// <param name="secureServerVariables">The secure server variables.</param>
        /// <param name="caseVariables">The case variables.</param>
        /// <param name="processVariables">The process variables.</param>
        /// <param name="overwrite">The flag indicates whether the validations are performed for overwrite.</param>
        /// <param name="isSecureVariableUsedInactivity">The flag indicates whether any of the variables used is a secure server variable.</param>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            // Base validation runs first; the checks below only add more messages to the same
            // errorsList and do not stop at the first error.
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            PdfGenerationProfileIdentity pdfGenProfile = ((PdfActivitySettings)ActivitySettings).PdfProfileId;

            // Error messages are formatted with the node's Identity.Name so the user can tell
            // which activity failed.
            if (!ValidateCaptureActivityDocumentVariable(caseVariables, processVariables))
            {
                string errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ErrorCatalog.VariableNotFoundInWorkflow), Identity.Name);
                errorsList.Add(errorMessage);
            }

            // A profile counts as missing when the identity is null or its Name is null or empty;
            // the Id is not checked here.
            if (pdfGenProfile == null || string.IsNullOrEmpty(pdfGenProfile.Name))
            {
                string errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ErrorCatalog.NoPDFGenerationProfileSelected), Identity.Name);
                errorsList.Add(errorMessage);
            }

            if (PartialCompletion == true)
            {
                // Create-job data is validated only for partially completing nodes, and the input
                // mappings are passed on after that validation.
                ValidatePartialCompletionCreateNewJobNodeData(errorsList, CreateJobType, SelectedVariable, CreateJobProcess);
                AddDocumentOutputVariableForPartialCompletion(caseVariables, processVariables, InputMappedVariables);
            }
        }

        /// <summary>
        /// Compares the artefact to the artefact compareTo variable and returns a compare result with the specified CompareLevel.
        /// </summary>
        /// <param name="nodeCompareInfo">Instance of the NodeCompareInfo class used for comparison</param>
        /// <returns>ArtefactCompareResult</returns>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

           // The base comparison result is always returned; PDF-specific properties are added to
           // it only when the other node is also a PDFGenerationCaptureActivity.
           ArtefactCompareResult results = base.CompareWith(nodeCompareInfo);
           var activityToCompareWith = nodeCompareInfo.NodeToCompareWith as PDFGenerationCaptureActivity;
           if (activityToCompareWith != null)
           {
               CompareConfigurationProperties(ref results, activityToCompareWith, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith,  nodeCompareInfo.AllVariables, nodeCompareInfo.AllVariablesToCompareWith);
           }

            return results;
        }

        /// <summary>
        /// Called from the parameterless constructor and from OnDeserializing; ActivitySettings
        /// must be set before any metadata property setter runs, because each one casts it.
        /// </summary>
        private void Initialize()
        {
            NodeType = NodeType.PDFGenerationActivity;
            ActivitySettings = new PdfActivitySettings();
            CreateJobProcess = new ProcessIdentity();
            InputMappedVariables = new VariableMappingCollection();
            OutputMappedVariables = new VariableMappingCollection();
            SelectedVariable = new VariableIdentity();
            NodeColorGroup = NodeColorGroup.AutomaticCapture;
        }

        #endregion

        #region Private methods
        /// <summary>
        /// OnDeserializing method
        /// </summary>
        /// <param name="context">Serialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContract deserialization does not run constructors, so without this call the
            // DataMember setters for Title and the other metadata properties would cast a missing
            // ActivitySettings.
            Initialize();
        }

        /// <summary>
        /// Compares its own properties with the properties of the specified activity and updates the specified ArtefactCompareResult
        /// </summary>
        /// <param name="properties">ArtefactCompareResult</param>
        /// <param name="activityToCompareWith">PDFGenerationCaptureActivity</param>
        /// <param name="version">The Version of workflow.</param>
        /// <param name="versionToCompareWith">The VersionToCompareWith of workflow.</param>
        /// <param name="allVariables">The Version of workflow Variables.</param>
        /// <param name="allVariablesToCompareWith">The VersionToCompareWith of workflow Variables.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private void CompareConfigurationProperties(ref ArtefactCompareResult properties, PDFGenerationCaptureActivity activityToCompareWith, double version, double versionToCompareWith, VariableCollection allVariables, VariableCollection allVariablesToCompareWith)
        {
            // The as casts give null when either node's settings are not PdfActivitySettings; the
            // property comparisons below read them without checking.
            var list = this.ActivitySettings as PdfActivitySettings;
            var listToCompareWith = activityToCompareWith.ActivitySettings as PdfActivitySettings;

            var thisInputVariable = new Variable();
            var activityToCompareWithInputVariable = new Variable();
            // Each side's input document or folder variable is looked up in its own version's
            // variable collection, so the same Id can resolve to different names in the two
            // versions.
            thisInputVariable = allVariables.FindDocumentOrFolderVariable(InputVariables);
            activityToCompareWithInputVariable = allVariablesToCompareWith.FindDocumentOrFolderVariable(activityToCompareWith.InputVariables);
            // Either lookup may return null, so Identity is read null-safely. A change is detected
            // by Id but reported with Names.
            if (thisInputVariable?.Identity.Id != activityToCompareWithInputVariable?.Identity.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.DOCUMENT_IDENTITY), thisInputVariable?.Identity.Name, activityToCompareWithInputVariable?.Identity.Name, ArtefactCompareResultStatus.Changed);
            }

            // The profile counts as changed by Id and is reported with both Names.
            if (PdfProfileId.Id != activityToCompareWith.PdfProfileId.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PDFGENERATION_PROFILE), PdfProfileId.Name, activityToCompareWith.PdfProfileId.Name, ArtefactCompareResultStatus.Changed);
            }

            // These settings values are compared directly and reported with both values.
            if (list.MergePagePdfData != listToCompareWith.MergePagePdfData)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.MERGEPAGEPDFDATA), list.MergePagePdfData, listToCompareWith.MergePagePdfData, ArtefactCompareResultStatus.Changed);
            }

            if (list.RetainOriginalPdfMetadata != listToCompareWith.RetainOriginalPdfMetadata)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.RETAIN_ORIGINALPDFMETADATA), list.RetainOriginalPdfMetadata, listToCompareWith.RetainOriginalPdfMetadata, ArtefactCompareResultStatus.Changed);
            }

            if (list.DeletePagePdfDataOnSuccess != listToCompareWith.DeletePagePdfDataOnSuccess)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.DELETE_PAGEPDFDATAONSUCCESS), list.DeletePagePdfDataOnSuccess, listToCompareWith.DeletePagePdfDataOnSuccess, ArtefactCompareResultStatus.Changed);
            }

            // The metadata wrappers are compared as whole complex values rather than by
            // PropertyValue alone; only a changed marker with the two versions is recorded, not
            // the old and new texts.
            if (!JsonConverter.CompareComplexValues(list.Title, listToCompareWith.Title))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.TITLE), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(list.Author, listToCompareWith.Author))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.AUTHOR), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(list.Subject, listToCompareWith.Subject))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.SUBJECT), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(list.Keywords, listToCompareWith.Keywords))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.KEYWORDS), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(list.Application, listToCompareWith.Application))
            {
                // Application and Producer use nameof as their label, so the label is the literal
                // property name rather than a string from the Strings lookup used elsewhere.
                properties.ChildArtefacts.AddComplexComparisonProperty(nameof(Application), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(list.Producer, listToCompareWith.Producer))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(nameof(Producer), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
            }

            // PartialCompletion is compared even though the create-job properties below are
            // compared whether it is set or not.
            if (PartialCompletion != activityToCompareWith.PartialCompletion)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PARTIAL_COMPLETION), PartialCompletion, activityToCompareWith.PartialCompletion, ArtefactCompareResultStatus.Changed);
            }

            if (CreateJobType != activityToCompareWith.CreateJobType)
            {
                // The job types are reported by their enum descriptions, not their numeric values.
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CREATE_JOB_TYPE), EnumDescriptor.GetDescription(CreateJobType), EnumDescriptor.GetDescription(activityToCompareWith.CreateJobType), ArtefactCompareResultStatus.Changed);
            }

            // Null-safe on both sides; if both selected variables are null the Ids are equal and
            // nothing is reported.
            if (SelectedVariable?.Id != activityToCompareWith.SelectedVariable?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.SELECTED_VARIABLE), SelectedVariable?.Id, activityToCompareWith.SelectedVariable?.Id, ArtefactCompareResultStatus.Changed);
            }

            // The target process counts as changed by Id but is reported with both Names.
            if (CreateJobProcess.Id != activityToCompareWith.CreateJobProcess.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CREATE_JOB_PROCESS), CreateJobProcess.Name, activityToCompareWith.CreateJobProcess.Name, ArtefactCompareResultStatus.Changed);
            }

			// The input mappings are compared as whole complex values and recorded only as
			// changed, with the two versions.
			if (!JsonConverter.CompareComplexValues(InputMappedVariables, activityToCompareWith?.InputMappedVariables))
			{
				properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.INPUT_MAPPINGS), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
			}
		}

        /// <summary>
        /// Converts the JobInitEntryList to XmlElement 
        /// </summary>
        /// <param name="existingXmlData">The already existing XmlData.</param>
        /// <param name="jobInitEntries">Job init entries.</param>
        /// <param name="exportOptions">The export options.</param>
        /// <returns>XmlData</returns>
        private XmlElement ConvertJobInitEntryListToXML(XmlData existingXmlData, XmlElement jobInitEntries, ProcessExportOptions exportOptions)
        {
            // A null mapping collection leaves the "initparams" element empty but still present.
            if (this.InputMappedVariables != null)
            {
                // Document-export mode writes names instead of Ids and resolves them through
                // ConstructXmlForDocumentProcess.
                if (exportOptions.ProcessDocument)
                {
                    ConstructXmlForDocumentProcess(existingXmlData, jobInitEntries, exportOptions);
                }
                else
                {
                    foreach (VariableMapping jobInitEntry in this.InputMappedVariables)
                    {
                        XmlElement initParamElem = existingXmlData.Document.CreateElement("initparam");

                        XmlElement initVarIdElem = existingXmlData.Document.CreateElement("initvarid");
                        // Outside document-export mode the raw Ids are written, which
                        // ConvertFromXml reads back into the same source and target sides.
                        initVarIdElem.InnerText = Convert.ToString(jobInitEntry.SourceVariable.Identity.Id, CultureInfo.InvariantCulture);
                        initParamElem.AppendChild(initVarIdElem);

                        XmlElement initVarName = existingXmlData.Document.CreateElement("initvartype");
                        // The variable type is written as its numeric short value.
                        initVarName.InnerText = Convert.ToString((short)jobInitEntry.SourceVariable.VariableType, CultureInfo.InvariantCulture);
                        initParamElem.AppendChild(initVarName);

                        XmlElement initVarValue = existingXmlData.Document.CreateElement("initvarvalue");
                        // Convert.ToString turns a null value into an empty string, so every
                        // "initparam" has all four children.
                        initVarValue.InnerText = Convert.ToString(jobInitEntry.SourceVariable.Value, CultureInfo.InvariantCulture);
                        initParamElem.AppendChild(initVarValue);

                        XmlElement initDefaultVarIdElem = existingXmlData.Document.CreateElement("initdefaultvarid");
                        initDefaultVarIdElem.InnerText = Convert.ToString(jobInitEntry.TargetVariable.Identity.Id, CultureInfo.InvariantCulture);
                        initParamElem.AppendChild(initDefaultVarIdElem);

                        jobInitEntries.AppendChild(initParamElem);
                    }
                }
            }

            // Returns the element it was given, now holding one "initparam" per mapping.
            return jobInitEntries;
        }

        /// <summary>
        /// Converts the JobOutputList to XmlElement 
        /// </summary>
        /// <param name="existingXmlData">The already existing XmlData.</param>
        /// <param name="jobOutputList">Job output list.</param>
        /// <returns>XmlData</returns>
        private XmlElement ConvertJobOutputListToXML(XmlData existingXmlData, XmlElement jobOutputList)
        {
            // A null collection leaves "outputs" empty; unlike the input mappings, outputs are
            // written with Ids in every export mode.
            if (this.OutputMappedVariables != null)
            {
                foreach (VariableMapping jobOutput in this.OutputMappedVariables)
                {
                    XmlElement outputElem = existingXmlData.Document.CreateElement("output");

                    XmlElement outputVarIdElem = existingXmlData.Document.CreateElement("outputvarid");
                    outputVarIdElem.InnerText = Convert.ToString(jobOutput.SourceVariable.Identity.Id, CultureInfo.InvariantCulture);
                    outputElem.AppendChild(outputVarIdElem);

                    XmlElement outputVarType = existingXmlData.Document.CreateElement("outputvartype");
                    outputVarType.InnerText = Convert.ToString((short)jobOutput.SourceVariable.VariableType, CultureInfo.InvariantCulture);
                    outputElem.AppendChild(outputVarType);

                    XmlElement outVarValue = existingXmlData.Document.CreateElement("outputvarvalue");
                    outVarValue.InnerText = Convert.ToString(jobOutput.SourceVariable.Value, CultureInfo.InvariantCulture);
                    outputElem.AppendChild(outVarValue);

                    XmlElement outputsettoVarIdElem = existingXmlData.Document.CreateElement("outputsettovarid");
                    outputsettoVarIdElem.InnerText = Convert.ToString(jobOutput.TargetVariable.Identity.Id, CultureInfo.InvariantCulture);
                    outputElem.AppendChild(outputsettoVarIdElem);

                    jobOutputList.AppendChild(outputElem);
                }
            }
            // Returns the element it was given, now holding one "output" per mapping.
            return jobOutputList;
        }

        /// <summary>
        /// Construct Xml for Document process
        /// </summary>
        /// <param name="existingXmlData">Currently imported xml data</param>
        /// <param name="jobInitEntries">Init Entries to construct xml</param>
        /// <param name="exportOptions">Export options aggregates several options for the export.</param>
        private void ConstructXmlForDocumentProcess(XmlData existingXmlData, XmlElement jobInitEntries, ProcessExportOptions exportOptions)
        {
            // Source variables are resolved against the variables fetched for CreateJobProcess,
            // while targets and the selected variable are resolved against
            // exportOptions.AllProcessVariables.
            VariableCollection allVariables = GetProcessVariablesForDocumentProcessPartialCompletion(CreateJobProcess);

            // The selected variable's Name and DisplayName are both overwritten with the found
            // display name; ConvertToXml then writes that Name into "varid".
            if (this.SelectedVariable != null && !string.IsNullOrWhiteSpace(SelectedVariable.Id))
            {
                VariableSummary varSummary = exportOptions.AllProcessVariables.Find(x => x.Identity.Id == this.SelectedVariable.Id);
                if (varSummary != null)
                {
                    this.SelectedVariable.Name = this.SelectedVariable.DisplayName = varSummary.Identity.DisplayName;
                }
            }

            // The mappings are changed in place, so after a document export the node keeps the
            // resolved summaries, types and names.
            foreach (VariableMapping jobInitEntry in this.InputMappedVariables)
            {
                // When found, the whole target summary is replaced and its type is copied to the
                // source as a first guess.
                VariableSummary target = exportOptions.AllProcessVariables.Find(x => x.Identity.Id == jobInitEntry.TargetVariable.Identity.Id);
                if (target != null)
                {
                    jobInitEntry.TargetVariable = target;
                    jobInitEntry.SourceVariable.VariableType = target.VariableType;
                }

                // When the source is also found, its own type overrides the one copied from the
                // target; for example a target of type A and a source of type B write type B.
                Variable source = allVariables.Find(x => x.Identity.Id == jobInitEntry.SourceVariable.Identity.Id);
                if (source != null)
                {
                    jobInitEntry.SourceVariable.Identity = source.Identity;
                    // The source Name is replaced by its DisplayName, which is the text written to
                    // "initvarid" below.
                    jobInitEntry.SourceVariable.Identity.Name = source.Identity.DisplayName;
                    jobInitEntry.SourceVariable.VariableType = source.VariableType;
                }

                XmlElement initParamElem = existingXmlData.Document.CreateElement("initparam");

                XmlElement initVarIdElem = existingXmlData.Document.CreateElement("initvarid");
                // Names rather than Ids are written here; an unresolved mapping writes whatever
                // Name it already had, possibly an empty string.
                initVarIdElem.InnerText = Convert.ToString(jobInitEntry.SourceVariable.Identity.Name, CultureInfo.InvariantCulture);
                initParamElem.AppendChild(initVarIdElem);

                XmlElement initVarName = existingXmlData.Document.CreateElement("initvartype");
                initVarName.InnerText = Convert.ToString((short)jobInitEntry.SourceVariable.VariableType, CultureInfo.InvariantCulture);
                initParamElem.AppendChild(initVarName);

                XmlElement initVarValue = existingXmlData.Document.CreateElement("initvarvalue");
                initVarValue.InnerText = Convert.ToString(jobInitEntry.SourceVariable.Value, CultureInfo.InvariantCulture);
                initParamElem.AppendChild(initVarValue);

                XmlElement initDefaultVarIdElem = existingXmlData.Document.CreateElement("initdefaultvarid");
                // The target is written by Name, filled from AllProcessVariables when the lookup
                // above found it.
                initDefaultVarIdElem.InnerText = Convert.ToString(jobInitEntry.TargetVariable.Identity.Name, CultureInfo.InvariantCulture);
                initParamElem.AppendChild(initDefaultVarIdElem);

                jobInitEntries.AppendChild(initParamElem);
            }
        }

        #endregion
    }
}
