/*
 * Represents a workflow node that calls a web service method, holding its settings (service id and
 * name, class, method, duplicate method number, parameter count and parameter mapping XML) in a
 * WebServiceActivitySummary. Each operation runs the ActivityNode base behaviour first and then
 * handles the web-service fields: repository load and save, XML import and export, validation and
 * version comparison. Construction and data-contract deserialization both set the node type,
 * colour group and a fresh summary before any other member is used. On export, the built XML
 * fragment is placed on the export options only while the base export runs.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Data-contract serializable node; only WebServiceActivitySummary is marked as a data member
    /// here.
    /// </summary>
    [DataContract]
    public class WebServiceActivity : ActivityNode, IXmlConvertible
    {
        /// <summary>
        /// Uses the same Initialize as deserialization, so both paths start from identical
        /// defaults.
        /// </summary>
        public WebServiceActivity()
        {
            Initialize();
        }

        /// <summary>
        /// Sets the same three values as Initialize, but after the base constructor has received
        /// the owning process.
        /// </summary>
        public WebServiceActivity(Processes.ProcessSummary process)
            : base(process)
        {
            WebServiceActivitySummary = new WebServiceActivitySummary();
            NodeType = NodeType.WebServiceActivity;
            NodeColorGroup = NodeColorGroup.AutomaticWebService;
        }

        /// <summary>
        /// Holds every web-service setting of the node; Initialize replaces it with a new, empty
        /// instance.
        /// </summary>
        [DataMember]
        public WebServiceActivitySummary WebServiceActivitySummary { get; set; }

        /// <summary>
        /// The base data is loaded first; the repository then fills the web-service settings onto
        /// this same instance.
        /// </summary>
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
            RepositoryFactory.CreateActivityRepository().GetWebServiceActivity(this);
        }

        /// <summary>
        /// The identity returned by AddWebServiceActivity replaces Identity after the base save, so
        /// callers see the repository's value.
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();
            var nodeRepository = RepositoryFactory.CreateActivityRepository();
            Identity = nodeRepository.AddWebServiceActivity(this);
        }

        #region IXmlConvertible Members

        /// <summary>
        /// Each child element is optional; a missing one leaves the current summary value
        /// unchanged. The method always returns null.
        /// </summary>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            base.ConvertFromXml(xmlData, converterFilter);
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            XPathNavigator webServiceNode = xmlData.XmlNode.SelectSingleNode("activitydata").SelectSingleNode("webservice").SelectSingleNode("webserviceactivity");

            var webServiceId = webServiceNode.SelectSingleNode("webserviceid");
            if (webServiceId != null)
            {
                WebServiceActivitySummary.WebServiceId = webServiceId.Value;
            }

            var webServiceName = webServiceNode.SelectSingleNode("webservicename");
            if (webServiceName != null)
            {
                WebServiceActivitySummary.WebServiceName = webServiceName.Value;
            }

            var className = webServiceNode.SelectSingleNode("classname");
            if (className != null)
            {
                WebServiceActivitySummary.ClassName = className.Value;
            }

            var methodName = webServiceNode.SelectSingleNode("methodname");
            if (methodName != null)
            {
                WebServiceActivitySummary.MethodName = methodName.Value;
            }

            var duplicateMethodNo = webServiceNode.SelectSingleNode("duplicatemethodno");
            if (duplicateMethodNo != null)
            {
                // Parsed with the invariant culture to match the export format, so "3" becomes 3;
                // text that is not a number, or is outside -32768 to 32767, throws.
                WebServiceActivitySummary.DuplicateMethodNo = Convert.ToInt16(duplicateMethodNo.Value, CultureInfo.InvariantCulture);
            }

            var paramsMappingXml = webServiceNode.SelectSingleNode("paramsmappingxmltag");
            if (paramsMappingXml != null)
            {
                // The stored mapping text is passed through ConvertInvalidFormattedXmlIfRequired
                // before it is kept.
                WebServiceActivitySummary.ParamsMappingXML = XmlConverter.ConvertInvalidFormattedXmlIfRequired(paramsMappingXml.Value);
            }
            return null;
        }

        /// <summary>
        /// options must be a ProcessExportOptions; any other type makes the cast throw before
        /// anything is written.
        /// </summary>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            var exportOptions = (ProcessExportOptions)options;

            // A generalized export builds no web-service fragment, but the property is still
            // cleared after the base call.
            if (!exportOptions.GeneralizedExport)
            {
                //WebServiceActivity
                var webServiceActivityNode = existingXmlData.Document.CreateElement(@"webserviceactivity");

                //WebServiceid
                var webServiceIdNode = existingXmlData.Document.CreateElement(@"webserviceid");
                // Each value is written with the invariant culture so ConvertFromXml can read it
                // back the same way.
                webServiceIdNode.InnerText = Convert.ToString(WebServiceActivitySummary.WebServiceId, CultureInfo.InvariantCulture);
                webServiceActivityNode.AppendChild(webServiceIdNode);

                //WebServiceName
                var webServiceNameNode = existingXmlData.Document.CreateElement(@"webservicename");
                webServiceNameNode.InnerText = Convert.ToString(WebServiceActivitySummary.WebServiceName, CultureInfo.InvariantCulture);
                webServiceActivityNode.AppendChild(webServiceNameNode);

                //ClassName
                var classNameNode = existingXmlData.Document.CreateElement(@"classname");
                classNameNode.InnerText = Convert.ToString(WebServiceActivitySummary.ClassName, CultureInfo.InvariantCulture);
                webServiceActivityNode.AppendChild(classNameNode);

                //MethodName
                var methodNameNode = existingXmlData.Document.CreateElement(@"methodname");
                methodNameNode.InnerText = Convert.ToString(WebServiceActivitySummary.MethodName, CultureInfo.InvariantCulture);
                webServiceActivityNode.AppendChild(methodNameNode);

                //DuplicateMethodNo
                var duplicateMethodNoNode = existingXmlData.Document.CreateElement(@"duplicatemethodno");
                // Written as a plain invariant number, which is the form the Convert.ToInt16 call
                // in ConvertFromXml expects.
                duplicateMethodNoNode.InnerText = Convert.ToString(WebServiceActivitySummary.DuplicateMethodNo, CultureInfo.InvariantCulture);
                webServiceActivityNode.AppendChild(duplicateMethodNoNode);

                //NoOfParams
                var noOfParamsNode = existingXmlData.Document.CreateElement(@"noofparams");
                noOfParamsNode.InnerText = Convert.ToString(WebServiceActivitySummary.NoOfParams, CultureInfo.InvariantCulture);
                webServiceActivityNode.AppendChild(noOfParamsNode);

                //ParamsMappingXML
                var paramsMappingXMLNode = existingXmlData.Document.CreateElement(@"paramsmappingxmltag");
                // Assigning to InnerText escapes the mapping markup, so it is stored as text
                // inside the element. ConvertFromXml reads it back as a single string through
                // Value.
                paramsMappingXMLNode.InnerText = WebServiceActivitySummary.ParamsMappingXML;
                webServiceActivityNode.AppendChild(paramsMappingXMLNode);

                // The element is never appended to the document; only its serialized OuterXml is
                // handed on through the export options.
                exportOptions.WebServiceActivityXml = webServiceActivityNode.OuterXml;
            }

            base.ConvertToXml(existingXmlData, options);

            // Clearing it afterwards keeps this fragment from carrying over to the next node
            // exported with the same options object.
            exportOptions.WebServiceActivityXml = string.Empty;

            return existingXmlData;
        }

        #endregion

        /// <summary>
        /// Appends errors to errorsList instead of throwing; base checks run first.
        /// </summary>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            // Any of the five text settings that is null, empty or whitespace fails the node. For
            // example, if both ClassName and MethodName are blank, one error is still added, not
            // two. DuplicateMethodNo and NoOfParams are not checked.
            if (string.IsNullOrWhiteSpace(WebServiceActivitySummary.WebServiceId) || string.IsNullOrWhiteSpace(WebServiceActivitySummary.WebServiceName)
                || string.IsNullOrWhiteSpace(WebServiceActivitySummary.ClassName) || string.IsNullOrWhiteSpace(WebServiceActivitySummary.MethodName)
                || string.IsNullOrWhiteSpace(WebServiceActivitySummary.ParamsMappingXML))
            {
                // The error text comes from the InvalidWebServiceActivity template, formatted with
                // the node's Identity.Name.
                var errorString = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.InvalidWebServiceActivity), Identity.Name);
                errorsList.Add(errorString);
            }
        }

        /// <summary>
        /// Shared by the parameterless constructor and OnDeserializing.
        /// </summary>
        private void Initialize()
        {
            NodeType = NodeType.WebServiceActivity;
            WebServiceActivitySummary = new WebServiceActivitySummary();
            NodeColorGroup = NodeColorGroup.AutomaticWebService;
        }

        /// <summary>
        /// The data-contract serializer does not run constructors, so this sets the defaults before
        /// deserialization. The deserialized summary then overwrites the fresh one.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// Starts from the base comparison result and adds web-service differences only when both
        /// nodes have the same DesignTimeType.
        /// </summary>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);
            var result = base.CompareWith(nodeCompareInfo);

            if (DesignTimeType == nodeCompareInfo.NodeToCompareWith.DesignTimeType)
            {
                // The other node is taken as a WebServiceActivity because its DesignTimeType
                // matches.
                var webServiceActivityToCompareWith = nodeCompareInfo.NodeToCompareWith as WebServiceActivity;

                var paramMappingHelper = new ParameterMappingHelper();
                // Both mappings are converted to XML documents by ParameterMappingHelper and
                // compared through their InnerXml, not as the raw stored strings.
                var currentNodeParmsMapping = paramMappingHelper.GetParameterCollectionAsXMLDocument(WebServiceActivitySummary.ParamsMappingXML);
                var parmsMappingForCompataringNode = paramMappingHelper.GetParameterCollectionAsXMLDocument(webServiceActivityToCompareWith.WebServiceActivitySummary.ParamsMappingXML);


                if (currentNodeParmsMapping.InnerXml != parmsMappingForCompataringNode?.InnerXml)
                {
                    // A mapping difference is reported as a complex property with the two versions
                    // and no old or new values.
                    result.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.ParametersMapping),
                                                  ArtefactCompareResultStatus.Changed,
                                                  nodeCompareInfo.Version,
                                                  nodeCompareInfo.VersionToCompareWith);
                }

                //ClassName
                if (WebServiceActivitySummary.ClassName != webServiceActivityToCompareWith?.WebServiceActivitySummary.ClassName)
                {
                    result.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.BusinessObject),
                                                 WebServiceActivitySummary.ClassName,
                                                 webServiceActivityToCompareWith?.WebServiceActivitySummary.ClassName,
                                                 ArtefactCompareResultStatus.Changed);
                }

                //WebServiceId
                if (WebServiceActivitySummary.WebServiceId != webServiceActivityToCompareWith?.WebServiceActivitySummary.WebServiceId)
                {
                    // The check compares WebServiceId, but the displayed values are the service
                    // names. For example, two services with the same name but ids "A" and "B" are
                    // reported as changed, with the same name shown on both sides.
                    result.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.WebService),
                                                  WebServiceActivitySummary.WebServiceName,
                                                 webServiceActivityToCompareWith?.WebServiceActivitySummary.WebServiceName,
                                                  ArtefactCompareResultStatus.Changed);
                }

                //MethodName
                if (WebServiceActivitySummary.MethodName != webServiceActivityToCompareWith?.WebServiceActivitySummary.MethodName)
                {
                    result.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Webmethod),
                                                  WebServiceActivitySummary.MethodName,
                                                 webServiceActivityToCompareWith?.WebServiceActivitySummary.MethodName,
                                                  ArtefactCompareResultStatus.Changed);
                }
            }
            // When the design-time types differ, only the base result is returned.
            return result;
        }
    }
}
