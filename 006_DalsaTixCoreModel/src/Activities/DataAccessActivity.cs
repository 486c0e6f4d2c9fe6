namespace DalsaTix.Core.Model.Activities
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;  
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common.Utilities.Upgrade;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using Agility.Common;
    using DalsaTix.Common;
    using Variables;

    /// <summary>
    /// Defines the design time properties of a data access activity node
    /// </summary>
    [DataContract]
    public class DataAccessActivity : ActivityNode, IXmlConvertible
    {
        #region Constructors

        /// <summary>
        /// Initialises a new instance of the DataAccessActivity class
        /// </summary>
        public DataAccessActivity()
        {
            // Both constructors set the same node type and colour group; a change to one should be
            // copied to the other.
            this.NodeType = NodeType.DataAccessActivity;
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
        }

        /// <summary>
        /// Initialises a new instance of the DataAccessActivity class
        /// </summary>
        /// <param name="process">The process to which this node is a member</param>
        public DataAccessActivity(ProcessSummary process)
            : base(process)
        {
            this.NodeType = NodeType.DataAccessActivity;
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
        }

        #endregion

        #region Properties

        [DataMember]
        public string QueryStatement { get; set; }
        [DataMember]
        public string DasQuery { get; set; }
        [DataMember]
        public short ActionType { get; set; }

        #endregion

        /// <summary>
        /// Load the state of this node from the stored repository
        /// </summary>
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();

            IActivityRepository repository = RepositoryFactory.CreateActivityRepository();
            repository.GetDataAccessActivity(this);
        }

        /// <summary>
        /// Save the state of this node to the storage repository
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();

            IActivityRepository repository = RepositoryFactory.CreateActivityRepository();
            // The repository returns the identity, which replaces the current one on save.
            this.Identity = repository.AddDataAccessActivity(this);
        }

        /// <summary>
        /// Convert the XmlData passed into a DataAccessActivity
        /// </summary>
        /// <param name="xmlData">A valid DataAccessActivity Node as XmlData</param>
        /// <param name="converterFilter">filter to identify type of designtime object. e.g. process, case</param>
        /// <returns>returns null: applicable for list and query activities only .</returns>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // The base conversion runs before the null check on xmlData.
            base.ConvertFromXml(xmlData, converterFilter);
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // The "activitydata/dataaccess" element and its "dasquery" and "dasaction" children
            // are required; a missing node throws.
            XPathNavigator activityNavigator = xmlData.XmlNode.SelectSingleNode("activitydata").SelectSingleNode("dataaccess");
            XPathNavigator dasQueryNode = activityNavigator.SelectSingleNode("dasquery");
            // Badly formatted stored XML is corrected first, and then the DAS query itself is
            // corrected, and only when it is not empty.
            this.QueryStatement = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dasQueryNode.Value);

            if (!string.IsNullOrEmpty(this.QueryStatement))
            {
                DasConvertor convertor = new DasConvertor();
                this.QueryStatement = convertor.CorrectDasQuery(this.QueryStatement);
            }

            XPathNavigator dasActionNode = activityNavigator.SelectSingleNode("dasaction");
            // The action is parsed with the invariant culture; text that is not a number throws.
            this.ActionType = Convert.ToInt16(dasActionNode.Value, CultureInfo.InvariantCulture);

            return null;
        }

        /// <summary>
        /// Builds the XmlData for the DataAccess activity
        /// </summary>
        /// <param name="existingXmlData">Existing XML data.</param>
        /// <param name="options">Options for the XML conversion.</param>
        /// <returns>the data access activity as xml.</returns>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ProcessExportOptions exportOptions = (ProcessExportOptions)options;

            XmlElement activityNodes = existingXmlData.Document.CreateElement("dataaccess");

            ////Generate XML only if an action type is set.
            if (this.ActionType >= 0)
            {
                //// Add dasquery node
                XmlElement dasQueryNode = existingXmlData.Document.CreateElement("dasquery");
                dasQueryNode.InnerText = this.QueryStatement;
                activityNodes.AppendChild(dasQueryNode);

                // "dasquerystring" is always written, and stays empty when there is no query
                // statement.
                XmlElement dasQueryStringNode = existingXmlData.Document.CreateElement("dasquerystring");
                activityNodes.AppendChild(dasQueryStringNode);

                if (!string.IsNullOrEmpty(this.QueryStatement))
                {
                    ////Get SQL and full DAS string 
                    XmlData dbQueryXmlData = new XmlData(this.QueryStatement);
                    // A non-empty query statement must be XML with a "datamanipulationstmt/sql"
                    // path; when that path is missing, queryNavigator is null and the next line
                    // throws.
                    XPathNavigator queryNavigator = dbQueryXmlData.XmlDocument.CreateNavigator().SelectSingleNode("datamanipulationstmt/sql");

                    ////Fetch sql
                    dasQueryStringNode.InnerText = queryNavigator.Value;
                }

                //// Add dasaction node
                XmlElement dasActionNode = existingXmlData.Document.CreateElement("dasaction");
                dasActionNode.InnerText = Convert.ToString(this.ActionType, CultureInfo.InvariantCulture);
                activityNodes.AppendChild(dasActionNode);
            }

            // The base export reads this XML from the shared options, so it is set just for the
            // base call and cleared after it, so that later nodes do not reuse it.
            exportOptions.DataAccessActivityXml = activityNodes.OuterXml;

            base.ConvertToXml(existingXmlData, options);

            exportOptions.DataAccessActivityXml = null;

            return existingXmlData;
        }

        /// <summary>
        /// Validates the Data Access activity node properties
        /// </summary>
        /// <param name="errorsList">List of errors</param>
        /// <param name="secureServerVariables">The secure server variables.</param>
        /// <param name="caseVariables">Case Variables.</param>
        /// <param name="processVariables">Process Variables.</param>
        /// <param name="overwrite">overwrite</param>
        /// <param name="isSecureVariableUsedInactivity">isSecureVariableUsedInactivity</param>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            ArgumentValidator.ValidateForNotNull("errorList", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            // The error text is built by concatenation, not from a format string, so the node name
            // comes first with no separator in between.
            if (String.IsNullOrWhiteSpace(this.QueryStatement))
            {
                (errorsList).Add(this.Identity.Name + Strings.GetString(StringName.Statement) + Strings.GetString(StringName.Empty));
            }
        }

        /// <summary>
        /// Compares this Node with that of the specified Node
        /// </summary>
        /// <param name="nodeCompareInfo">The Node to compare with</param>
        /// <returns>The result of the comparison</returns>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            //// Sanity Check
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

            ArtefactCompareResult compareResult = base.CompareWith(nodeCompareInfo);
            // The as-cast gives null when the other node is another type; the null-conditional
            // reads below allow for that.
            DataAccessActivity thatDataAccessActivity = nodeCompareInfo.NodeToCompareWith as DataAccessActivity;
            if (this.DesignTimeType == nodeCompareInfo.NodeToCompareWith.DesignTimeType)
            {
                ParameterMappingHelper parameterMappingHelper = new ParameterMappingHelper();

                XmlDocument thisQueryStatementXML = parameterMappingHelper.GetParameterCollectionAsXMLDocument(this.QueryStatement);
                XmlDocument thatQueryStatementXML = parameterMappingHelper.GetParameterCollectionAsXMLDocument(thatDataAccessActivity?.QueryStatement);

                // Both query statements must contain a "sql" element; a missing one makes
                // SelectSingleNode return null and the InnerText read throw.
                string thisQuery = thisQueryStatementXML.SelectSingleNode("//datamanipulationstmt").SelectSingleNode("//sql").InnerText;
                string thatQuery = thatQueryStatementXML.SelectSingleNode("//datamanipulationstmt").SelectSingleNode("//sql").InnerText;

                // This is an ordinal comparison that respects case, unlike the identifier
                // comparisons elsewhere.
                if (thisQuery != thatQuery)
                {
                    compareResult.ChildArtefacts.AddComparisonProperty(
                        Strings.GetString(StringName.QueryStatement),
                        thisQuery,
                        thatQuery,
                        ArtefactCompareResultStatus.Changed);
                }

                //// Output Variables
                if (!JsonConverter.CompareComplexValues(this.GetOutputVariablesForCompare(), thatDataAccessActivity?.GetOutputVariablesForCompare()))
                {
                    compareResult.ChildArtefacts.AddComplexComparisonProperty(
                        Strings.GetString(StringName.MappingLabel),
                        ArtefactCompareResultStatus.Changed,
                         nodeCompareInfo.Version,
                        nodeCompareInfo.VersionToCompareWith);
                }
            }

            return compareResult;
        }
    }
}
