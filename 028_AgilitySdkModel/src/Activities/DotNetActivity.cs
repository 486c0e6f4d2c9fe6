/*
 * Holds the settings of an activity node that calls a method in a .NET assembly, and converts them
 * to and from the core model's DotNetActivity. ConvertToCoreModel builds the core node through
 * NodeFactory and the base conversion, then copies each member across; ConvertFromCoreModel copies
 * them back after the base conversion. For three fixed assembly, class and method targets, the
 * parameters mapping XML is parsed and the rule script values inside it are rewritten: toward the
 * core model they are parsed as rule text and re-serialized, and on the way back they are read as
 * core rule XML and written as JSON. These rewrites write into this object's own
 * ParametersMappingXml, so converting to the core model also changes the state of this model
 * object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Integration.CCM;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.DotNet;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Integration.Common.Xml;
using Node = DalsaTix.Core.Model.Nodes.Node;
using Newtonsoft.Json;
using DalsaTix.Core.Model.Integration.Restful;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents a dotnet activity node
    /// </summary>
    [DataContract(Name = "DotNetActivity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DotNetActivity : ActivityNode
    {
        /// <summary>
        /// Raw parameters mapping XML; the Load*NodeScript methods replace it with a re-serialized
        /// copy whose script values have been converted.
        /// </summary>
        private string parametersMappingXml;
        private short duplicateMethodNo;
        private string methodName;
        private string className;
        private string assemblyName;
        private short assemblyLoadType;
        private string assemblyId;

        /// <summary>
        /// Constructor
        /// </summary>
        public DotNetActivity()
        {
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.DotNetActivity;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.DotNetActivity;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="process">Parent process</param>
        public DotNetActivity(ProcessSummary process)
            : base(process)
        {
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.DotNetActivity;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.DotNetActivity;
        }

        /// <summary>
        /// Assembly ID of method to execute
        /// </summary>
        [DataMember(Name = "AssemblyId", Order = 1, IsRequired = false)]
        public string AssemblyId
        {
            get
            {
                return this.assemblyId;
            }
            set
            {
                // Each setter stores the value and then raises a change notification named after
                // its property; the name string must match the property name.
                this.assemblyId = value;
                this.OnPropertyChanged("AssemblyId");
            }
        }

        /// <summary>
        /// Load type of files.
        /// </summary>
        [DataMember(Name = "AssemblyLoadType", Order = 2, IsRequired = false)]
        public short AssemblyLoadType
        {
            get
            {
                return this.assemblyLoadType;
            }
            set
            {
                this.assemblyLoadType = value;
                this.OnPropertyChanged("AssemblyLoadType");
            }
        }

        /// <summary>
        /// Assembly name of method to execute
        /// </summary>
        [DataMember(Name = "AssemblyName", Order = 3, IsRequired = false)]
        public string AssemblyName
        {
            get
            {
                return this.assemblyName;
            }
            set
            {
                this.assemblyName = value;
                this.OnPropertyChanged("AssemblyName");
            }
        }

        /// <summary>
        /// Class name of the method to execute
        /// </summary>
        [DataMember(Name = "ClassName", Order = 4, IsRequired = false)]
        public string ClassName
        {
            get
            {
                return this.className;
            }
            set
            {
                this.className = value;
                this.OnPropertyChanged("ClassName");
            }
        }

        /// <summary>
        /// Method to be executed
        /// </summary>
        [DataMember(Name = "MethodName", Order = 5, IsRequired = false)]
        public string MethodName
        {
            get
            {
                return this.methodName;
            }
            set
            {
                this.methodName = value;
                this.OnPropertyChanged("MethodName");
            }
        }

        /// <summary>
        /// When there are overloaded methods, this is the distiguishing number (ie 0, 1, 2) for the specific method to be called.
        /// </summary>
        [DataMember(Name = "DuplicateMethodNo", Order = 6, IsRequired = false)]
        public short DuplicateMethodNo
        {
            get
            {
                return this.duplicateMethodNo;
            }
            set
            {
                this.duplicateMethodNo = value;
                this.OnPropertyChanged("DuplicateMethodNo");
            }
        }

        /// <summary>
        /// Parameters map XML
        /// </summary>
        [DataMember(Name = "ParametersMappingXml", Order = 7, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "XML is a technology platform")]
        public string ParametersMappingXml
        {
            get
            {
                return this.parametersMappingXml;
            }
            set
            {
                this.parametersMappingXml = value;
                this.OnPropertyChanged("ParametersMappingXml");
            }
        }

        /// <summary>
        /// The number of parameters that the method expects
        /// </summary>
        [DataMember(Name = "NumberOfParameters", Order = 8, IsRequired = false)]
        public short NumberOfParameters { get; set; }

        /// <summary>
        /// The Microsoft.NET runtime version that the assembly was built against.
        /// </summary>
        [DataMember(Name = "AssemblyDotNetVersion", Order = 9, IsRequired = false)]
        public decimal? AssemblyDotNetVersion { get; set; }

    /// <summary>
    /// Maps node properties from the specified node to the current.
    /// </summary>
    /// <param name="nodeToMap">Node to map</param>
    public void MapProperties(Nodes.Node nodeToMap)
        {
            // Throws before anything is copied when there is no source node.
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);

            base.MapProperties(nodeToMap);

            // When the source is some other node type, the cast gives null and only the members
            // handled by the base mapping are copied.
            DotNetActivity activity = nodeToMap as DotNetActivity;

            if (activity != null)
            {
                this.AssemblyId = activity.AssemblyId;
                this.AssemblyName = activity.AssemblyName;
                this.AssemblyLoadType = activity.AssemblyLoadType;
                this.ParametersMappingXml = activity.ParametersMappingXml;
                this.ClassName = activity.ClassName;
                this.MethodName = activity.MethodName;
                this.DuplicateMethodNo = activity.DuplicateMethodNo;
                this.NumberOfParameters = activity.NumberOfParameters;
                // Automatic is also copied; ActivitySettings and AssemblyDotNetVersion are not
                // touched by this method.
                this.Automatic = activity.Automatic;
            }
        }

        /// <summary>
        /// Converts the model object to the core model equivalent
        /// </summary>
        /// <returns>Returns the converted core object</returns>
        public override Node ConvertToCoreModel()
        {
            // The factory builds an empty core node of this NodeType inside the converted parent
            // process; the base overload then fills in the members common to all nodes.
            Node node = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel());

            DalsaTix.Core.Model.Activities.DotNetActivity activity = new DalsaTix.Core.Model.Activities.DotNetActivity(this.Process.ConvertToCoreModel());

            // The cast requires the base conversion to return a core DotNetActivity; any other
            // node type raises an InvalidCastException here.
            activity = (DalsaTix.Core.Model.Activities.DotNetActivity)this.ConvertToCoreModel(node);

            activity.AssemblyId = this.AssemblyId;
            activity.AssemblyLoadType = this.AssemblyLoadType;
            activity.AssemblyName = this.AssemblyName;
            activity.ClassName = this.ClassName;
            activity.MethodName = this.MethodName;
            activity.DuplicateMethodNo = this.DuplicateMethodNo;
            activity.NumberOfParameters = this.NumberOfParameters;

            // Exact, case-sensitive string matches select the calculation node target; an empty
            // mapping is skipped because there would be nothing to parse.
            if (this.AssemblyName == "TaldeRo.Sdk.dll" &&
                this.ClassName == "TaldeRo.Sdk.ServerService" && this.MethodName == "ExecuteCalculationNode")
            {
                if (!string.IsNullOrEmpty(this.parametersMappingXml))
                {
                    // Passing false selects the save direction, which rewrites
                    // ParametersMappingXml in place before it is copied onto the core node further
                    // down.
                    this.LoadCalculationNodeScript(false);
                }
            }
            // The helper decides which method names count as restful service calls;
            // LoadRestfulNodeScript then chooses its parameter layout by the exact method name.
            if (this.AssemblyName == "TaldeRo.Sdk.dll" &&
                this.ClassName == "TaldeRo.Sdk.ServerService" && RestfulServiceHelper.IsExecuteRestfulServiceMethod(this.MethodName))
            {
                if (!string.IsNullOrEmpty(this.parametersMappingXml))
                {
                    this.LoadRestfulNodeScript(false);
                }
            }
            // The customer data update target keeps its script directly in a parameter value
            // rather than in a nested member.
            if (this.AssemblyName == "TaldeRo.Sdk.dll" &&
                 this.ClassName == "TaldeRo.Sdk.JobService" && this.MethodName == "UpdateJobCustomerData")
            {
                if (!string.IsNullOrEmpty(this.parametersMappingXml))
                {
                    this.LoadSupportingInfoNodeScript(false);
                }
            }


            // This copy must come after the three rewrites so that the core node gets the
            // converted mapping.
            activity.ParamsMappingXML = this.ParametersMappingXml;

            // Settings are converted only when present; otherwise the core node keeps whatever the
            // factory gave it.
            if (this.ActivitySettings != null)
            {
                activity.ActivitySettings = this.ActivitySettings.ConvertToCoreModel();
            }

            activity.AssemblyDotNetVersion = this.AssemblyDotNetVersion;

            return activity;
        }

        /// <summary>
        /// Converts core model object to the model equivalent
        /// </summary>
        /// <param name="coreModelObject">Core model object to convert</param>
        public override void ConvertFromCoreModel(Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Activities.DotNetActivity dotNetActivity = coreModelObject as DalsaTix.Core.Model.Activities.DotNetActivity;

            // The base conversion runs first, then the activity-specific members are copied over
            // it.
            base.ConvertFromCoreModel(coreModelObject);

            this.AssemblyId = dotNetActivity.AssemblyId;
            this.AssemblyLoadType = dotNetActivity.AssemblyLoadType;
            this.AssemblyName = dotNetActivity.AssemblyName;
            this.ClassName = dotNetActivity.ClassName;
            this.MethodName = dotNetActivity.MethodName;
            this.DuplicateMethodNo = dotNetActivity.DuplicateMethodNo;
            // ParametersMappingXml is assigned before the checks below because the Load*NodeScript
            // methods read their input from this property.
            this.ParametersMappingXml = dotNetActivity.ParamsMappingXML;
            this.NumberOfParameters = dotNetActivity.NumberOfParameters;

            if (this.AssemblyName == "TaldeRo.Sdk.dll" &&
                this.ClassName == "TaldeRo.Sdk.ServerService" && this.MethodName == "ExecuteCalculationNode")
            {
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    // Passing true selects the load direction, turning the stored rule XML into
                    // JSON in the model's mapping.
                    this.LoadCalculationNodeScript(true);
                }
            }
            if (this.AssemblyName == "TaldeRo.Sdk.dll" &&
                this.ClassName == "TaldeRo.Sdk.ServerService" && RestfulServiceHelper.IsExecuteRestfulServiceMethod(this.MethodName))
            {
                if (!string.IsNullOrEmpty(this.parametersMappingXml))
                {
                    this.LoadRestfulNodeScript(true);
                }
            }
            if (this.AssemblyName == "TaldeRo.Sdk.dll" &&
                 this.ClassName == "TaldeRo.Sdk.JobService" && this.MethodName == "UpdateJobCustomerData")
            {
                if (!string.IsNullOrEmpty(this.parametersMappingXml))
                {
                    this.LoadSupportingInfoNodeScript(true);
                }
            }

            // Settings are rebuilt only when the core node carries them.
            if (dotNetActivity.ActivitySettings != null)
            {
                // Only CCM compose and CCM distribute node types get a fresh configuration object
                // here before the core settings are copied into it.
                this.InitializeActivitySettings();
                this.ActivitySettings.ConvertFromCoreModel(dotNetActivity.ActivitySettings);
            }

            this.AssemblyDotNetVersion = dotNetActivity.AssemblyDotNetVersion;
        }

        /// <summary>
        /// Picks the concrete configuration class from the current NodeType; for any other node
        /// type ActivitySettings is left unchanged.
        /// </summary>
        private void InitializeActivitySettings()
        {
            if (this.NodeType == (short)DalsaTix.Core.Model.Enumerations.NodeType.CCMComposeActivity)
            {
                this.ActivitySettings = new CCMComposeActivityConfiguration();
            }
            else if (this.NodeType == (short)DalsaTix.Core.Model.Enumerations.NodeType.CCMDistributeActivity)
            {
                this.ActivitySettings = new CCMDistributeActivityConfiguration();
            }
        }

        /// <summary>
        /// Deserializes the mapping, finds the CalculationNode parameter and its
        /// CalculationScriptCollection member, and converts the Script sub-member of every script
        /// entry in the chosen direction.
        /// </summary>
        private void LoadCalculationNodeScript(bool onLoad)
        {
            parameters parameters = null;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(parameters));
            using (StringReader sr = new StringReader(this.ParametersMappingXml))
            {
                XmlTextReader txReader = new XmlTextReader(sr);
                // With DTD processing prohibited, a mapping that contains a document type
                // declaration makes the reader throw instead of being parsed.
                txReader.DtdProcessing = DtdProcessing.Prohibit;
                parameters = (parameters)xmlSerializer.Deserialize(txReader);
            }
            foreach (Parameter parameter in parameters.param)
            {
                if (parameter.Name == "CalculationNode")
                {
                    // Find returns null when the collection member is absent, in which case no
                    // script is converted for that parameter.
                    Member member = parameter.Member.Find(i => i.Name == "CalculationScriptCollection");

                    if (member != null)
                    {
                        foreach (Member script in member.SubMember)
                        {
                            Member scriptMember = script.SubMember.Find(i => i.Name == "Script");
                            if (!onLoad)
                            {
                                scriptMember.Value = this.GetScriptMemberOnSave(scriptMember.Value);
                            }
                            else
                            {
                                scriptMember.Value = this.GetScriptMemberOnLoad(scriptMember.Value);
                            }
                        }
                    }
                }
                // The whole parameters object is serialized again, so after the last pass the
                // string holds every edit; an empty parameter list leaves the mapping as it was.
                this.ParametersMappingXml = this.ConvertParametersToXml(parameters);
            }
        }

        /// <summary>
        /// Same parse-and-rewrite steps as the calculation script, but the customerData parameter
        /// holds the script in its own Value.
        /// </summary>
        private void LoadSupportingInfoNodeScript(bool onLoad)
        {
            parameters parameters = null;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(parameters));
            using (StringReader sr = new StringReader(this.ParametersMappingXml))
            {
                XmlTextReader txReader = new XmlTextReader(sr);
                txReader.DtdProcessing = DtdProcessing.Prohibit;
                parameters = (parameters)xmlSerializer.Deserialize(txReader);
            }
            foreach (Parameter parameter in parameters.param)
            {
                if (parameter.Name == "customerData")
                {
                    if (!onLoad)
                    {
                        parameter.Value = this.GetScriptMemberOnSave(parameter.Value);
                    }
                    else
                    {
                        parameter.Value = this.GetScriptMemberOnLoad(parameter.Value);
                    }
                }
                // Re-serializes the full parameter set back into ParametersMappingXml after each
                // parameter is visited.
                this.ParametersMappingXml = this.ConvertParametersToXml(parameters);
            }
        }
        /// <summary>
        /// Converts the Uri and Request values of a restful service call; their location in the
        /// mapping depends on which restful method is called.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails",
      Justification = "we need to port Old code as it is, Hence no changes required.")]
        private void LoadRestfulNodeScript(bool onLoad)
        {
            parameters parameters = null;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(parameters));
            using (StringReader sr = new StringReader(this.ParametersMappingXml))
            {
                try
                {
                    XmlTextReader txReader = new XmlTextReader(sr);
                    txReader.DtdProcessing = DtdProcessing.Prohibit;
                    parameters = (parameters)xmlSerializer.Deserialize(txReader);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // These placeholders are replaced by the lookups below; FirstOrDefault gives null when
            // a member is missing, which the null checks further down handle.
            Member uriMember = new Member(),
                   reqMember = new Member();
            if (this.MethodName == "ExecuteRestfulWebService")
            {
                // For ExecuteRestfulWebService the values sit directly under the restfulService
                // parameter; SingleOrDefault throws if more than one parameter has that name.
                Parameter nodeParam = parameters.param.SingleOrDefault(param => param.Name == "restfulService");
                uriMember = nodeParam.Member.FirstOrDefault(member => member.Name == "Uri");
                reqMember = nodeParam.Member.FirstOrDefault(member => member.Name == "Request");
            }
            else
            {
                // For the other restful methods the values sit one level deeper, under the
                // RestfulService member of the restfulServiceInput parameter.
                Member restfulService = parameters.param.SingleOrDefault(param => param.Name == "restfulServiceInput").Member.Find(x => x.Name == "RestfulService");
                uriMember = restfulService.SubMember.FirstOrDefault(member => member.Name == "Uri");
                reqMember = restfulService.SubMember.FirstOrDefault(member => member.Name == "Request");
            }
            // Uri and Request are each converted on their own, so a mapping that lacks one of them
            // still gets the other converted.
            if (uriMember != null)
            {
                if (!onLoad)
                {
                    uriMember.Value = this.GetScriptMemberOnSave(uriMember.Value);
                }
                else
                {
                    uriMember.Value = this.GetScriptMemberOnLoad(uriMember.Value);
                }
            }
            if (reqMember != null)
            {
                if (!onLoad)
                {
                    reqMember.Value = this.GetScriptMemberOnSave(reqMember.Value);
                }
                else
                {
                    reqMember.Value = this.GetScriptMemberOnLoad(reqMember.Value);
                }
            }
            // Written back once, after both values are converted.
            this.ParametersMappingXml = this.ConvertParametersToXml(parameters);
        }

        /// <summary>
        /// Serializes the parameters object to XML, loads it as a document and returns only the
        /// parameters element's outer XML.
        /// </summary>
        private string ConvertParametersToXml(parameters parameters)
        {
            XmlNode newParameters = XmlHelper.GetXmlDocument(XmlConverter.ConvertToXml(parameters), null).SelectSingleNode("//parameters");

            XmlAttribute xsdAttribute = newParameters.Attributes["xmlns:xsd"];
            XmlAttribute xsiAttribute = newParameters.Attributes["xmlns:xsi"];

            // Removes the xsd and xsi namespace declarations from the root element so the stored
            // mapping carries only the parameters element and its content.
            newParameters.Attributes.Remove(xsdAttribute);
            newParameters.Attributes.Remove(xsiAttribute);

            return newParameters.OuterXml.ToString();
        }

        /// <summary>
        /// Turns a stored script into JSON: the text is deserialized as a core Rule, converted into
        /// the SDK Rule and serialized with Json.NET. A null or empty script gives an empty string
        /// rather than a serialized empty rule.
        /// </summary>
        private string GetScriptMemberOnLoad(string scriptText)
        {
            string json = string.Empty;
            if (!string.IsNullOrEmpty(scriptText))
            {
                var sdkRule = new Agility.Sdk.Model.Rules.Rule();

                DalsaTix.Core.Model.Rules.Rule rule = new DalsaTix.Core.Model.Rules.Rule();

                using (TextReader tr = new StringReader(scriptText))
                {
                    var ser = new XmlSerializer(rule.GetType());
                    rule = (DalsaTix.Core.Model.Rules.Rule)ser.Deserialize(tr);
                }

                sdkRule.ConvertFromCoreModel(rule);
                json = JsonConvert.SerializeObject(sdkRule);
            }
            return json;
        }

        /// <summary>
        /// Turns a script from the model into its stored form; null or empty input returns an empty
        /// string.
        /// </summary>
        private string GetScriptMemberOnSave(string scriptText)
        {
            string xml = string.Empty;
            if (!string.IsNullOrEmpty(scriptText))
            {
                var sdkRule = new Agility.Sdk.Model.Rules.Rule();

                // When the text parses as a rule, its Script is replaced by the new-format
                // serialization; either way the result is whatever sdkRule.Script then holds.
                if (Agility.Sdk.Model.Rules.Rule.TryParseRuleText(scriptText, ref sdkRule))
                    sdkRule.Script = sdkRule.SerializeRuleToNewFormat(sdkRule);

                xml = sdkRule.Script;
            }
            return xml;
        }
    }
}
