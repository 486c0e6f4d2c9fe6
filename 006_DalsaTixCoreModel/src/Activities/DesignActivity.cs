namespace DalsaTix.Core.Model.Activities
{
    using System;
    using System.Data;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using Agility.Common;
    using Variables;

    /// <summary>
    /// Defines the design time properties of a design activity node
    /// </summary>
    [DataContract]
    public class DesignActivity : ActivityNode, IXmlConvertible
    {
        #region Constructors

        /// <summary>
        /// Initialises a new instance of the DesignActivity class
        /// </summary>
        public DesignActivity()
        {
            // Both constructors set the same node type and colour group; keep them in step.
            this.NodeType = NodeType.DesignActivity;
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
        }

        /// <summary>
        /// Initialises a new instance of the DesignActivity class
        /// </summary>
        /// <param name="process">The process to which this node is a member</param>
        public DesignActivity(ProcessSummary process)
            : base(process)
        {
            this.NodeType = NodeType.DesignActivity;
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
        }

        #endregion

        /// <summary>
        /// Load the state of this node from the stored repository
        /// </summary>
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();

            IActivityRepository repository = RepositoryFactory.CreateActivityRepository();
            repository.GetDesignActivity(this);
        }

        /// <summary>
        /// Save the state of this node to the storage repository
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();

            IActivityRepository repository = RepositoryFactory.CreateActivityRepository();
            // Saving calls the update operation rather than an add, and the identity it returns
            // replaces the current one.
            this.Identity = repository.UpdateDesignActivity(this);
        }

        /// <summary>
        /// Convert the XmlData passed into a DesignActivity
        /// </summary>
        /// <param name="xmlData">A valid DesignActivity Node as XmlData</param>
        /// <param name="converterFilter">filter to identify type of designtime object. e.g. process, case</param>
        /// <returns> returns null: applicable for list and query activities only .</returns>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // The base conversion runs before the null check on xmlData.
            base.ConvertFromXml(xmlData, converterFilter);
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // The "activitydata/designinfo" element must exist; its text value, which includes any
            // descendant text, becomes DesignInfo.
            XPathNavigator activityNavigator = xmlData.XmlNode.SelectSingleNode("activitydata").SelectSingleNode("designinfo");
            this.DesignInfo = activityNavigator.Value;
            return null;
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
            if (this.DesignTimeType == nodeCompareInfo.NodeToCompareWith.DesignTimeType)
            {
                DesignActivity thatDesignActivity = nodeCompareInfo.NodeToCompareWith as DesignActivity;
                // A null DesignInfo on either side is treated as empty, so null and empty text
                // compare as equal.
                string thisDesignInfo = this == null || this.DesignInfo == null? string.Empty : this.DesignInfo;
                string thatDesignInfo = thatDesignActivity?.DesignInfo == null ? string.Empty : thatDesignActivity.DesignInfo;

                // Case is ignored, so notes that differ only in letter case are not reported as
                // changed.
                if (!thisDesignInfo.Equals(thatDesignInfo, StringComparison.OrdinalIgnoreCase))
                {
                    compareResult.ChildArtefacts.AddComplexComparisonProperty(
                        Strings.GetString(StringName.DesignInfo),
                        ArtefactCompareResultStatus.Changed,
                         nodeCompareInfo.Version,
                        nodeCompareInfo.VersionToCompareWith);
                }
            }

            return compareResult;
        }
    }
}
