using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Represents the variable mappings of a digital assistant rule
    /// </summary>
    [DataContract(Namespace = CaptureDesign.SolutionData.Namespace)]
    public class DigitalAssistantRuleMappings
    {
        /// <summary>
        /// Create an instance of the DigitalAssistantRuleMappings class
        /// </summary>
        public DigitalAssistantRuleMappings()
        {
            Initialize();
        }

        /// <summary>
        /// Configuration for input variables of the node
        /// </summary>
        [DataMember]
        public VariableMappingCollection InputVariableMappings { get; set; }

        /// <summary>
        /// Configuration for output variables of the node
        /// </summary>
        [DataMember]
        public VariableMappingCollection OutputVariableMappings { get; set; }

        /// <summary>
        /// Values of the node's configuration input variables
        /// </summary>
        [DataMember]
        public VariableValueCollection ActivityInputVariables { get; set; }

        /// <summary>
        /// Values of the node's configuration output variables
        /// </summary>
        [DataMember]
        public VariableValueCollection ActivityOutputVariables { get; set; }

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Returns a serialized XML chunk representing the data.
        /// </summary>
        /// <param name="existingXmlData">Required. XmlData representing the existing xml. New xml will be added.</param>
        /// <param name="options">Config options indicating if ids should be included in the XML.</param>
        /// <returns>A serialized XML chunk representing the data.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            // Built from the caller's Document but returned as a new XmlData; this method itself
            // does not assign existingXmlData.Xml.
            var activityDataElement = existingXmlData.Document.CreateElement("digitalassistantrulemappings");


            // Children are appended in a fixed order: process identity, input mappings, output
            // mappings, then the two activity variable blocks.
            activityDataElement.InnerXml += this.ProcessIdentity.ConvertToXml(existingXmlData).Xml;
            // Inputs must be written before outputs, because ConvertFromXml tells the two mapping
            // blocks apart only by their position.
            activityDataElement.InnerXml += this.InputVariableMappings.ConvertToXml(existingXmlData, options).Xml;
            activityDataElement.InnerXml += this.OutputVariableMappings.ConvertToXml(existingXmlData, options).Xml;
            // These element names must match the ones ConvertFromXml selects with
            // SelectSingleNode.
            activityDataElement.InnerXml += this.ActivityInputVariables.ConvertToXml(existingXmlData, "activityinputvariables").Xml;
            activityDataElement.InnerXml += this.ActivityOutputVariables.ConvertToXml(existingXmlData, "activityoutputvariables").Xml;

            return new XmlData(activityDataElement.OuterXml);
        }


        /// <summary>
        /// Converts from xml.
        /// </summary>
        /// <param name="activityDataNode">The mappings node.</param>
        public void ConvertFromXml(XPathNavigator activityDataNode)
        {
            ArgumentValidator.ValidateForNotNull("activityDataNode", activityDataNode);

            // ProcessIdentity reads from the mappings node itself, not from a child selected here.
            this.ProcessIdentity.ConvertFromXml(activityDataNode);


            //get an interator for the inner variables params element, we only care about its children
            var innerNodeTemp = activityDataNode.Select("cnjinitparams");
            // CurrentPosition is 1-based after MoveNext. The first cnjinitparams element fills
            // InputVariableMappings and the second fills OutputVariableMappings. A third or later
            // element is ignored, and when none exist both collections keep their contents.
            while (innerNodeTemp.MoveNext())
            {
                if (innerNodeTemp.CurrentPosition == 1)
                    this.InputVariableMappings.ConvertFromXml(innerNodeTemp.Current);

                if (innerNodeTemp.CurrentPosition == 2)
                    this.OutputVariableMappings.ConvertFromXml(innerNodeTemp.Current);

            }
            // Unlike the blocks above, the result is passed on without a null check, so varValue
            // is null when the element is absent.
            var varValue = activityDataNode.SelectSingleNode("activityinputvariables");
            this.ActivityInputVariables.ConvertFromXml(varValue);

            var actVarValue = activityDataNode.SelectSingleNode("activityoutputvariables");
            this.ActivityOutputVariables.ConvertFromXml(actVarValue);
        }

        /// <summary>
        /// Returns null both when the list is null and when it is empty, so callers comparing
        /// inputs see a single value for no mappings.
        /// </summary>
        internal VariableMappingCollection GetInputsForCompare()
        {
            if (InputVariableMappings != null && InputVariableMappings.Count > 0)
            {
                return InputVariableMappings;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same rule for outputs: an empty collection is reported as null.
        /// </summary>
        internal VariableMappingCollection GetOutputsForCompare()
        {
            if (OutputVariableMappings != null && OutputVariableMappings.Count > 0)
            {
                return OutputVariableMappings;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// All five members start as new objects so the XML methods can call into them without null
        /// checks.
        /// </summary>
        private void Initialize()
        {
            InputVariableMappings = new VariableMappingCollection();
            OutputVariableMappings = new VariableMappingCollection();
            ActivityInputVariables = new VariableValueCollection();
            ActivityOutputVariables = new VariableValueCollection();
            ProcessIdentity = new ProcessIdentity();
        }
        /// <summary>
        /// Needed because the serializer skips the constructor; ConvertToXml and ConvertFromXml
        /// rely on these members being non-null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
