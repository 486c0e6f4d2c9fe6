using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using System;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Processes.Test
{
    /// <summary>
    /// Represents a single test data of a test script.
    /// </summary>
    [DataContract]
    public class ScriptStep
    {
        /// <summary>
        /// ExecutionOrder starts at 0. With no OnDeserializing hook, deserialized steps keep null
        /// for members absent from the data.
        /// </summary>
        public ScriptStep()
        {
            Initialize();
        }

        #region Public Properties
        [DataMember]
        public ScriptStepIdentity ScriptStepIdentity { get; set; }

        [DataMember]
        public TestCaseIdentity TestCaseIdentity { get; set; }

        [DataMember]
        public ScriptAction ActionData { get; set; }

        [DataMember]
        public short ExecutionOrder { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Converts the object into an object instance of XmlData type.
        /// </summary>
        /// <param name="existingXmlData">
        /// The xml object to be used as the container of the resulting
        /// output. May be empty XmlData instance.
        /// </param>
        /// <returns>
        /// An instance of XmlData object that contains the converted
        /// information of this object.
        /// </returns>
        public XmlData ConvertToXml(XmlData existingXmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);

            // Document creates the element, but the element is never attached to it. Only its
            // OuterXml is kept.
            XmlElement xmlScriptStep = existingXmlData.Document.CreateElement("scriptstep");

            XmlElement xmlId = existingXmlData.Document.CreateElement("scriptstepid");
            // InvariantCulture keeps this text the same whatever the server's locale.
            xmlId.InnerText =
                Convert.ToString(ScriptStepIdentity.Id, CultureInfo.InvariantCulture);
            xmlScriptStep.AppendChild(xmlId);

            //the test case id reference
            XmlElement xmlTestCaseId = existingXmlData.Document.CreateElement("testcaseid");
            xmlTestCaseId.InnerText =
                Convert.ToString(TestCaseIdentity.Id, CultureInfo.InvariantCulture);
            xmlScriptStep.AppendChild(xmlTestCaseId);

            //the Script Action Data
            XmlElement xmlActionData = existingXmlData.Document.CreateElement("scriptactiondata");
            // Setting InnerText escapes the serialized action, so it is stored as text inside
            // scriptactiondata. ConvertFromXml reads it back unescaped through Value.
            xmlActionData.InnerText = XmlConverter.ConvertToXml(ActionData);
            xmlScriptStep.AppendChild(xmlActionData);


            // This replaces any Xml the container already held and returns the same instance.
            // ExecutionOrder is not part of this element.
            existingXmlData.Xml = xmlScriptStep.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Reads and converts XmlData object the current instance of this object.
        /// </summary>
        /// <param name="xmlData">
        /// The XmlData object to read the data from.
        /// </param>
        public void ConvertFromXml(XmlData xmlData)
        {
            // The action type is chosen by searching the unescaped action text for each derived
            // root element name in turn. The first match wins, and text matching none deserializes
            // as the base ScriptAction. A new derived action type needs its own branch.
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            //Script Step Id
            XPathNavigator xmlId = xmlData.XmlNode.SelectSingleNode("scriptstepid");
            // Paths are relative to XmlNode, which must be the scriptstep element. A missing child
            // yields null, and reading Value then throws NullReferenceException.
            ScriptStepIdentity.Id = xmlId.Value;

            // the test case id
            XPathNavigator xmlTestCaseId = xmlData.XmlNode.SelectSingleNode("testcaseid");
            TestCaseIdentity.Id = xmlTestCaseId.Value;

            // the script action data
            XPathNavigator xmlActionData = xmlData.XmlNode.SelectSingleNode("scriptactiondata");

            //check for specific test script action type

            if (xmlActionData.Value.Contains("<ScriptAssertionAction"))
                ActionData = (ScriptAssertionAction)XmlConverter.ConvertFromXml(xmlActionData.Value, typeof(ScriptAssertionAction));
            
            else if (xmlActionData.Value.Contains("<VariableValueAction"))
                ActionData = (VariableValueAction)XmlConverter.ConvertFromXml(xmlActionData.Value, typeof(VariableValueAction));
            
            else if (xmlActionData.Value.Contains("<EventScriptAction"))
                ActionData = (EventScriptAction)XmlConverter.ConvertFromXml(xmlActionData.Value, typeof(EventScriptAction));
            
            else if (xmlActionData.Value.Contains("<StateScriptAction"))
                ActionData = (StateScriptAction)XmlConverter.ConvertFromXml(xmlActionData.Value, typeof(StateScriptAction));
            
            else
                //default action type
                ActionData = (ScriptAction)XmlConverter.ConvertFromXml(xmlActionData.Value, typeof(ScriptAction));
        }
        #endregion

        #region Private Methods
        private void Initialize()
        {
            ActionData = new ScriptAction();
            ScriptStepIdentity = new ScriptStepIdentity();
            TestCaseIdentity = new TestCaseIdentity();
        }
        #endregion
    }
}
