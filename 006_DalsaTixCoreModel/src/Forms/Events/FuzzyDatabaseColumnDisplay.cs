/*
 * Holds the display settings of one fuzzy database results column and converts them to and from an
 * XML fragment rooted at a fuzzydatabaseresultsdisplay element. Initialize supplies the defaults
 * and runs from both the constructor and the data-contract deserialization hook, so new and
 * deserialized instances start from the same values. ConvertFromXml overwrites only the properties
 * whose child elements are present. ConvertToXml always writes all five child elements as
 * invariant-culture text.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Logging;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class FuzzyDatabaseColumnDisplay : IXmlConvertible
    {
        public FuzzyDatabaseColumnDisplay()
        {
            Initialize();
        }

        /// <summary>
        /// Column name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }


        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public double PercentageWidth { get; set; }

        [DataMember]
        public double FixedWidth { get; set; }

        /// <summary>
        /// ConvertToXml writes this value to both the widthmode and the position elements; it
        /// defaults to 1.
        /// </summary>
        [DataMember]
        public short WidthMode { get; set; }

        /// <summary>
        /// Defaults to 0 and is filled by ConvertFromXml from the position element, which
        /// ConvertToXml fills from WidthMode rather than from this property.
        /// </summary>
        [DataMember]
        public short Position { get; set; }

        #region IXmlConvertible Members

        /// <summary>
        /// Fills this instance in place and always returns null, so callers must read the result
        /// from the instance they called.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // Looks for a child element of the given node; when it is absent the method returns
            // without changing any property.
            XPathNavigator navigator = xmlData.XmlNode.SelectSingleNode("fuzzydatabaseresultsdisplay");
            if (navigator != null)
            {
                XPathNavigator displayNameNode = navigator.SelectSingleNode("displayname");

                if (displayNameNode != null)
                {
                    DisplayName = displayNameNode.Value;
                }

                XPathNavigator widthModeNode = navigator.SelectSingleNode("widthmode");

                if(widthModeNode != null)
                {
                    // Convert.ToInt16 throws FormatException on non-numeric text such as an empty
                    // element, and OverflowException outside -32768..32767 (for example 40000).
                    // Properties assigned before that point keep their new values.
                    WidthMode = Convert.ToInt16(widthModeNode.Value, CultureInfo.InvariantCulture);
                }

                XPathNavigator percentageWidthNode = navigator.SelectSingleNode("percentagewidth");

                if (percentageWidthNode != null)
                {
                    // With the invariant culture a decimal point is expected, so "12.5" reads as
                    // 12.5 whatever the machine's locale.
                    PercentageWidth = Convert.ToDouble(percentageWidthNode.Value, CultureInfo.InvariantCulture);
                }

                XPathNavigator fixedWidthNode = navigator.SelectSingleNode("fixedwidth");

                if (fixedWidthNode != null)
                {
                    FixedWidth = Convert.ToDouble(fixedWidthNode.Value, CultureInfo.InvariantCulture);
                }

                XPathNavigator positionNode = navigator.SelectSingleNode("position");

                if (positionNode != null)
                {
                    Position = Convert.ToInt16(positionNode.Value, CultureInfo.InvariantCulture);
                }
            }

            return null;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Required")]
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);
            

            // Document is used only to create elements: the tree is never appended to it but is
            // handed back as text through Xml at the end.
            XmlElement topNode = existingXmlData.Document.CreateElement("fuzzydatabaseresultsdisplay");


            XmlElement displayNameNode = existingXmlData.Document.CreateElement("displayname");
            displayNameNode.InnerText = Convert.ToString(this.DisplayName, CultureInfo.InvariantCulture);
            topNode.AppendChild(displayNameNode);

            XmlElement widthModeNode = existingXmlData.Document.CreateElement("widthmode");
            // A short's text has no letters, so lowercasing leaves values like 1 unchanged.
            widthModeNode.InnerText = Convert.ToString(this.WidthMode, CultureInfo.InvariantCulture).ToLowerInvariant();
            topNode.AppendChild(widthModeNode);

            XmlElement percentageWidthNode = existingXmlData.Document.CreateElement("percentagewidth");
            percentageWidthNode.InnerText = Convert.ToString(this.PercentageWidth, CultureInfo.InvariantCulture).ToLowerInvariant();
            topNode.AppendChild(percentageWidthNode);

            XmlElement fixedWidthNode = existingXmlData.Document.CreateElement("fixedwidth");
            fixedWidthNode.InnerText = Convert.ToString(this.FixedWidth, CultureInfo.InvariantCulture).ToLowerInvariant();
            topNode.AppendChild(fixedWidthNode);

            //NOTE: For backwards comatibility, WidthMode is serialized into <position></position> 
            XmlElement positionNode = existingXmlData.Document.CreateElement("position");
            positionNode.InnerText = Convert.ToString(this.WidthMode, CultureInfo.InvariantCulture).ToLowerInvariant();
            topNode.AppendChild(positionNode);
            
            // Replaces whatever Xml held with this fragment; with default values the widthmode,
            // percentagewidth, fixedwidth and position elements hold 1, 20, 100 and 1.
            existingXmlData.Xml = topNode.OuterXml;

            // Returns the same object that was passed in, now carrying the new Xml.
            return existingXmlData;
        }

        #region Private Methods

        /// <summary>
        /// Single source of defaults for both the constructor and OnDeserializing.
        /// </summary>
        private void Initialize()
        {
            DisplayName = string.Empty;
            WidthMode = 1;
            PercentageWidth = 20;
            FixedWidth = 100;
            Position = 0;
        }

        #endregion

        #region Serialization/Deserialization Methods

        /// <summary>
        /// DataContractSerializer builds objects without running the constructor, so this hook
        /// applies the defaults before member values are read; members missing from the stream keep
        /// them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

        #endregion





    }
}
