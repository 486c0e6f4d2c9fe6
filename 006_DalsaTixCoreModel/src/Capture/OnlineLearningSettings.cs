/*
 * Converts online learning settings to and from XML. ConvertToXml builds an onlinelearningsettings
 * element with one child per property and stores its markup in the passed XmlData. ConvertFromXml
 * reads the same three child names relative to XmlData.XmlNode and fills this instance in place.
 * Both methods write and read the same element names.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class OnlineLearningSettings : IXmlConvertible
    {
        /// <summary>
        /// ILM num of samples
        /// </summary>
        [DataMember]
        public short OnlineLearningMaxNewSamples { get; set; }

        [DataMember]
        public bool IsAutomaticOnlineLearningEnabled { get; set; }

        [DataMember]
        public string? OnlineLearningFolderId { get; set; }

        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            var rootNode = existingXmlData.Document.CreateElement("onlinelearningsettings");

            var onlineLearningMaxNewSamples = existingXmlData.Document.CreateElement("onlinelearningmaxnewsamples");

            onlineLearningMaxNewSamples.InnerText = Convert.ToString(this.OnlineLearningMaxNewSamples, CultureInfo.InvariantCulture);
            rootNode.AppendChild(onlineLearningMaxNewSamples);

            var isAutomaticOnlineLearningEnabled = existingXmlData.Document.CreateElement("isautomaticonlinelearningenabled");
            // The flag is written as "1" or "0"; ValueAsBoolean on the read side accepts these as
            // well as "true" and "false".
            isAutomaticOnlineLearningEnabled.InnerText = Convert.ToInt16(this.IsAutomaticOnlineLearningEnabled, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            rootNode.AppendChild(isAutomaticOnlineLearningEnabled);

            var onlineLearningFolderId = existingXmlData.Document.CreateElement("onlinelearningfolderid");
            onlineLearningFolderId.InnerText = Convert.ToString(this.OnlineLearningFolderId, CultureInfo.InvariantCulture);
            rootNode.AppendChild(onlineLearningFolderId);

            // The element is created by Document but never appended to it; only its markup is
            // kept, replacing any earlier Xml value.
            existingXmlData.Xml = rootNode.OuterXml;
            return existingXmlData;
        }

        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            ArgumentValidator.ValidateForNotNull("converterFilter", converterFilter);

            // Each of the three child elements must be present under XmlNode. A sample count
            // outside the short range makes Convert.ToInt16 throw.
            XPathNavigator node = xmlData.XmlNode.SelectSingleNode(@"onlinelearningmaxnewsamples");
            this.OnlineLearningMaxNewSamples = Convert.ToInt16(node.ValueAsInt, CultureInfo.InvariantCulture);

            node = xmlData.XmlNode.SelectSingleNode(@"isautomaticonlinelearningenabled");
            this.IsAutomaticOnlineLearningEnabled = node.ValueAsBoolean;

            node = xmlData.XmlNode.SelectSingleNode(@"onlinelearningfolderid");
            this.OnlineLearningFolderId = node.Value;

            // The same XmlData is returned, not this instance, so callers read the settings from
            // this object.
            return xmlData;
        }
    }
}
