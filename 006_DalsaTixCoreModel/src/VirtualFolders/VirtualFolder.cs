using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.VirtualFolders
{
    /// <summary>
    /// The virtual folder structure of a process map (stored as text).
    /// </summary>
    [DataContract]
    public class VirtualFolder : IXmlConvertible
    {
        [DataMember]
        public string VirtualFolders { get; set; }

        /// <summary>
        /// The id of the folder, where the object stands for one folder of a folder content.
        /// </summary>
        [DataMember]
        public string FolderId { get; set; }

        /// <summary>
        /// Reads the structure from the mapvirtualfolders element, given either that element or
        /// the process element holding it.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            XPathNavigator node = xmlData.XmlNode.SelectSingleNode(XmlTags.MapVirtualFoldersTag) ?? xmlData.XmlNode;
            XPathNavigator structure = node.SelectSingleNode(XmlTags.VirtualFolderStructureTag);
            if (structure != null)
            {
                this.VirtualFolders = structure.Value.Trim();
            }

            return this;
        }

        /// <summary>
        /// Writes the structure as a mapvirtualfolders element.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            XmlElement element = existingXmlData.Document.CreateElement(XmlTags.MapVirtualFoldersTag);
            XmlElement structure = existingXmlData.Document.CreateElement(XmlTags.VirtualFolderStructureTag);
            structure.InnerText = this.VirtualFolders ?? string.Empty;
            element.AppendChild(structure);
            existingXmlData.Xml = element.OuterXml;
            return existingXmlData;
        }
    }
}
