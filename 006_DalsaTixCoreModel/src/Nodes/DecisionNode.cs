/*
 * Models a process step that routes execution down one of two exits, depending on a true/false
 * condition held as decision text. The true exit is stored as a node id. The false exit is worked
 * out in the FalsePath getter from the node's Destinations. ConvertToXml writes a "decisiondata"
 * element with name, description, text, true id, tracking flag, case flag and input variables, and
 * ConvertFromXml reads that same layout back. ConvertToBasicXml writes a smaller set for copying.
 * Every override calls its base implementation first, then adds its own part: repository
 * load/save, XML conversion or validation.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>
    /// Provides a mechanism for routing the flow of a process execution depending on a calculated true/false condition.
    /// </summary>
    [XmlInclude(typeof(DecisionNode))]
    [KnownType(typeof(DecisionNode))]
    [DataContract]
    public class DecisionNode : Node
    {
        private bool caseSensitive;
        private string text = string.Empty;
        /// <summary>
        /// Holds only the Id of the true exit. Validate treats a null value or an Id of 0 as no
        /// true path.
        /// </summary>
        private NodeIdentity truePath;
        private NodeIdentity outcome;
        /// <summary>
        /// Backing value for FalsePath. Reading the property can overwrite it with a destination
        /// taken from Destinations.
        /// </summary>
        private NodeIdentity theFalsePath;
        private bool needsValidated;
        private VariableCollection inputVariables;

        /// <summary>
        /// Initializes a new instance of the <see cref="DecisionNode"/> class.
        /// </summary>
        public DecisionNode()
        {
            // The parameterless constructor leaves TruePath null, unlike the ProcessSummary
            // constructors, which create empty identities for both exits.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecisionNode"/> class.
        /// </summary>
        /// <param name="process">A <see cref="ProcessSummary"/> instance.</param>
        public DecisionNode(ProcessSummary process)
            : base(process)
        {
            this.TruePath = new NodeIdentity();
            this.FalsePath = new NodeIdentity();
            this.InputVariables = new VariableCollection();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecisionNode"/> class.
        /// </summary>
        /// <param name="process">A <see cref="ProcessSummary"/> instance.</param>
        /// <param name="customNode">To determine whether user defined node.</param>
        public DecisionNode(ProcessSummary process, bool customNode)
            : this(process)
        {
            // User-defined nodes get case-sensitive matching, no allocation, empty fire events, a
            // fixed colour and a 60 by 60 size. Otherwise these values stay at whatever the base
            // constructor set.
            if (customNode)
            {
                this.CaseSensitive = true;
                this.Allocate = false;
                this.AvailableFireEvent = new EventIdentity();
                this.Colour = "#FFD5DC43";
                this.CompletedFireEvent = new EventIdentity();
                this.Height = 60;
                this.Width = 60;
            }
        }

        /// <summary>
        /// Gets or sets the decision text.
        /// </summary>
        /// <value>A string value.</value>
        [DataMember]
        public string DecisionText
        {
            get
            {
                // Holds the raw condition. SaveToRepository replaces it with the parser's
                // rewritten script, and ConvertToXml may parse it as XML.
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        /// <summary>
        /// Gets or sets the true path.
        /// </summary>
        /// <value>A <see cref="NodeIdentity"/> instance.</value>
        [DataMember]
        public NodeIdentity TruePath
        {
            get
            {
                return this.truePath;
            }
            set
            {
                this.truePath = value;
            }
        }

        /// <summary>
        /// Gets or sets the Outcome.
        /// </summary>
        /// <value>A <see cref="NodeIdentity"/> instance.</value>
        [DataMember]
        public NodeIdentity Outcome
        {
            get
            {
                return this.outcome;
            }
            set
            {
                this.outcome = value;
            }
        }

        /// <summary>
        /// Gets or sets the case sensitive flag.
        /// </summary>
        [DataMember]
        public bool CaseSensitive
        {
            get
            {
                return this.caseSensitive;
            }
            set
            {
                this.caseSensitive = value;
            }
        }

        /// <summary>
        /// Gets or sets the description (NodeDescription).
        /// </summary>
        [DataMember]
        public string Description
        {
            // Maps onto the base NodeDescription, so the description element written and read by
            // the XML methods ends up in the base class's field.
            get
            {
                return this.NodeDescription;
            }

            set
            {
                this.NodeDescription = value;
            }
        }

        /// <summary>
        /// Gets or sets the false path.
        /// </summary>
        /// <value>A <see cref="NodeIdentity"/> instance.</value>
        [DataMember]
        public NodeIdentity FalsePath
        {
            get
            {
                // Resolves the false exit from Destinations rather than trusting the stored field:
                // the first destination whose Id differs from TruePath.Id wins, and it is written
                // back into the field. This runs only when the field is already non-null; with no
                // true path, or no other destination, the getter returns the stored field.
                NodeIdentity tempIdentity = null;
                if (theFalsePath != null)
                {
                    if (truePath != null)
                    {
                        foreach (NodeSummary nodeSummary in this.Destinations)
                        {
                            if (nodeSummary.Identity.Id != truePath.Id)
                            {
                                tempIdentity = nodeSummary.Identity;
                                theFalsePath = nodeSummary.Identity;
                                break;
                            }
                        }
                    }
                    return tempIdentity ?? theFalsePath;
                }
                return theFalsePath;
            }
            set
            {
                theFalsePath = value;
            }
        }

        /// <summary>
        /// Gets or sets the flag to decide whether condition needs validation.
        /// </summary>
        [DataMember]
        public bool NeedsValidated
        {
            get
            {
                return needsValidated;
            }
            set
            {
                needsValidated = value;
            }
        }

        /// <summary>
        /// Filled by ConvertFromXml from the varid elements, and passed as variable identities to
        /// the rule parser in SaveToRepository.
        /// </summary>
        [DataMember]
        public VariableCollection InputVariables
        {
            get
            {
                return inputVariables;
            }
            set
            {
                inputVariables = value;
            }
        }

        /// <summary>
        /// Input variables that carry scope and type. ConvertToBasicXml writes these rather than
        /// InputVariables, and nothing in this class assigns them.
        /// </summary>
        [DataMember]
        public VariableCollection InputVariablesWithScope { get; set; }

        /// <summary>
        /// Converts from xml.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="converterFilter">The converter filter.</param>
        /// <returns>An <see cref="object"/> instance.</returns>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // The base conversion runs before xmlData is checked, so a null argument is first met
            // by the base implementation.
            base.ConvertFromXml(xmlData, converterFilter);

            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // The decisionname, description, decisiontext, trueid and trackstorejvh children must
            // all exist. Reading .Value on a missing one throws NullReferenceException.
            XPathNavigator internalNode = xmlData.XmlNode.SelectSingleNode("decisiondata");

            XPathNavigator nameNode = internalNode.SelectSingleNode("decisionname");
            this.Identity.Name = nameNode.Value;

            XPathNavigator descriptionNode = internalNode.SelectSingleNode("description");
            this.Description = descriptionNode.Value;

            XPathNavigator decisionTextNode = internalNode.SelectSingleNode("decisiontext");
            this.DecisionText = decisionTextNode.Value;

            XPathNavigator caseNode = internalNode.SelectSingleNode("casesensetive");
            // The case flag is optional. If it is absent, or holds any number other than 1 (for
            // example "0"), the result is false. A non-numeric value makes Convert.ToInt32 throw
            // FormatException.
            if (caseNode != null && Convert.ToInt32(caseNode.Value, CultureInfo.InvariantCulture) == 1)
            {
                this.CaseSensitive = true;
            }
            else
            {
                this.CaseSensitive = false;
            }

            XPathNavigator trueIdNode = internalNode.SelectSingleNode("trueid");
            // The id is parsed as a 16-bit integer, so values outside -32768 to 32767 throw
            // OverflowException. TruePath must already exist, as the ProcessSummary constructors
            // ensure.
            this.TruePath.Id = Convert.ToInt16(trueIdNode.Value, CultureInfo.InvariantCulture);

            // Reads the flag written by ConvertToXml, where true becomes "1". Only the value 1
            // turns tracking on.
            if (Convert.ToInt32(internalNode.SelectSingleNode("trackstorejvh").Value, CultureInfo.InvariantCulture) == 1)
            {
                this.TrackVariableChanges = true;
            }
            else
            {
                this.TrackVariableChanges = false;
            }

            XPathNavigator inputVariablesNode = internalNode.SelectSingleNode("inputvariables");

            // Variables are added to whatever InputVariables already holds, since the collection
            // is not cleared. Converting the same node twice therefore gives duplicates.
            if (inputVariablesNode != null)
                {
                XPathNodeIterator iterator = inputVariablesNode.Select("inputvariable");

                while (iterator.MoveNext())
                    {
                    Variable variable = new Variable();
                    XPathNavigator vaoff = iterator.Current.SelectSingleNode("varid");

                    // Only the variable id is read here. An inputvariable element without varid
                    // still adds a Variable with its default identity Id.
                    if (vaoff != null)
                        {
                        variable.Identity.Id = vaoff.Value;
                        }

                    this.InputVariables.Add(variable);
                    }
                }

            // The node fills itself in place, and the return value is always null.
            return null;
        }

        /// <summary>
        /// Converts to basic XML for the Copy process.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <returns>An XmlData instance.</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public override XmlData ConvertToBasicXml(XmlData existingXmlData)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            // The base output is captured as the prefix, so this node's "decisiondata" markup is
            // appended after it as a string. The element is built from the document but never
            // attached to it.
            base.ConvertToBasicXml(existingXmlData);
            string prefix = existingXmlData.Xml;

            XmlElement internalNode = existingXmlData.Document.CreateElement("decisiondata");

            // Decision text/description
            XmlElement decisionTextNode = existingXmlData.Document.CreateElement("decisiontext");
            decisionTextNode.InnerText = this.DecisionText;

            internalNode.AppendChild(decisionTextNode);

            // Decision name
            XmlElement nameNode = existingXmlData.Document.CreateElement("decisionname");
            nameNode.InnerText = this.Identity.Name;
            internalNode.AppendChild(nameNode);

            // true path id
            XmlElement truePathIdNode = existingXmlData.Document.CreateElement("trueid");
            // Unlike ConvertToXml, this method does not guard TruePath against null. It also
            // writes no description, case flag or tracking flag.
            truePathIdNode.InnerText = this.TruePath.Id.ToString(CultureInfo.InvariantCulture);
            internalNode.AppendChild(truePathIdNode);

            // Input variable list(s)
            if (InputVariablesWithScope != null && InputVariablesWithScope.Count > 0)
                {
                XmlElement inputVariablesNode = existingXmlData.Document.CreateElement("inputvariables");
                internalNode.AppendChild(inputVariablesNode);

                foreach (Variable variable in InputVariablesWithScope)
                    {
                        XmlElement inputVariableNode = existingXmlData.Document.CreateElement("inputvariable");
                        XmlElement varIdNode = existingXmlData.Document.CreateElement("varid");
                        varIdNode.InnerText = variable.Identity.Id;
                        inputVariableNode.AppendChild(varIdNode);

                        // In debug mode, each variable also carries its scope and type, written as
                        // their numeric enum values cast to short.
                        if (DebugMode)
                        {
                            XmlElement varidscope = existingXmlData.Document.CreateElement("variablescope");
                            varidscope.InnerText = ((short)variable.VariableScope).ToString(CultureInfo.InvariantCulture);
                            inputVariableNode.AppendChild(varidscope);

                            XmlElement varTypeNode = existingXmlData.Document.CreateElement("variabletype");
                            varTypeNode.InnerText = ((short)variable.VariableType).ToString(CultureInfo.InvariantCulture);
                            inputVariableNode.AppendChild(varTypeNode);
                        }

                        inputVariablesNode.AppendChild(inputVariableNode);
                        }
                }

            existingXmlData.Xml = prefix + internalNode.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Converts to XML.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="options">The options.</param>
        /// <returns>An <see cref="XmlData"/> instance.</returns>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // Options is required and then cast with "as". The ProcessDocument checks that follow
            // rely on it being a ProcessExportOptions.
            ArgumentValidator.ValidateForNotNull("options", options);

            base.ConvertToXml(existingXmlData, options);

            ProcessExportOptions exportOptions = options as ProcessExportOptions;
            string prefix = existingXmlData.Xml;

            XmlElement internalNode = existingXmlData.Document.CreateElement("decisiondata");

            // Decision name.
            XmlElement nameNode = existingXmlData.Document.CreateElement("decisionname");
            nameNode.InnerText = this.Identity.Name;
            internalNode.AppendChild(nameNode);

            // Description
            XmlElement decisionDescNode = existingXmlData.Document.CreateElement("description");
            decisionDescNode.InnerText = this.Description;
            internalNode.AppendChild(decisionDescNode);

            // Decision text/description
            XmlElement decisionTextNode = existingXmlData.Document.CreateElement("decisiontext");
            decisionTextNode.InnerText = this.DecisionText;
            // In document mode the raw text is held back here and appended later with variable
            // names filled in; if the text is empty or does not parse to a rule, the raw text is
            // appended before the input variables.
            if (!exportOptions.ProcessDocument)
            {
                internalNode.AppendChild(decisionTextNode);
            }

            // true path id.
            XmlElement truePathIdNode = existingXmlData.Document.CreateElement("trueid");
            // A missing true path is written as "0". Validate also treats that value as no true
            // path.
            if (TruePath != null)
            {
                truePathIdNode.InnerText = Convert.ToString(this.TruePath.Id, CultureInfo.InvariantCulture);
            }
            else
            {
                truePathIdNode.InnerText = "0";
            }

            internalNode.AppendChild(truePathIdNode);

            // track variable changes ------------------------------------
            XmlElement trackJVHNode = existingXmlData.Document.CreateElement("trackstorejvh");

            // Converting a bool to Int16 gives 1 for true and 0 for false. That matches the "== 1"
            // test in ConvertFromXml, so the flag survives a round trip.
            trackJVHNode.InnerText = Convert.ToInt16(TrackVariableChanges, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            internalNode.AppendChild(trackJVHNode);

            // case sensetive ---------------------------------
            XmlElement caseNode = existingXmlData.Document.CreateElement("casesensetive");

            // Same 1/0 encoding as the tracking flag. It is written under the element name
            // "casesensetive" that ConvertFromXml looks for.
            caseNode.InnerText = Convert.ToInt16(CaseSensitive, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            internalNode.AppendChild(caseNode);

            // Input variable list(s)
            XmlElement inputVariablesNode = existingXmlData.Document.CreateElement("inputvariables");

            var ruleParser = new ConditionRuleParser();

            if (!string.IsNullOrEmpty(this.DecisionText))
                {
                Rule rule = ruleParser.TryParseRuleToNewFormat(this.DecisionText);

                // A text that does not parse to a rule gives no input variables. In document mode
                // it also leaves the raw text to be appended at the fallback step.
                if (rule != null)
                {
                    var variableCollection = new VariableCollection();

                    foreach (RuleInput input in rule.RuleInputs)
                    {
                        // In document mode, each rule input becomes a Variable with just its Id.
                        // The XML for these is written only after the two lookups below have run
                        // on the collection.
                        if (exportOptions.ProcessDocument)
                            {
                            variableCollection.Add(new Variables.Variable() { Identity = new VariableIdentity() { Id = input.Id } });
                            }
                        else
                            {
                            XmlElement inputVariableNode = existingXmlData.Document.CreateElement("inputvariable");
                            XmlElement varIdNode = existingXmlData.Document.CreateElement("varid");
                            varIdNode.InnerText = input.Id;
                            inputVariableNode.AppendChild(varIdNode);

                            inputVariablesNode.AppendChild(inputVariableNode);
                            }
                    }

                    if (exportOptions.ProcessDocument)
                        {
                        XmlDocument xmlDocument = new XmlDocument();
                        // In document mode, DecisionText must be well-formed XML. Otherwise
                        // LoadXml throws XmlException.
                        xmlDocument.LoadXml(DecisionText);
                        XmlNodeList nodelist = xmlDocument.DocumentElement.ChildNodes;

                        var script = string.Empty;

                        // Only the first direct child named "Script" is taken. If there is none,
                        // the script stays empty and the decision text is written as an empty
                        // element.
                        foreach (XmlNode node in nodelist)
                            {
                            if (node.Name == "Script")
                                {
                                script = node.InnerText;
                                break;
                                }
                            }

                        // Both calls receive the same collection before any names are read from
                        // it. The loop below then uses whatever Id and Name each variable holds
                        // after them.
                        GetInputOutputIdsAsXmlForDoc(variableCollection);

                        UpdateVariableIdsForDoc(variableCollection, exportOptions);

                        foreach (Variable input in variableCollection)
                            {
                            // Placeholders have the form ¬id¬. For example, with a variable whose
                            // Id is "7" and Name is "Age", the script "¬7¬ > 3" becomes "Age > 3".
                            script = script.Replace("¬" + input.Identity.Id + "¬", input.Identity.Name);

                            XmlElement inputVariableNode = existingXmlData.Document.CreateElement("inputvariable");
                            XmlElement varIdNode = existingXmlData.Document.CreateElement("varid");
                            varIdNode.InnerText = input.Identity.Id;

                            XmlElement varNameNode = existingXmlData.Document.CreateElement("varname");
                            varNameNode.InnerText = input.Identity.Name;

                            // In document mode, varname comes before varid inside each
                            // inputvariable element.
                            inputVariableNode.AppendChild(varNameNode);
                            inputVariableNode.AppendChild(varIdNode);

                            inputVariablesNode.AppendChild(inputVariableNode);
                            }

                        decisionTextNode.InnerText = script;
                            internalNode.AppendChild(decisionTextNode);
                        }
                }
                }

            // A null ParentNode means the decision text was not appended on either earlier branch.
            // This keeps it from being added twice.
            if (exportOptions.ProcessDocument && decisionTextNode.ParentNode == null)
            {
                internalNode.AppendChild(decisionTextNode);
            }

            internalNode.AppendChild(inputVariablesNode);

            // As in ConvertToBasicXml, the new markup is concatenated after the base output rather
            // than inserted into the document tree.
            existingXmlData.Xml = prefix + internalNode.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Loads this instance from the repository.
        /// </summary>
        public override void LoadFromRepository()
        {
            // The base data is loaded first. The repository then fills the decision-specific
            // members on this same instance.
            base.LoadFromRepository();

            INodeRepository repository = RepositoryFactory.CreateNodeRepository();
            repository.GetDecisionNode(this);
        }

        /// <summary>
        /// Saves this instance to the repository.
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();

            INodeRepository repository = RepositoryFactory.CreateNodeRepository();

            var ruleParser = new ConditionRuleParser();

            // Text that is empty or only whitespace is saved unchanged. Any other text is
            // validated and rewritten by the parser before storage. Trim is called directly, so
            // DecisionText must not be null here.
            if (!string.IsNullOrEmpty(this.DecisionText.Trim()))
            {
                var ruleData = ruleParser.ValidateAndConvertRuleToNewFormat(this.DecisionText, this.InputVariables.ConvertToVariableIdentityCollection(), Enumerations.RuleEditorType.Decision);
                this.DecisionText = ruleData.RuleScript;
            }

            // The identity returned by the repository replaces the current one, so callers should
            // read Identity again after saving.
            this.Identity = repository.AddDecisionNode(this);
        }

        /// <summary>
        /// Validates the specified object for integrity.
        /// </summary>
        /// <param name="errorsList">A list of errors that have occurred.</param>
        /// <param name="secureServerVariables">The secure server variables.</param>
        /// <param name="caseVariables">The case variables.</param>
        /// <param name="processVariables">The process variables.</param>
        /// <param name="overwrite">The overwrite flag.</param>
        /// <param name="isSecureVariableUsedInactivity">Set when a secure variable is used in the activity.</param>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            ArgumentValidator.ValidateForNotNull("error list", errorsList);
            // Errors are collected, not thrown. The three checks below are independent, so a
            // single node can add up to three messages after the base ones.
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            // Routing
            if (this.Destinations.Count != 2)
            {
                string message = ErrorStrings.GetErrorString(ErrorCode.DecisionDestCount, this.Identity.Name);
                errorsList.Add(message);
            }

            // Decision text.
            if (string.IsNullOrEmpty(this.DecisionText))
            {
                string message = ErrorStrings.GetErrorString(ErrorCode.NoDecisionText, this.Identity.Name);
                errorsList.Add(message);
            }

            // An Id of 0 counts as unset, which matches the "0" that ConvertToXml writes for a
            // null true path.
            if (this.TruePath == null || this.TruePath.Id == 0)
            {
                string message = ErrorStrings.GetErrorString(ErrorCode.NoTruePath, this.Identity.Name);
                errorsList.Add(message);
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Shared by the parameterless constructor and OnDeserializing. It resets text, true
            // path, outcome and input variables, but leaves the false path, case flag and scoped
            // variables at their defaults.
            this.text = string.Empty;
            this.truePath = null;
            this.outcome = null;
            this.InputVariables = new VariableCollection();
        }

        /// <summary>
        /// Called before object deserialization is starting.
        /// </summary>
        /// <param name="context">The <see cref="StreamingContext"/> instance.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Data contract deserialization does not run constructors. This hook gives a
            // deserialized node the same starting values before its members are filled in.
            this.Initialize();
        }
    }
}
