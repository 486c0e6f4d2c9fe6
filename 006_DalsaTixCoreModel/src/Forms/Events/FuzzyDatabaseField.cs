using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Class which holds all the information regarding Fields in Fuzzy database.
    /// </summary>
    [DataContract]
    public class FuzzyDatabaseField : IXmlConvertible
    {
        #region Constructor

        /// <summary>
        /// Class's constructor.
        /// </summary>
        public FuzzyDatabaseField()
        {
            // Call common Initialize class for initializing members of the class.
            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the name of the field in Fuzzy database.
        /// </summary>
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the hidden of the fuzzy database field.
        /// </summary>
        [DataMember]
        public bool Hidden
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the indication that you are to be able to map this Fuzzy database field to a custom item from field mapping.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsFilterable { get; set; }

        #endregion
        #region Fuzzy database field Xml Convert

        /// <summary>
        /// Reads xml element.
        /// </summary>
        /// <param name="xmlData">Xml node of the fuzzydatabasefield node</param>
        /// <param name="converterFilter">Converter filter</param>
        /// <returns>Always null.</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // Expects the parent of the fuzzydatabasefield element, not the element itself, and
            // reads only the first such child. If none is found, nothing changes.
            XPathNavigator node = xmlData.XmlNode.SelectSingleNode("fuzzydatabasefield");

            if (node != null)
            {
                // Each child element is optional. A missing one leaves its property at its current
                // value.
                XPathNavigator nodeName = node.SelectSingleNode("name");

                if (nodeName != null)
                {
                    Name = nodeName.Value;
                }

                XPathNavigator nodeHidden = node.SelectSingleNode("hidden");

                if (nodeHidden != null)
                {
                    // ValueAsBoolean throws FormatException for text that is not an xs:boolean,
                    // such as True.
                    Hidden = nodeHidden.ValueAsBoolean;
                }

                XPathNavigator nodeIsFilterable = node.SelectSingleNode("isfilterable");

                if (nodeIsFilterable != null)
                {
                    IsFilterable = nodeIsFilterable.ValueAsBoolean;
                }
            }

            return null;
        }
        #endregion

        #region Fuzzy database Fields Convert to Xml

        /// <summary>
        /// Writes xml element.
        /// </summary>
        /// <param name="existingXmlData">XmlData</param>
        /// <param name="options">options</param>
        /// <returns>The xmldata object.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Required")]
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);

            XmlElement nodefuzzyDatabaseField = existingXmlData.Document.CreateElement("fuzzydatabasefield");

            XmlElement nodeName = existingXmlData.Document.CreateElement("name");
            nodeName.InnerText = Convert.ToString(Name, CultureInfo.InvariantCulture);
            nodefuzzyDatabaseField.AppendChild(nodeName);

            XmlElement nodeHidden = existingXmlData.Document.CreateElement("hidden");
            // Convert.ToString gives True or False. Lowercasing yields true or false, which
            // ValueAsBoolean can read back.
            nodeHidden.InnerText = Convert.ToString(Hidden, CultureInfo.InvariantCulture).ToLowerInvariant();
            nodefuzzyDatabaseField.AppendChild(nodeHidden);

            XmlElement nodeIsFilterable = existingXmlData.Document.CreateElement("isfilterable");
            nodeIsFilterable.InnerText = IsFilterable ? Boolean.TrueString.ToLowerInvariant() : Boolean.FalseString.ToLowerInvariant();
            nodefuzzyDatabaseField.AppendChild(nodeIsFilterable);

            existingXmlData.Xml = nodefuzzyDatabaseField.OuterXml;

            return existingXmlData;
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Used to intialize the variables at one place which could help for deserialization.
        /// </summary>
        private void Initialize()
        {
            // Name starts empty rather than null, so ConvertToXml writes an empty name element for
            // an unnamed field.
            Name = string.Empty;
            Hidden = false;
            IsFilterable = false;
        }

        /// <summary>
        /// Method defined for the DataContract attribute and for which no need to call the 
        /// Initialize method explicitly. Initialize method will be called on deserializing.
        /// </summary>
        /// <param name="context">StreamingContext object used for the serialization process</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips the constructor. Without this call a deserialized field
            // missing a member would hold null or default values instead of these defaults.
            Initialize();
        }

        #endregion
    }
}
