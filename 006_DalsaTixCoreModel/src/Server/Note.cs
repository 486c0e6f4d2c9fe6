namespace DalsaTix.Core.Model.Server
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// A person may have many notes attached to them.
    /// This represents one Note.
    /// </summary>
    [DataContract]
    public class Note
    {

        /// <summary>
        /// Guid used as Id for Note object
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Guid of the parent object of this note.
        /// </summary>
        [DataMember]
        public string OwnerId { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the creator of this note.
        /// </summary>
        [DataMember]
        public string CreatorId { get; set; }

        /// <summary>
        /// Gets or sets the guid of the type of this note.
        /// </summary>
        [DataMember]
        public string TypeId { get; set; }

        /// <summary>
        /// Gets or sets the description of the note type.
        /// </summary>
        [DataMember]
        public string NoteTypeDescription { get; set; }
        /// <summary>
        /// Usedc in reports
        /// </summary>
        [DataMember]
        public string OwnerName { get; set; }

        /// <summary>
        /// Gets or sets the text of the note.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the subject of the note.
        /// </summary>
        [DataMember]
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets the Status of the Note.
        /// </summary>
        [DataMember]
        public short Status { get; set; }

        /// <summary>
        /// Gets or sets the CreatorName of the Note.
        /// </summary>
        [DataMember]
        public string CreatorName { get; set; }

        /// <summary>
        /// Gets or sets the StatusDisplayText.
        /// </summary>
        [DataMember]
        public string StatusDisplayText { get; set; }

        /// <summary>
        /// Gets or sets the StatusImageUrl.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Uri property cannot be serialized by XmlSerializer.")]
        public string StatusImageUrl { get; set; }

        /// <summary>
        /// Gets or sets the createdDate of the Note.
        /// </summary>
        [DataMember]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the lastmodifiedDate of the Note.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }
    }
}
