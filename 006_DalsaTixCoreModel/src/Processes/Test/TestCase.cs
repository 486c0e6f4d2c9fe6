/*
 * Models a test case: its identity, the process under test and a separate case process,
 * initialization data, script steps, per-node activity configurations and last-modified details.
 * ConvertToXml flattens it into a testcase element. Its activityConfigurations and scriptsteps
 * children are filled from each item's own ConvertToXml. ConvertFromXml reads the same element
 * names back and hands the two collections to XmlConverter. Initialize creates every nested object
 * up front, because both conversion methods write into them without null checks.
 */
#region Using

using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Resources;
using System.Xml.XPath;
using System.Xml;
using System.Globalization;

#endregion

namespace DalsaTix.Core.Model.Processes.Test
{
    [DataContract]
    public class TestCase
    {
        #region Constructors

        public TestCase()
        {
            Initialize();

        }

        #endregion

        #region Properties

        [DataMember]
        public TestCaseIdentity TestCaseIdentity { get; set; }
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }
        [DataMember]
        public ProcessIdentity CaseProcessIdentity { get; set; }
        [DataMember]
        public String Description { get; set; }
        [DataMember]
        public TestInitData InitializationData { get; set; }

        [DataMember]
        public ScriptStepCollection ScriptSteps { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        [DataMember]
        public DateTime LastModifiedOn { get; set; }

        [DataMember]
        public TestActivityConfigurationCollection ActivityConfigurations { get; set; }
        #endregion

        #region Public Methods

        #region XmlConvertible Implementation

        /// <summary>
        /// Uses the shared xmlData as a scratch buffer. Each nested ConvertToXml call overwrites
        /// xmlData.Xml with that item's element, which is appended at once. The test case's own
        /// OuterXml is stored last, so it is what the caller receives. The testcase element is
        /// built in xmlData.Document but is not attached to it.
        /// </summary>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            XmlElement testCase = xmlData.Document.CreateElement("testcase");
            
            // testcaseID
            XmlElement testCaseId = xmlData.Document.CreateElement("testcaseid");  
            testCaseId.InnerText = this.TestCaseIdentity.Id;
            testCase.AppendChild(testCaseId);


            //processid
            XmlElement processId = xmlData.Document.CreateElement("processid");
            processId.InnerText = this.ProcessIdentity.Id;
            testCase.AppendChild(processId);


            //caseProcessid
            XmlElement caseProcessId = xmlData.Document.CreateElement("caseprocessid");
            caseProcessId.InnerText = CaseProcessIdentity.Id;
            testCase.AppendChild(caseProcessId);

            //Test Case Name
            XmlElement testCaseName = xmlData.Document.CreateElement("name");
            testCaseName.InnerText = this.TestCaseIdentity.Name;
            testCase.AppendChild(testCaseName);


            //Description
            XmlElement description = xmlData.Document.CreateElement("description");
            description.InnerText = this.Description;
            testCase.AppendChild(description);

            //Data 
            XmlElement testCaseInitData = xmlData.Document.CreateElement("initdata");
            // XmlConverter serializes the initialization data, and the result is stored as escaped
            // text; ConvertFromXml reads it back from the node's text.
            testCaseInitData.InnerText =  XmlConverter.ConvertToXml(this.InitializationData);
            testCase.AppendChild(testCaseInitData);

            //ActivityConfigurations
            XmlElement activityConfigurations = xmlData.Document.CreateElement("activityConfigurations");
            foreach (TestActivityConfiguration activityConfiguration in this.ActivityConfigurations)
            {
               // Each assignment to InnerXml re-parses the accumulated markup, and children appear
               // in collection order. An empty collection leaves an empty activityConfigurations
               // element.
               activityConfigurations.InnerXml += activityConfiguration.ConvertToXml(xmlData).Xml;   
            }
            testCase.AppendChild(activityConfigurations);

            //ScriptSteps
            XmlElement scriptSteps = xmlData.Document.CreateElement("scriptsteps");
            foreach (ScriptStep scriptstep in this.ScriptSteps)
            {
                // Script steps follow the same pattern, each adding the element that its own
                // ConvertToXml returns.
                scriptSteps.InnerXml += scriptstep.ConvertToXml(xmlData).Xml;
            }
            testCase.AppendChild(scriptSteps);
            
            // last modified
            XmlElement lastModified = xmlData.Document.CreateElement("testcasemodifiedon");
            lastModified.InnerText = VariableConverter.ConvertToUniversalTime(this.LastModifiedOn, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            testCase.AppendChild(lastModified);

            // last modified user
            XmlElement lastModifiedUser = xmlData.Document.CreateElement("testcasemodifiedby");
            lastModifiedUser.InnerText = Convert.ToString(this.LastModifiedUser.Id, System.Globalization.CultureInfo.InvariantCulture);
            testCase.AppendChild(lastModifiedUser);

            xmlData.Xml = testCase.OuterXml;

            return xmlData;
        }

        /// <summary>
        /// Reads scalar fields by name from the child elements of xmlData.XmlNode into the existing
        /// identity objects. testcaseid, processid, caseprocessid, name, description,
        /// testcasemodifiedon, testcasemodifiedby and initdata must all be present. Only
        /// activityConfigurations and scriptsteps may be missing, in which case their collections
        /// are left as they were. When present, the existing collections are passed to XmlConverter
        /// rather than replaced.
        /// </summary>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // A single lock object, created for each call, is passed to both collection
            // conversions.
            Object syncLock = new Object();

            // TestCase Id
            XPathNavigator testCaseIdNode = xmlData.XmlNode.SelectSingleNode("testcaseid");
            this.TestCaseIdentity.Id = testCaseIdNode.Value;

            // Process Id
            XPathNavigator processIdNode = xmlData.XmlNode.SelectSingleNode("processid");
            this.ProcessIdentity.Id = processIdNode.Value;

            // Case Process Id
            XPathNavigator caseProcessIdNode = xmlData.XmlNode.SelectSingleNode("caseprocessid");
            this.CaseProcessIdentity.Id = caseProcessIdNode.Value;

            // Name
            XPathNavigator nameNode = xmlData.XmlNode.SelectSingleNode("name");
            this.TestCaseIdentity.Name = nameNode.Value;

            // Description
            XPathNavigator descriptionNode = xmlData.XmlNode.SelectSingleNode("description");
            this.Description = descriptionNode.Value;

            // last modified
            XPathNavigator lastModifiedNode = xmlData.XmlNode.SelectSingleNode("testcasemodifiedon");
            // XPathNavigator.ValueAsDateTime parses the timestamp from the text that ConvertToXml
            // wrote.
            this.LastModifiedOn = lastModifiedNode.ValueAsDateTime;

            // last modified by
            XPathNavigator lastModifiedByUserNode = xmlData.XmlNode.SelectSingleNode("testcasemodifiedby");
            this.LastModifiedUser.Id = lastModifiedByUserNode.Value;

            XPathNavigator initDataNode = xmlData.XmlNode.SelectSingleNode("initdata");
            // Replaces InitializationData with a new object deserialized from the element's text.
            this.InitializationData = (TestInitData) XmlConverter.ConvertFromXml(initDataNode.Value, typeof(TestInitData));

            XPathNavigator activityConfigurationsNode = xmlData.XmlNode.SelectSingleNode("activityConfigurations");
         
            if (activityConfigurationsNode != null)
            {
                // Wraps the found node, together with the parent xmlData, for XmlConverter to
                // process.
                var activityConfigurationXmlData = new XmlData(activityConfigurationsNode, xmlData);
                XmlConverter.ConvertFromXml(activityConfigurationXmlData, this.ActivityConfigurations, syncLock);
            }

            XPathNavigator scriptstepsNode = xmlData.XmlNode.SelectSingleNode("scriptsteps");
         
            if (scriptstepsNode != null)
            {
                var scriptstepsXmlData = new XmlData(scriptstepsNode, xmlData);
                XmlConverter.ConvertFromXml(scriptstepsXmlData, this.ScriptSteps, syncLock);
            }
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// LastModifiedOn starts at the local current time, and every nested object and collection
        /// starts empty rather than null; only Description stays null.
        /// </summary>
        private void Initialize()
        {
            this.TestCaseIdentity = new TestCaseIdentity();
            this.ProcessIdentity = new ProcessIdentity();
            this.CaseProcessIdentity = new ProcessIdentity();
            this.InitializationData = new TestInitData();
            this.ScriptSteps = new ScriptStepCollection();
            ActivityConfigurations = new TestActivityConfigurationCollection();
            this.LastModifiedOn = System.DateTime.Now;
            this.LastModifiedUser = new ResourceIdentity();
        }

        #endregion
    }
}
