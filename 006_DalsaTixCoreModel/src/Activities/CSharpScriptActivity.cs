namespace DalsaTix.Core.Model.Activities
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.DotNetController;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Represents an activity that runs a C# script on the process path.
    /// </summary>
    [DataContract]
    public class CSharpScriptActivity : ActivityNode, IXmlConvertible
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CSharpScriptActivity"/> class.
        /// </summary>
        public CSharpScriptActivity()
        {
            this.NodeType = NodeType.CSharpActivity;
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CSharpScriptActivity"/> class, which contains the specified
        /// process.
        /// </summary>
        /// <param name="process">Identifies the process that contains the C# activity.</param>
        public CSharpScriptActivity(ProcessSummary process)
            : base(process)
        {
            this.NodeType = NodeType.CSharpActivity;
            this.PreloadScript = true;
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
            this.Priority = 1;
            this.Automatic = true;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the C# script text.
        /// </summary>
        [DataMember]
        public string Script { get; set; }

        /// <summary>
        /// Gets or sets the name of the Start method.
        /// </summary>
        [DataMember]
        public string StartMethod { get; set; }

        /// <summary>
        /// Gets or sets the namespace of class.
        /// </summary>
        [DataMember]
        public string ClassNamespace { get; set; }

        /// <summary>
        /// Gets or sets the PreloadScript
        /// </summary>
        [DataMember]
        public bool PreloadScript { get; set; }

        #endregion

        #region public methods and operators

        /// <summary>
        /// Loads a CSharp .NET script activity from the database.
        /// </summary>
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
            RepositoryFactory.CreateActivityRepository().GetCSharpScriptActivity(this);
        }

        /// <summary>
        /// Saves a CSharp .NET script activity to the database.
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            this.Identity = activityRepository.AddCSharpScriptActivity(this);
        }

        /// <summary>
        /// Performs some validations after saving the process.
        /// </summary>
        /// <param name="saveProcessOptions">Specifies the options used when saving a process.</param>
        public override void ValidateActivitiesInIntegrationServer(SaveProcessOptions saveProcessOptions)
        {
            ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);

            base.ValidateActivitiesInIntegrationServer(saveProcessOptions);

            // A thread pool id of -1 routes script checking to the save path here; any other id is
            // checked in Validate instead, so each script is sent to the integration service once
            // per pass.
            if (this.ThreadPool.Id == -1)
            {
                this.ValidateScript(null, saveProcessOptions);
            }
        }

        /// <summary>
        /// Validates the process either when the process definition is being checked for validation errors by the studio
        /// client and in the Integration server when the process definition is saved.
        /// </summary>
        /// <param name="errorsList">Specifies the list that contains the validation errors found so far in Process.</param>
        /// <param name="secureServerVariables">Specifies the secure server variable collection.</param>
        /// <param name="caseVariables">Specifies the case variable collection.</param>
        /// <param name="processVariables">Specifies the process variable collection.</param>
        /// <param name="overwrite">True if this is being inserted by a background import process.</param>
        /// <param name="isSecureVariableUsedInactivity">If true, secure server variable is used as an input parameter.</param>
        public override void Validate(
            ArrayList errorsList,
            VariableCollection secureServerVariables,
            VariableCollection caseVariables,
            VariableCollection processVariables,
            bool overwrite,
            ref bool isSecureVariableUsedInactivity)
        {
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(
                errorsList,
                secureServerVariables,
                caseVariables,
                processVariables,
                overwrite,
                ref isSecureVariableUsedInactivity);

            // The mirror of the test in ValidateActivitiesInIntegrationServer: only activities
            // with a thread pool id other than -1 are checked during client-side validation.
            if (this.ThreadPool.Id != -1)
            {
                this.ValidateScript(errorsList, null);
            }
        }

        /// <summary>
        /// Loads this object from a flat XML stream. It is used during Import process.
        /// </summary>
        /// <param name="xmlData">Data structure to load the object's parameters from.</param>
        /// <param name="converterFilter">The filter, if any.</param>
        /// <returns>Null.</returns>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            base.ConvertFromXml(xmlData, converterFilter);

            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            XPathNavigator root = xmlData.XmlNode;
            // Every child element read below is required: SelectSingleNode returns null when an
            // element is absent, and the following Value access then throws.
            XPathNavigator node = root.SelectSingleNode("activitydata");
            XPathNavigator scriptNode = node.SelectSingleNode("script");
            StringBuilder scriptText = new StringBuilder(scriptNode.Value);
            // Passing false reverses the special-character escaping that ConvertToXml applies with
            // true.
            XmlConverter.FormatSpecialCharacters(scriptText, false);

            this.Script = scriptText.ToString();

            // Unlike the VB.NET activity, no scriptprogid element is read; the language is fixed
            // to "CSHARP" on export.
            XPathNavigator methodNode = node.SelectSingleNode("startmethod");
            this.StartMethod = methodNode.Value;

            XPathNavigator classNamespaceNode = node.SelectSingleNode("classnamespace");
            this.ClassNamespace = classNamespaceNode.Value;

            return null;
        }

        /// <summary>
        /// Converts this object to a flat XML stream. It is used during Export process.
        /// The Process Import functionality uses this method to generate the XML for the object, which is nested 
        /// within the processdefinition preprocess message XML, so the structure is very specific.
        /// </summary>
        /// <param name="existingXmlData">XmlData object that represents the object data as an xml structure, which already contains some of 
        /// the node information.</param>
        /// <param name="options">Options for exporting the process into an XmlData object.</param>
        /// <returns>The xml output.</returns>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // The options object is shared with the base export, so these fields must be set
            // before base.ConvertToXml reads them into the output.
            ProcessExportOptions processExportOptions = (ProcessExportOptions)options;
            processExportOptions.StartMethod = this.StartMethod;
            processExportOptions.ClassNamespace = this.ClassNamespace;
            processExportOptions.ScriptProgId = "CSHARP";
            // The flag is written as "1" or "0", not "True" or "False".
            processExportOptions.PreloadScript = Convert.ToInt16(this.PreloadScript, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            StringBuilder scriptText = new StringBuilder(this.Script);
            // When exporting for a process document, the script is written as is, without the
            // special-character escaping that import expects to reverse.
            if (!processExportOptions.ProcessDocument)
            {
                XmlConverter.FormatSpecialCharacters(scriptText, true);
            }

            processExportOptions.Script = scriptText.ToString();

            base.ConvertToXml(existingXmlData, options);

            return existingXmlData;
        }

        /// <summary>
        /// Compares this object with the object passed by the user.
        /// </summary>
        /// <param name="nodeCompareInfo">Contains information about the node to be compared.</param>
        /// <returns>ArtefactCompareResult object.</returns>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

            ArtefactCompareResult compareResult = base.CompareWith(nodeCompareInfo);

            // Script text is compared only when both nodes have the same design-time type; a type
            // change is left to the base comparison.
            if (this.DesignTimeType == nodeCompareInfo.NodeToCompareWith.DesignTimeType)
            {
                CSharpScriptActivity cSharpScriptActivity = nodeCompareInfo.NodeToCompareWith as CSharpScriptActivity;

                // The comparison is case-sensitive, so scripts that differ only in letter case are
                // reported as changed.
                if (!this.Script.Equals(cSharpScriptActivity.Script, StringComparison.Ordinal))
                {
                    compareResult.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.ScriptSource), ArtefactCompareResultStatus.Changed, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
                }
            }

            return compareResult;
        }

        /// <summary>
        /// Method to validate Activity Script.
        /// </summary>
        /// <param name="errorsList">Validation Error list.</param>
        /// <param name="saveProcessOptions">Save Process Options.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "A consolidated exception is thrown for this API.")]
        private void ValidateScript(ArrayList errorsList, SaveProcessOptions saveProcessOptions)
        {
            try
            {
                // A null or empty script is reported as an error and never sent to the integration
                // service.
                if (string.IsNullOrEmpty(this.Script))
                {
                    string scriptMissingErrorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ProcessScriptAssessment_ScriptCannotBeBlank), this.Identity.Name);
                    if (errorsList != null)
                    {
                        errorsList.Add(scriptMissingErrorMessage);
                    }
                    else
                    {
                        saveProcessOptions.ValidationErrorsFromIntegrationServer.Add(scriptMissingErrorMessage);
                    }
                }
                else
                {
                    using (CoreServiceChannelFactory<IDotNetIntegrationService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreDotNetIntegrationServiceChannelFactory())
                    {
                        DotNetScriptValidationResult validationResult = null;
                        DotNetScript dotNetScript = new DotNetScript
                        {
                            ScriptType = DotNetScript.DotNetScriptType.CSharp,
                            ScriptText = this.Script,
                            References = this.DotNetReferenceIdentities
                        };

                        validationResult = serviceChannelFactory.CreateChannel().ValidateDotNetScript(GlobalSettings.SystemSessionId, dotNetScript);

                        // A null result adds no error and keeps the stored class and method names,
                        // but the script is still decoded below.
                        if (validationResult != null)
                        {
                            // Update the class name and method name based on validation result.
                            this.ClassNamespace = validationResult.ClassName;
                            this.StartMethod = validationResult.MethodName;

                            // Only the first error reported by the service is included in the
                            // message.
                            if (validationResult.ValidationErrors.Count > 0)
                            {
                                string scriptValidationErrorMessage = string.Format(
                                    CultureInfo.InvariantCulture,
                                    ErrorStrings.GetErrorString(ErrorCode.ProcessScriptAssessment_ScriptValidationErrorOccurred),
                                    new object[] { this.Identity.Name, validationResult.ValidationErrors[0].ErrorNumber, validationResult.ValidationErrors[0].ErrorText, validationResult.ValidationErrors[0].Line });

                                if (errorsList != null)
                                {
                                    errorsList.Add(scriptValidationErrorMessage);
                                }
                                else
                                {
                                    saveProcessOptions.ValidationErrorsFromIntegrationServer.Add(scriptValidationErrorMessage);
                                }
                            }
                        }

                        // Validation done so decoding the script.
                        this.Script = StringHelper.HtmlDecode(this.Script);
                    }
                }
            }
            catch (Exception ex)
            {
                if (errorsList != null)
                {
                    errorsList.Add(ex.Message);
                }
                else
                {
                    saveProcessOptions.ValidationErrorsFromIntegrationServer.Add(ex.Message);
                }
            }
        }
        #endregion
    }
}
