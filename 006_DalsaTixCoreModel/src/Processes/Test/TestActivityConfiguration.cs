#region Using Directives

//System Using Directives
using System;
using System.DirectoryServices;
using System.Xml;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common.Validation;
using System.Xml.XPath;
using DalsaTix.Core.Model.Users;
using DalsaTix.Common.Xml;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

#endregion

namespace DalsaTix.Core.Model.Processes.Test
{
    /// <summary>
    /// Holds the test configuration for one process node within a test case: the test case and node
    /// identities, the activity settings, an iteration number and last-modified details. It
    /// converts to and from a flat XML element with ConvertToXml and ConvertFromXml.
    /// TestCase.ConvertToXml calls ConvertToXml once for each configuration.
    /// </summary>
    [DataContract]
    public class TestActivityConfiguration
    {
        #region Constructors

        public TestActivityConfiguration()
        {
            Initialize();
        }

        #endregion

        #region Properties

       

        [DataMember]
        public TestCaseIdentity TestCaseIdentity { get; set; }

        [DataMember]
        public ProcessNodeIdentity ProcessNodeIdentity { get; set; }

        [DataMember]
        public TestActivitySettings TestActivitySettings { get; set; }

        [DataMember]
        public int Iteration { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        [DataMember]
        public DateTime LastModifiedOn { get; set; }
        #endregion

        #region Public Methods

        #region XmlConvertible Implementation

        /// <summary>
        /// Builds an activityConfiguration element in the caller's document with one child per
        /// field, then stores its OuterXml in existingXmlData.Xml, replacing whatever was there.
        /// The element itself is never attached to the document. Ids and numbers are written with
        /// the invariant culture, so the text does not depend on the machine's culture.
        /// TestCaseIdentity, ProcessNodeIdentity and LastModifiedUser must be non-null; Initialize
        /// creates them.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);

            XmlElement activityConfig = existingXmlData.Document.CreateElement("activityConfiguration");

            XmlElement testCaseId = existingXmlData.Document.CreateElement("testcaseid");
            testCaseId.InnerText = Convert.ToString(TestCaseIdentity.Id, System.Globalization.CultureInfo.InvariantCulture);
            activityConfig.AppendChild(testCaseId);
            
            XmlElement processId = existingXmlData.Document.CreateElement("processid");
            processId.InnerText = this.ProcessNodeIdentity.ProcessId;
            activityConfig.AppendChild(processId);

            XmlElement nodeId = existingXmlData.Document.CreateElement("nodeid");
            nodeId.InnerText = Convert.ToString(this.ProcessNodeIdentity.NodeId, System.Globalization.CultureInfo.InvariantCulture);
            activityConfig.AppendChild(nodeId);
            
            XmlElement iteration = existingXmlData.Document.CreateElement("iteration");
            iteration.InnerText = Convert.ToString(this.Iteration, System.Globalization.CultureInfo.InvariantCulture);
            activityConfig.AppendChild(iteration);

            XmlElement activitySettings = existingXmlData.Document.CreateElement("activitySettings");
            // XmlConverter turns the settings object into a string, which is stored as text. Any
            // markup in it is therefore escaped inside activitySettings rather than nested as
            // child elements, and ConvertFromXml reads it back from the node's text value.
            activitySettings.InnerText = XmlConverter.ConvertToXml(this.TestActivitySettings);
            activityConfig.AppendChild(activitySettings);

            XmlElement lastModified = existingXmlData.Document.CreateElement("lastmodified");
            lastModified.InnerText = VariableConverter.ConvertToUniversalTime(this.LastModifiedOn, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            activityConfig.AppendChild(lastModified);

            XmlElement lastModifiedUser = existingXmlData.Document.CreateElement("lastmodifieduser");
            lastModifiedUser.InnerText = Convert.ToString(this.LastModifiedUser.Id, System.Globalization.CultureInfo.InvariantCulture);
            activityConfig.AppendChild(lastModifiedUser);

            // Only the string form is handed back; TestCase.ConvertToXml concatenates it into its
            // own activityConfigurations element.
            existingXmlData.Xml = activityConfig.OuterXml;          

            return existingXmlData;
        }

        

        /// <summary>
        /// Reads each field back from the child elements of xmlData.XmlNode by name. Ids are
        /// written into the existing identity objects rather than new ones, so those objects must
        /// already exist. All seven child elements are required, because each lookup result is
        /// dereferenced directly.
        /// </summary>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            
            XPathNavigator testCaseIdNode = xmlData.XmlNode.SelectSingleNode("testcaseid");
            this.TestCaseIdentity.Id = testCaseIdNode.Value;

            XPathNavigator processIdNode = xmlData.XmlNode.SelectSingleNode("processid");
            this.ProcessNodeIdentity.ProcessId = processIdNode.Value;

            XPathNavigator nodeIdNode = xmlData.XmlNode.SelectSingleNode("nodeid");
            // Parsed with the invariant culture, matching the way ConvertToXml wrote the node id.
            this.ProcessNodeIdentity.NodeId = Convert.ToInt16(nodeIdNode.Value, System.Globalization.CultureInfo.InvariantCulture);

            XPathNavigator iterationNode = xmlData.XmlNode.SelectSingleNode("iteration");
            this.Iteration = Convert.ToInt16(iterationNode.Value, System.Globalization.CultureInfo.InvariantCulture);

            XPathNavigator activitySettingsNode = xmlData.XmlNode.SelectSingleNode("activitySettings");
            // Replaces the settings object entirely with the one deserialized from the element's
            // text.
            this.TestActivitySettings = (TestActivitySettings)XmlConverter.ConvertFromXml(activitySettingsNode.Value, typeof(TestActivitySettings));

            XPathNavigator lastModifiedNode = xmlData.XmlNode.SelectSingleNode("lastmodified");
            this.LastModifiedOn = lastModifiedNode.ValueAsDateTime;

            XPathNavigator lastModifiedUserNode = xmlData.XmlNode.SelectSingleNode("lastmodifieduser");
            this.LastModifiedUser.Id = lastModifiedUserNode.Value;
        }
        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates every nested object that the conversion methods dereference and stamps
        /// LastModifiedOn with the local current time; Iteration starts at zero.
        /// </summary>
        private void Initialize()
        {
            this.TestCaseIdentity = new TestCaseIdentity();
            this.ProcessNodeIdentity = new ProcessNodeIdentity();
            this.TestActivitySettings = new TestActivitySettings();
            this.LastModifiedOn = System.DateTime.Now;
            this.LastModifiedUser = new ResourceIdentity();
        }

        #endregion

    }

    
}
