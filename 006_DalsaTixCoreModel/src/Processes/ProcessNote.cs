namespace DalsaTix.Core.Model.Processes
{
    #region Namespaces.

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Xml;

    using DalsaTix.Common;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;
    using Agility.Common.Validation;

    #endregion

    /// <summary>
    /// Implementes the process note class.
    /// </summary>
    [DataContract]
    public class ProcessNote
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessNote"/> class.
        /// </summary>
        public ProcessNote()
        {
            // Defaults keep ConvertToXml from dereferencing null identities on a freshly built
            // note.
            this.ActionedByResource = new ResourceIdentity();
            this.Creator = new ResourceIdentity();
            // DateTime's default value, the same as leaving the field unset.
            this.CreatedDate = new DateTime();
            this.Identity = new ProcessNoteIdentity();
            this.ActionedText = string.Empty;
        }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember]
        public ProcessNoteIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the creator.
        /// </summary>
        /// <value>The creator.</value>
        [DataMember]
        public ResourceIdentity Creator { get; set; }

        /// <summary>
        /// Gets or sets the created date.
        /// </summary>
        /// <value>The created date.</value>
        [DataMember]
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        /// <value>The notes.</value>
        [DataMember]
        public string Notes { get; set; }

        /// <summary>
        /// Gets or sets the actioned.
        /// </summary>
        /// <value>The actioned.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Actioned", Justification = "This is a valid term for us")]
        [DataMember]
        public short Actioned { get; set; }

        /// <summary>
        /// Gets or sets the actioned by resource.
        /// </summary>
        /// <value>The actioned by resource.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Actioned", Justification = "This is a valid term for us")]
        [DataMember]
        public ResourceIdentity ActionedByResource { get; set; }

        /// <summary>
        /// Gets or sets the actioned date.
        /// </summary>
        /// <value>The actioned date.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Actioned", Justification = "This is a valid term for us")]
        [DataMember]
        public DateTime? ActionedDate { get; set; }

        /// <summary>
        /// Gets or sets the actioned text.
        /// </summary>
        /// <value>The actioned text.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Actioned", Justification = "This is a valid term for us")]
        [DataMember]
        public string ActionedText { get; set; }

        #region IXmlConvertible Members

        /// <summary>
        /// Converts to xmldata.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="options">The options.</param>
        /// <returns>
        /// Xml representation of the object in XmlElement.
        /// </returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "options", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Returns the same XmlData with Xml replaced by this note alone, so callers must read
            // Xml before the next note is converted.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            XmlElement root = existingXmlData.Document.CreateElement("processnote");

            XmlElement id = existingXmlData.Document.CreateElement("id");
            id.InnerText = this.Identity.Id;
            root.AppendChild(id);

            XmlElement creatorId = existingXmlData.Document.CreateElement("creatorid");
            creatorId.InnerText = this.Creator.Id;
            root.AppendChild(creatorId);

            XmlElement creationDate = existingXmlData.Document.CreateElement("creationdate");
            // The creation date is written as universal time without milliseconds so the
            // collection reader can parse it with ValueAsDateTime.
            creationDate.InnerText = VariableConverter.ConvertToUniversalTime(
                this.CreatedDate,
                VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            root.AppendChild(creationDate);

            XmlElement notes = existingXmlData.Document.CreateElement("note");
            notes.InnerText = this.Notes;
            root.AppendChild(notes);

            XmlElement actioned = existingXmlData.Document.CreateElement("actioned");
            actioned.InnerText = Convert.ToString(this.Actioned, CultureInfo.InvariantCulture);
            root.AppendChild(actioned);

            XmlElement actionedResourceid = existingXmlData.Document.CreateElement("actionedresourceid");
            actionedResourceid.InnerText = Convert.ToString(this.ActionedByResource.Id, CultureInfo.InvariantCulture);
            root.AppendChild(actionedResourceid);

            XmlElement actionedDate = existingXmlData.Document.CreateElement("actioneddate");
            // An unactioned note writes the nullable date as is, which is an empty string when no
            // date is set; the reader ignores the actioned fields unless actioned is 1.
            if (this.Actioned == 0)
            {
                actionedDate.InnerText = Convert.ToString(this.ActionedDate, CultureInfo.InvariantCulture);
            }
            else
            {
                // Actioned notes get the same universal format as the creation date.
                actionedDate.InnerText = VariableConverter.ConvertToUniversalTime(
                    this.ActionedDate,
                    VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            }

            root.AppendChild(actionedDate);

            XmlElement actionedText = existingXmlData.Document.CreateElement("actionedtext");
            actionedText.InnerText = Convert.ToString(this.ActionedText, CultureInfo.InvariantCulture);
            root.AppendChild(actionedText);

            existingXmlData.Xml = root.OuterXml;

            return existingXmlData;
        }
        #endregion
    }
}
