/*
 * Holds the settings of an activity that creates a job in a chosen process, or in a process named
 * by a variable, and maps variables into and out of that job. The state lives in data-contract
 * properties. LoadFromRepository and SaveToRepository move it through the activity repository.
 * ConvertToXml and ConvertFromXml write and read a "createnewjobinfo" element. ConvertToXml does
 * not append that element to the document itself: it puts the element's outer XML on the export
 * options for the duration of base.ConvertToXml and clears it afterwards. Validate and CompareWith
 * work on the same properties, reporting missing selections and differences against another node.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>   CreateNewJobActivity Definition. </summary>
    [DataContract]
    public class CreateNewJobActivity : ActivityNode, IXmlConvertible
    {
        #region Constructors

        /// <summary>   Initializes a new instance of the CreateNewJobActivity class. </summary>
        public CreateNewJobActivity()
        {
            // Initialize sets the same defaults as the process constructor, so CreateJobProcess
            // and both mapping collections start non-null. ConvertFromXml relies on this, because
            // it calls Add on the collections without creating them.
            Initialize();
        }

        /// <summary>   Initializes a new instance of the CreateNewJobActivity class. </summary>
        /// <param name="process">  The process. </param>
        public CreateNewJobActivity(ProcessSummary process)
            : base(process) 
        {
            // These defaults mirror Initialize, which is not called on this path. Any default
            // added to one must also be added to the other, or the two constructors will produce
            // differently initialised objects.
            this.CreateJobProcess = new ProcessIdentity();
            this.InputMappedVariables = new VariableMappingCollection();
            this.OutputMappedVariables = new VariableMappingCollection();
            this.NodeType = NodeType.CreateNewJobActivity;
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
            this.ActivitySettings = new CNJActivitySettings();
        }
        #endregion Constructors

        #region Public Properties

        /// <summary>   Gets or sets the process of the job to create. </summary>
        /// <value> The create job process. </value>
        [DataMember]
        public ProcessIdentity CreateJobProcess { get; set; }

        /// <summary>   Gets or sets the input mapped variables. </summary>
        /// <value> The input mapped variables. </value>
        [DataMember]
        public VariableMappingCollection InputMappedVariables { get; set; }

        /// <summary>   Gets or sets the output mapped variables. </summary>
        /// <value> The outptut mapped variables. </value>
        [DataMember]
        public VariableMappingCollection OutputMappedVariables { get; set; }

        /// <summary>   Gets or sets the selected variable reference. </summary>
        /// <value> The selected variable reference. </value>
        [DataMember]
        public VariableIdentity SelectedVariable { get; set; }

        /// <summary>   Gets or sets a value indicating whether this activity uses a dynamic process. </summary>
        /// <value> true if this activity uses a dynamic process, false if not. </value>
        [DataMember]
        public bool IsDynamicProcess { get; set; }

        /// <summary>   Gets or sets the create job process Id variable. </summary>
        /// <value> The create job process Id variable. </value>
        [DataMember]
        public VariableIdentity CreateJobProcessIdVariable { get; set; }

        /// <summary>   Gets or sets the create job process name variable. </summary>
        /// <value> The create job process name variable. </value>
        [DataMember]
        public VariableIdentity CreateJobProcessNameVariable { get; set; }

        /// <summary>   Gets or sets the type of the create job. </summary>
        /// <value> Type of the create job. </value>
        [DataMember]
        public CreateJobType CreateJobType { get; set; }

        /// <summary>   Gets or sets Type of the reference. </summary>
        /// <value> Type of the reference. </value>
        [DataMember]
        public short ReferenceType { get; set; }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The base loads the common node data first. The repository then fills this object's
        /// create-job fields in place, and the return value of that call is not used.
        /// </summary>
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
            RepositoryFactory.CreateActivityRepository().GetCreateNewJobActivity((CreateNewJobActivity)this);
            // An empty Guid as process id means no process is selected
            if ((this.CreateJobProcess != null) && (!string.IsNullOrEmpty(this.CreateJobProcess.Id)))
            {
                // A loaded id that equals Guid.Empty's string form is treated as "no process".
                // CreateJobProcess is then set to null, so Validate reports the missing process
                // and ConvertToXml writes an empty cnjprocessid. The test is an exact string
                // comparison against Guid.ToString() output.
                Guid guid = Guid.Empty;
                if (guid.ToString() == this.CreateJobProcess.Id)
                {
                    this.CreateJobProcess=null;

                }
            }
        }

        /// <summary>
        /// The base saves first. AddCreateNewJobActivity then stores the create-job fields, and the
        /// identity it returns replaces Identity.
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            this.Identity = activityRepository.AddCreateNewJobActivity((CreateNewJobActivity)this);
        }
        
        #region IXmlConvertible implementation

        /// <summary>
        /// Each child of createnewjobinfo is optional. An absent element leaves the current value
        /// unchanged, except CreateJobProcess, which is always replaced by a fresh identity before
        /// reading. The method always returns null, because the result is this instance's updated
        /// state. Mappings are appended to the existing collections, not replacing them, so reading
        /// XML twice into one object duplicates the entries.
        /// </summary>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            base.ConvertFromXml(xmlData, converterFilter);

            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            this.CreateJobProcess = new ProcessIdentity();

            // If activitydata or createnewjobinfo is absent, one of these lookups returns null and
            // the next call on it throws a NullReferenceException.
            XPathNavigator nav = xmlData.XmlNode.SelectSingleNode("activitydata").SelectSingleNode("createnewjobinfo");
            XPathNavigator navTemp = nav.SelectSingleNode("cnjprocessid");
            if (navTemp != null)
            {
                this.CreateJobProcess.Id = navTemp.Value;
            }

            navTemp = nav.SelectSingleNode("jobtype");
            if (navTemp != null)
            {
                // ValueAsInt throws on non-integer text. The cast to CreateJobType does not check
                // that the number matches a defined member.
                this.CreateJobType = (CreateJobType)navTemp.ValueAsInt;
            }

            navTemp = nav.SelectSingleNode("reftype");
            if (navTemp != null)
            {
                // The conversion uses the invariant culture. Empty text throws a FormatException,
                // and text outside the short range (-32768 to 32767) throws an OverflowException.
                this.ReferenceType = Convert.ToInt16(navTemp.Value, CultureInfo.InvariantCulture);
            }

            navTemp = nav.SelectSingleNode("varid");
            if (navTemp != null)
            {
                // SelectedVariable is created only when varid is present. ConvertToXml always
                // writes varid, so an exported and re-read activity has a non-null
                // SelectedVariable whose id may be empty, which Validate treats as "not selected".
                this.SelectedVariable = new VariableIdentity();
                this.SelectedVariable.Id = navTemp.Value;
            }

            //Get Job Init Entries
            
            XPathNavigator reqIn = nav.SelectSingleNode("initparams");
            if (reqIn != null)
            {
                // Each initparam becomes one mapping, in document order.
                XPathNodeIterator itParams = reqIn.Select("initparam");
                while (itParams.MoveNext())
                {
                    // Create a new variable mapping structure
                    VariableMapping mapping = new VariableMapping();
                    // Both sides get empty identities up front, so the id assignments below never
                    // dereference null, even when the matching element is missing.
                    mapping.SourceVariable = new VariableSummary();
                    mapping.SourceVariable.Identity = new VariableIdentity();
                    mapping.TargetVariable = new VariableSummary();
                    mapping.TargetVariable.Identity = new VariableIdentity();
                    

                    // initdefaultvarid fills the target side and initvarid fills the source side.
                    // This mirrors ConvertJobInitEntryListToXML, which writes the source id as
                    // initvarid and the target id as initdefaultvarid.
                    XPathNavigator nodetmp = itParams.Current.SelectSingleNode("initdefaultvarid");
                    if (nodetmp != null)
                    {
                        mapping.TargetVariable.Identity.Id = nodetmp.Value;
                    }
                    // Load initial variable being overridden
                    nodetmp = itParams.Current.SelectSingleNode("initvarid");
                    if (nodetmp != null)
                    {
                        mapping.SourceVariable.Identity.Id = nodetmp.Value;
                    }

                    // Load inline value if present
                    nodetmp = itParams.Current.SelectSingleNode("inlinevalue");
                    // An inlinevalue element, even an empty one, wins over initdefaultvarid: the
                    // target identity read above is discarded. Because of this,
                    // ConvertJobInitEntryListToXML later omits initdefaultvarid for the mapping.
                    // The elements are found by name, so their order inside initparam does not
                    // matter.
                    if (nodetmp != null)
                    {
                        mapping.InlineValue = nodetmp.Value;
                        mapping.TargetVariable.Identity = null;
                    }
                    this.InputMappedVariables.Add(mapping);
                }
            }

            //Get Job Output Variables List
            var jobOutputsNav = nav.SelectSingleNode("outputs");
            if (jobOutputsNav != null)
            {
                // Only outputvarid (source) and outputsettovarid (target) are read back. The
                // outputvartype and outputvarvalue elements that ConvertJobOutputListToXML writes
                // are ignored here.
                XPathNodeIterator itOutputs = jobOutputsNav.Select("output");
                while (itOutputs.MoveNext())
                {
                    VariableMapping mapping = new VariableMapping();
                    mapping.SourceVariable = new VariableSummary();
                    mapping.SourceVariable.Identity = new VariableIdentity();
                    mapping.TargetVariable = new VariableSummary();
                    mapping.TargetVariable.Identity = new VariableIdentity();
                    
                    XPathNavigator nodetmp = itOutputs.Current.SelectSingleNode("outputvarid");
                    if (nodetmp != null)
                        mapping.SourceVariable.Identity.Id = nodetmp.Value;

                    nodetmp = itOutputs.Current.SelectSingleNode("outputsettovarid");
                    if (nodetmp != null)
                        mapping.TargetVariable.Identity.Id = nodetmp.Value;

                    this.OutputMappedVariables.Add(mapping);
                }
            }
               
            // Either dynamic variable element with non-empty text switches IsDynamicProcess on.
            // When both are empty or absent, IsDynamicProcess keeps its current value. These are
            // the element names the non-document export writes; the document export writes
            // dynamicprocessvarid and dynamicprocessvarname instead, which are not read here.
            var dynamicprocidvarNav = nav.SelectSingleNode("dynamicprocessidvar");
            if (dynamicprocidvarNav != null)
            {
                if (!string.IsNullOrEmpty(dynamicprocidvarNav.Value))
                {
                    this.CreateJobProcessIdVariable = new VariableIdentity();
                    this.CreateJobProcessIdVariable.Id = dynamicprocidvarNav.Value;
                    this.IsDynamicProcess = true;
                }
            }

            var dynamicprocnamevarNav = nav.SelectSingleNode("dynamicprocessnamevar");
            if (dynamicprocnamevarNav != null)
            {
                if (!string.IsNullOrEmpty(dynamicprocnamevarNav.Value))
                {
                    this.CreateJobProcessNameVariable = new VariableIdentity();
                    this.CreateJobProcessNameVariable.Id = dynamicprocnamevarNav.Value;
                    this.IsDynamicProcess = true;
                }
            }

            return null;
        }

        /// <summary>
        /// Messages are built as the node name, the localized separator, and the localized reason,
        /// and several may be added in one call. The process-selected check runs even when
        /// IsDynamicProcess is true. The SelectedVariable check applies to only two job types and
        /// reports a different message for each.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "5#", Justification = "Required")]
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            ArgumentValidator.ValidateForNotNull("error list", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);
            if ((this.CreateJobProcess == null) || string.IsNullOrEmpty(this.CreateJobProcess.Id))
            {
                errorsList.Add(this.Identity.Name + Strings.GetString(StringName.sErrorsAndWarningsSeperator) + Strings.GetString(StringName.sVal_ProcessNotSelected));

            }

            if (this.CreateJobType == CreateJobType.CreateNewCase)
            {
                // This condition reduces to "SelectedVariable is null or its id is empty". For
                // CreateNewCase a missing variable is reported as a missing output; for
                // CreateJobInCase it is reported as a missing input.
                if ((this.SelectedVariable == null) || ((this.SelectedVariable != null) && (string.IsNullOrEmpty(this.SelectedVariable.Id))))
                {
                    errorsList.Add(this.Identity.Name + Strings.GetString(StringName.sErrorsAndWarningsSeperator) + Strings.GetString(StringName.sVal_OutputNotSelected));
                }
            }

            if (this.CreateJobType == CreateJobType.CreateJobInCase)
            {
                if ((this.SelectedVariable == null) || ((this.SelectedVariable != null) && (string.IsNullOrEmpty(this.SelectedVariable.Id))))
                {
                    errorsList.Add(this.Identity.Name + Strings.GetString(StringName.sErrorsAndWarningsSeperator) + Strings.GetString(StringName.sVal_InputNotSelected));
                }
            }

            // A dynamic process passes as long as at least one of the id and name variables has a
            // non-empty id.
            if (this.IsDynamicProcess)
            {
                // Fails when neither variable is set with a non-empty id.
                if (((this.CreateJobProcessIdVariable == null) || (string.IsNullOrEmpty(this.CreateJobProcessIdVariable.Id))) &&
                    ((this.CreateJobProcessNameVariable == null) || (string.IsNullOrEmpty(this.CreateJobProcessNameVariable.Id))))
                {
                    errorsList.Add(this.Identity.Name + Strings.GetString(StringName.sErrorsAndWarningsSeperator) + Strings.GetString(StringName.sVal_CreateNewJobActivityProcessNotSelectedForDynamicProcess));
                }
            }

        }

        /// <summary>
        /// Children are appended in this order: cnjprocessid, an optional cnjprocessname,
        /// initparams, outputs, varid, jobtype, reftype, then the dynamic-process elements. When
        /// ProcessDocument is set, the output is for reading: the process name is looked up and a
        /// single dynamic variable id and display-name pair is written. Otherwise both dynamic
        /// variable ids are written, in the form ConvertFromXml reads.
        /// </summary>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // A non-ProcessExportOptions value throws an InvalidCastException here. A null options
            // value casts to null and fails at the first ProcessDocument access.
            ProcessExportOptions expOptions = (ProcessExportOptions)options;

            XmlElement createNewJobInfo = existingXmlData.Document.CreateElement("createnewjobinfo");

            XmlElement tmp = existingXmlData.Document.CreateElement("cnjprocessid");
            // A CreateJobProcess nulled by LoadFromRepository is written as an empty id.
            tmp.InnerText = this.CreateJobProcess?.Id;
            createNewJobInfo.AppendChild(tmp);
            
            if (expOptions.ProcessDocument)
            {
                XmlElement tmpName = existingXmlData.Document.CreateElement("cnjprocessname");
                IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                // The process repository is queried only for document exports. A null
                // CreateJobProcess yields an empty name without a lookup.
                tmpName.InnerText = (this.CreateJobProcess != null) ? processRepository.GetProcessNameUsingId(this.CreateJobProcess.Id) : string.Empty;

                createNewJobInfo.AppendChild(tmpName);
            }

            //Write Job Init Entries
            XmlElement initParams = existingXmlData.Document.CreateElement("initparams");
            // Each helper appends its children to the element passed in and returns that same
            // element.
            initParams = ConvertJobInitEntryListToXML(existingXmlData, initParams);
            createNewJobInfo.AppendChild(initParams);

            //Write Job Output Variables List
            XmlElement outputs = existingXmlData.Document.CreateElement("outputs");
            outputs = ConvertJobOutputListToXML(existingXmlData, outputs);
            createNewJobInfo.AppendChild(outputs);
            
            XmlElement varId = existingXmlData.Document.CreateElement("varid");
            // varid is always appended, left empty when no variable is selected, so readers can
            // rely on its presence.
            if (this.SelectedVariable != null)
                varId.InnerText = this.SelectedVariable.Id;

            createNewJobInfo.AppendChild(varId);

            XmlElement jobType = existingXmlData.Document.CreateElement("jobtype");
            // The enum is written as its short numeric value with the invariant culture, which
            // ConvertFromXml turns back into the enum through ValueAsInt.
            jobType.InnerText = Convert.ToString((short)this.CreateJobType, CultureInfo.InvariantCulture);
            createNewJobInfo.AppendChild(jobType);

            XmlElement refType = existingXmlData.Document.CreateElement("reftype");
            refType.InnerText = Convert.ToString(this.ReferenceType, CultureInfo.InvariantCulture);
            createNewJobInfo.AppendChild(refType);

            if (!(expOptions.ProcessDocument))
            {
                // In the non-document export both elements are always present, empty when the
                // variable is missing. ConvertFromXml skips empty text, so a missing variable
                // round-trips as unset.
                XmlElement dynamicProcessIdVar = existingXmlData.Document.CreateElement("dynamicprocessidvar");
                if ((this.CreateJobProcessIdVariable != null) && (!string.IsNullOrEmpty(this.CreateJobProcessIdVariable.Id)))
                    dynamicProcessIdVar.InnerText = this.CreateJobProcessIdVariable.Id;

                createNewJobInfo.AppendChild(dynamicProcessIdVar);

                XmlElement dynamicProcessNameVar = existingXmlData.Document.CreateElement("dynamicprocessnamevar");
                if ((this.CreateJobProcessNameVariable != null) && (!string.IsNullOrEmpty(this.CreateJobProcessNameVariable.Id)))
                    dynamicProcessNameVar.InnerText = this.CreateJobProcessNameVariable.Id;

                createNewJobInfo.AppendChild(dynamicProcessNameVar);
            }
            else
            {
                //Current process variable id and name could be either ID or Name variable
                string dynamicProcessVarId = string.Empty;
                string dynamicProcessVarName = string.Empty;
                bool isVarAvailable = false;

                // When both variables are set, the id variable wins. For example, with id variable
                // "A" and name variable "B", only "A" and its DisplayName are written, and "B"
                // does not appear in the document.
                if ((this.CreateJobProcessIdVariable != null) && (!string.IsNullOrEmpty(this.CreateJobProcessIdVariable.Id)))
                {
                    dynamicProcessVarId = this.CreateJobProcessIdVariable.Id;
                    dynamicProcessVarName = this.CreateJobProcessIdVariable.DisplayName;
                    isVarAvailable = true;
                }
                else if ((this.CreateJobProcessNameVariable != null) && (!string.IsNullOrEmpty(this.CreateJobProcessNameVariable.Id)))
                {
                    dynamicProcessVarId = this.CreateJobProcessNameVariable.Id;
                    dynamicProcessVarName = this.CreateJobProcessNameVariable.DisplayName;
                    isVarAvailable = true;
                }

                // When neither variable has an id, no dynamic-process elements are written at all.
                if (isVarAvailable)
                {
                    XmlElement dynamicProcessVarId_xml = existingXmlData.Document.CreateElement("dynamicprocessvarid");
                    dynamicProcessVarId_xml.InnerText = dynamicProcessVarId;
                    createNewJobInfo.AppendChild(dynamicProcessVarId_xml);

                    XmlElement dynamicProcessVarName_xml = existingXmlData.Document.CreateElement("dynamicprocessvarname");
                    dynamicProcessVarName_xml.InnerText = dynamicProcessVarName;
                    createNewJobInfo.AppendChild(dynamicProcessVarName_xml);
                }
            }

            // The built element reaches base.ConvertToXml only as a string on the shared options
            // object. Resetting it to empty afterwards stops the value from staying on those
            // options once this call returns.
            expOptions.CreateNewJobActivityXml = createNewJobInfo.OuterXml;

            base.ConvertToXml(existingXmlData, options);
            expOptions.CreateNewJobActivityXml = string.Empty;
            return existingXmlData;


        }

        /// <summary>
        /// Each mapping becomes one initparam. initvarid, initvartype and initvarvalue are always
        /// written, so every mapping needs a non-null SourceVariable with a non-null Identity.
        /// initdefaultvarid and inlinevalue are conditional. A null collection produces an empty
        /// initparams element.
        /// </summary>
        private XmlElement ConvertJobInitEntryListToXML(XmlData existingXmlData, XmlElement jobInitEntries)
        {
            if (this.InputMappedVariables != null)
            {
                // Loop through the init entry list and add an init entry XML element
                foreach (VariableMapping mapping in this.InputMappedVariables)
                {
                    XmlElement jobInitEntry = existingXmlData.Document.CreateElement("initparam");

                    // Append the Initialise Variable ID XML
                    XmlElement jobInitEntryVarId = existingXmlData.Document.CreateElement("initvarid");
                    jobInitEntryVarId.InnerText = System.Convert.ToString(mapping.SourceVariable.Identity.Id, CultureInfo.InvariantCulture);
                    jobInitEntry.AppendChild(jobInitEntryVarId);

                    // Append the Initialise Variable Type XML
                    XmlElement jobInitEntryVarType = existingXmlData.Document.CreateElement("initvartype");
                    // The variable type is written as its short numeric value. ConvertFromXml does
                    // not read it back.
                    jobInitEntryVarType.InnerText = System.Convert.ToString((short)mapping.SourceVariable.VariableType, CultureInfo.InvariantCulture);
                    jobInitEntry.AppendChild(jobInitEntryVarType);

                    // Append the Initialise Variable Value XML
                    XmlElement jobInitEntryVarValue = existingXmlData.Document.CreateElement("initvarvalue");
                    jobInitEntryVarValue.InnerText = System.Convert.ToString(mapping.SourceVariable.Value, CultureInfo.InvariantCulture);
                    jobInitEntry.AppendChild(jobInitEntryVarValue);

                    // The target id is written only when it is present and non-empty. Inline-value
                    // mappings have a null target identity after ConvertFromXml, so they skip this
                    // element.
                    if (((mapping.TargetVariable != null) && mapping.TargetVariable.Identity != null) &&
                        (!string.IsNullOrEmpty(mapping.TargetVariable.Identity.Id)))
                    {
                        // Append the Initialise Default Variable ID XML
                        XmlElement jobInitDefaultVarId = existingXmlData.Document.CreateElement("initdefaultvarid");
                        jobInitDefaultVarId.InnerText = System.Convert.ToString(mapping.TargetVariable.Identity.Id, CultureInfo.InvariantCulture);
                        jobInitEntry.AppendChild(jobInitDefaultVarId);
                    }

                    // Append the Inline Variable Value XML
                    if (mapping.InlineValue != null)
                    {
                        // Any non-null InlineValue is written, including an empty string. Because
                        // ConvertFromXml tests for the element's presence, an empty inline value
                        // survives a round trip and still suppresses the target variable.
                        XmlElement jobInitInlineVarValue = existingXmlData.Document.CreateElement("inlinevalue");
                        jobInitInlineVarValue.InnerText = System.Convert.ToString(mapping.InlineValue, CultureInfo.InvariantCulture);
                        jobInitEntry.AppendChild(jobInitInlineVarValue);
                    }

                    // Add it to the "parent" job entries
                    jobInitEntries.AppendChild(jobInitEntry);
                }
            }

            return jobInitEntries;
        }

        /// <summary>
        /// Unlike the init entries, every output child is written unconditionally, so each output
        /// mapping needs non-null source and target variables, each with a non-null Identity.
        /// </summary>
        private XmlElement ConvertJobOutputListToXML(XmlData existingXmlData, XmlElement jobOutputList)
        {
            if (this.OutputMappedVariables != null)
            {
                // Loop through the variable mapping list and add an Result entry XML element
                foreach (VariableMapping mapping in this.OutputMappedVariables)
                {
                    XmlElement resultVar = existingXmlData.Document.CreateElement("output");

                    // Append the Output Variable ID XML
                    XmlElement jobResultVarId = existingXmlData.Document.CreateElement("outputvarid");
                    jobResultVarId.InnerText = System.Convert.ToString(mapping.SourceVariable.Identity.Id, CultureInfo.InvariantCulture);
                    resultVar.AppendChild(jobResultVarId);

                    // Append the Output Variable Type XML
                    XmlElement jobResultVarType = existingXmlData.Document.CreateElement("outputvartype");
                    jobResultVarType.InnerText = System.Convert.ToString((short)mapping.SourceVariable.VariableType, CultureInfo.InvariantCulture);
                    resultVar.AppendChild(jobResultVarType);

                    // Append the Output Variable Value XML
                    XmlElement jobResultVarValue = existingXmlData.Document.CreateElement("outputvarvalue");
                    jobResultVarValue.InnerText = System.Convert.ToString(mapping.SourceVariable.Value, CultureInfo.InvariantCulture);
                    resultVar.AppendChild(jobResultVarValue);

                    // Append the Output Resultant Variable ID XML
                    XmlElement jobResultVarSetId = existingXmlData.Document.CreateElement("outputsettovarid");
                    jobResultVarSetId.InnerText = System.Convert.ToString(mapping.TargetVariable.Identity.Id, CultureInfo.InvariantCulture);
                    resultVar.AppendChild(jobResultVarSetId);

                    // Add it to the "parent" result entries
                    jobOutputList.AppendChild(resultVar);
                }
            }

            return jobOutputList;
        }

        #endregion IXmlConvertible implementation

        #endregion Public Methods

        #region Private Methods

        /// <summary>   Initializes this object. </summary>
        private void Initialize()
        {
            // These defaults are shared with OnDeserializing. Members present in serialized data
            // overwrite them afterwards.
            this.NodeType = NodeType.CreateNewJobActivity;
            this.CreateJobProcess = new ProcessIdentity();
            this.InputMappedVariables = new VariableMappingCollection();
            this.OutputMappedVariables = new VariableMappingCollection();
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
            this.ActivitySettings = new CNJActivitySettings();
        }

        /// <summary>
        /// DataContract deserialization does not run constructors. This callback gives deserialized
        /// instances the same non-null defaults before their members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion Private Methods

        #region Overrides

        /// <summary>   Compares this activity (previous) with the node to compare with (current). </summary>
        /// <param name="nodeCompareInfo">  Information describing the node compare. </param>
        /// <returns>   The ArtefactCompareResult. </returns>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            #region Step 0: Argument validations
            // The base comparison supplies the result object. This override only adds child
            // properties, and only when both nodes have the same DesignTimeType; otherwise the
            // base result is returned unchanged.
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);
            #endregion

            #region Step 1: Basic Node Properties
            ArtefactCompareResult compareResult = base.CompareWith(nodeCompareInfo);
            #endregion

            // An as-cast yields null when the other node is not a CreateNewJobActivity.
            CreateNewJobActivity createNewJobActToCompare = nodeCompareInfo.NodeToCompareWith as CreateNewJobActivity;
            if (this.DesignTimeType == nodeCompareInfo.NodeToCompareWith.DesignTimeType)
            {                                
                if (this.CreateJobType != createNewJobActToCompare?.CreateJobType)
                {
                    // Both job types are reported through their enum descriptions rather than
                    // their numeric values.
                    string createJobTypePrevValue = EnumDescriptor.GetDescription(this.CreateJobType);
                    string createJobTypeCurrentValue = EnumDescriptor.GetDescription(createNewJobActToCompare?.CreateJobType);
                    compareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.sCreateJobProcessType), createJobTypePrevValue, createJobTypeCurrentValue, ArtefactCompareResultStatus.Changed);
                }

                if (this.SelectedVariable?.Id != createNewJobActToCompare.SelectedVariable?.Id)
                {
                    compareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.sCreateNewJobActivityResultantVariable), this.SelectedVariable?.Id, createNewJobActToCompare.SelectedVariable?.Id, ArtefactCompareResultStatus.Changed);
                }

                if (this.ReferenceType != createNewJobActToCompare.ReferenceType)
                {
                    // ReferenceType is stored as a short and cast to the ReferenceType enum only
                    // to get a readable description.
                    string currValue = EnumDescriptor.GetDescription((DalsaTix.Core.Model.Enumerations.ReferenceType)this.ReferenceType);
                    string prevValue = EnumDescriptor.GetDescription((DalsaTix.Core.Model.Enumerations.ReferenceType)createNewJobActToCompare?.ReferenceType);

                    compareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.sCaseReferenceType), currValue, prevValue, ArtefactCompareResultStatus.Changed);
                }

                //Process
                if(this.CreateJobProcess?.Id != createNewJobActToCompare?.CreateJobProcess?.Id)
                {
                    // A process change is detected by id but reported by process name.
                    compareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.sNewJobProcess), this.CreateJobProcess?.Name, createNewJobActToCompare?.CreateJobProcess?.Name, ArtefactCompareResultStatus.Changed);
                }

                // For differing input mappings, one complex entry carrying both version numbers is
                // added, rather than one entry per mapping.
                if (!(JsonConverter.CompareComplexValues(this.InputMappedVariables, createNewJobActToCompare?.InputMappedVariables)))
                {
                    compareResult.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.sInitializationVariables), ArtefactCompareResultStatus.Changed, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
                }              


                // Compare the variable the result is set to
                Variable outputVar = new Variable();
                // Only the first output mapping's target variable is compared, looked up in each
                // side's own variable set. A side with no outputs keeps a blank Variable, so
                // adding or removing the outputs is compared against that blank Variable's
                // identity.
                Variable outputVarCompareWith = new Variable();
                if (this.OutputMappedVariables.Count > 0)
                {
                    outputVar = nodeCompareInfo.AllVariables.FindVariable(this.OutputMappedVariables[0].TargetVariable.Identity.Id);
                }

                if (createNewJobActToCompare?.OutputMappedVariables.Count > 0)
                {
                    outputVarCompareWith = nodeCompareInfo.AllVariablesToCompareWith.FindVariable(createNewJobActToCompare?.OutputMappedVariables[0].TargetVariable.Identity.Id);
                }

                // The result variable is compared by id but reported by name.
                if (outputVar.Identity.Id != outputVarCompareWith.Identity.Id)
                {
                    compareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.sResultVariablesSetTo), outputVar.Identity.Name, outputVarCompareWith.Identity.Name, ArtefactCompareResultStatus.Changed);
                }
            }

            return compareResult;
        }
        #endregion Overrides
    }
}
