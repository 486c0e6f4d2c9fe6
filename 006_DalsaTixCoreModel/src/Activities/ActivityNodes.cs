namespace DalsaTix.Core.Model.Activities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Variables;

    #region SleepActivity

    /// <summary>
    /// Represents an activity that waits for a set duration on the process path.
    /// </summary>
    [DataContract]
    public class SleepActivity : ActivityNode, IXmlConvertible
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SleepActivity"/> class.
        /// </summary>
        public SleepActivity()
        {
            // The duration must exist before import, because ConvertFromXml writes into it instead
            // of replacing it.
            this.SleepDuration = new Duration();
            this.NodeType = NodeType.SleepActivity;
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SleepActivity"/> class, which contains the specified
        /// process.
        /// </summary>
        /// <param name="process">Identifies the process that contains the sleep activity.</param>
        public SleepActivity(ProcessSummary process)
            : base(process)
        {
            // The duration must exist before import, because ConvertFromXml writes into it instead
            // of replacing it.
            this.SleepDuration = new Duration();
            this.NodeType = NodeType.SleepActivity;
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets how long the activity sleeps
        /// </summary>
        [DataMember]
        public Duration SleepDuration { get; set; }

        #endregion

        #region public methods and operators

        /// <summary>
        /// Loads a sleep activity from the database.
        /// </summary>
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
            RepositoryFactory.CreateActivityRepository().GetSleepActivity(this);
        }

        /// <summary>
        /// Saves a sleep activity to the database.
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            // The identity is replaced by whatever the repository update returns.
            this.Identity = activityRepository.UpdateSleepActivity(this);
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

            // The total wait is stored as a single sleepinfo value in seconds; a missing
            // activitydata or sleepinfo element makes this throw.
            XPathNavigator node = xmlData.XmlNode.SelectSingleNode("activitydata").SelectSingleNode("sleepinfo");
            // Convert.ToInt16 caps the value at 32767 seconds, a little over nine hours; a larger
            // or non-numeric value throws on import.
            this.SleepDuration.Seconds = Convert.ToInt16(node.Value, CultureInfo.InvariantCulture);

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
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            ProcessExportOptions processExportOptions = (ProcessExportOptions)options;

            // The duration is flattened to whole seconds, the same unit ConvertFromXml reads back.
            processExportOptions.SleepDuration = Convert.ToString(Duration.ConvertIntoSeconds(this.SleepDuration), CultureInfo.InvariantCulture);

            base.ConvertToXml(existingXmlData, options);

            // reset the value of SleepDuration after conversion to xml as it is being reused by multiple nodes of the same process
            processExportOptions.SleepDuration = "0";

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

            ArtefactCompareResult result = base.CompareWith(nodeCompareInfo);

            if (this.DesignTimeType == nodeCompareInfo.NodeToCompareWith.DesignTimeType)
            {
                SleepActivity sleepActivity = nodeCompareInfo.NodeToCompareWith as SleepActivity;

                // The duration writes its own differences straight into the shared result.
                this.SleepDuration.CompareWith(ref result, sleepActivity.SleepDuration);
            }

            return result;
        }
        #endregion
    }
    #endregion

    #region WebServiceActivitySummaryCollection
    /// <summary>
    /// Represents a collection of web service activity data
    /// </summary>
    [CollectionDataContract]
    public class WebServiceActivitySummaryCollection : BaseCollection<WebServiceActivitySummary>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public WebServiceActivitySummaryCollection()
        {
        }
        #endregion
    }
    #endregion

    #region WebServiceActivitySummary
    /// <summary>
    /// Holds the activity summary data of web services along with a few other results
    /// </summary>
    [DataContract]
    public class WebServiceActivitySummary
    {
        #region Public properties

        /// <summary>
        /// Unique identifier in database.
        /// </summary>
        [DataMember]
        public string WebServiceId { get; set; }

        /// <summary>
        /// Unique Class Name in database.
        /// </summary>
        [DataMember]
        public string WebServiceName { get; set; }

        /// <summary>
        /// Load name of the .NET Proxy Class.
        /// </summary>
        [DataMember]
        public string ClassName { get; set; }

        /// <summary>
        /// Method name to be called on the .NET Proxy Class.
        /// </summary>
        [DataMember]
        public string MethodName { get; set; }

        /// <summary>
        /// Gets or sets the duplicate method's sequence number.
        /// </summary>
        /// <value>
        /// The duplicate method sequence number as a <see cref="Int16"/>.
        /// </value>
        [DataMember]
        public short DuplicateMethodNo { get; set; }

        /// <summary>
        /// Value of the Web Service Category ID in the Database.
        /// </summary>
        [DataMember]
        public string WebServiceCatId { get; set; }

        /// <summary>
        /// Number of parameter passed to the Web Service method.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "XML is a technology platform")]
        [DataMember]
        public short NoOfParams { get; set; }

        /// <summary>
        /// Information about passing the parameters to the Web method, stored as a xml string.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "XML is a technology platform")]
        [DataMember]
        public string ParamsMappingXML { get; set; }

        /// <summary>
        /// Gets or sets the settings XML.
        /// </summary>
        [DataMember]
        public string SettingsXml { get; set; }

        /// <summary>
        /// Gets or sets the expected duration in seconds.
        /// </summary>
        public int ExpectedDurationInSeconds { get; set; }
        #endregion

        #region Public methods

        /// <summary>
        /// Converts into string.
        /// </summary>
        /// <param name="proxyPath">The proxy path.</param>
        /// <returns>WebServiceInfo XML string.</returns>
        public string ConvertToWebServiceInfoXml(string proxyPath)
        {
            // Builds a detached WebServiceInfo element holding the service id, name and proxy
            // path, and returns only its markup; msgXmlData's own document is not changed.
            XmlData msgXmlData = new XmlData();

            XmlElement webServiceInfo = msgXmlData.Document.CreateElement("WebServiceInfo");

            XmlElement webService = msgXmlData.Document.CreateElement("WebServiceID");
            // Convert.ToString returns null for a null string, which leaves the element empty.
            webService.InnerText = Convert.ToString(this.WebServiceId, CultureInfo.InvariantCulture);
            webServiceInfo.AppendChild(webService);

            XmlElement wsName = msgXmlData.Document.CreateElement("WebServiceName");
            wsName.InnerText = Convert.ToString(this.WebServiceName, CultureInfo.InvariantCulture);
            webServiceInfo.AppendChild(wsName);

            XmlElement xmlNode = msgXmlData.Document.CreateElement("ProxiesPath");
            xmlNode.InnerText = Convert.ToString(proxyPath, CultureInfo.InvariantCulture);
            webServiceInfo.AppendChild(xmlNode);
            return webServiceInfo.OuterXml;
        }

        #endregion
    }
    #endregion
}
