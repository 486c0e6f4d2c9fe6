namespace DalsaTix.Core.Model.Processes
{
    #region Namespaces.

    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Xml;

    using Agility.Common.Validation;

    using DalsaTix.Common;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;

    #endregion

    /// <summary>
    /// Implements the process exception class.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "This is a valid term for us")]
    [DataContract]
    public class ProcessException
    {
        /// <summary>
        ///   Gets or sets the process.
        /// </summary>
        /// <value>The process.</value>
        [DataMember]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        ///   Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        [DataMember]
        public string Code { get; set; }

        /// <summary>
        ///   Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        ///   Gets or sets the server only.
        /// </summary>
        /// <value>The server only.</value>
        [DataMember]
        public short ServerOnly { get; set; }

        /// <summary>
        /// Gets or sets the available to use.
        /// </summary>
        /// <value>
        /// The available to use.
        /// </value>
        [DataMember]
        public short AvailableToUse { get; set; }

        #region IXmlConvertible Members

        /// <summary>
        /// Converts to xmldata.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <returns>Xml representation of the object in XmlElement.</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public XmlElement ConvertToXml(XmlData existingXmlData)
        {
            // Builds an unattached element; the collection writes its own copy of this layout
            // rather than calling this method.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            XmlElement root = existingXmlData.Document.CreateElement("exception");
            XmlElement exceptionCode = existingXmlData.Document.CreateElement("exceptioncode");
            exceptionCode.InnerText = this.Code;
            root.AppendChild(exceptionCode);

            // processmapid and processmapname are always written, empty when Process is null; the
            // reader drops entries whose processmapid is empty.
            XmlElement processId = existingXmlData.Document.CreateElement("processmapid");
            root.AppendChild(processId);

            XmlElement processName = existingXmlData.Document.CreateElement("processmapname");
            root.AppendChild(processName);

            XmlElement description = existingXmlData.Document.CreateElement("description");
            description.InnerText = this.Description;
            root.AppendChild(description);

            XmlElement version = existingXmlData.Document.CreateElement("version");
            // Defaults to 0.000000 so the version element always holds a number the reader can
            // parse as a double.
            version.InnerText = (0).ToString("0.000000", CultureInfo.InvariantCulture);
            if (this.Process != null)
            {
                // Six fixed decimals with the invariant culture, so 1.5 is written as 1.500000
                // whatever the server locale.
                version.InnerText = this.Process.Version.ToString("0.000000", CultureInfo.InvariantCulture);
                processName.InnerText = this.Process.Name;
                processId.InnerText = this.Process.Id;
            }

            root.AppendChild(version);

            // Name and AvailableToUse are not written, so they do not survive a round trip through
            // this XML.
            XmlElement serveronly = existingXmlData.Document.CreateElement("serveronly");
            serveronly.InnerText = Convert.ToString(this.ServerOnly, CultureInfo.InvariantCulture);
            root.AppendChild(serveronly);

            return root;
        }
        #endregion
    }
}
