namespace Agility.Sdk.Model.Server
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core;

    /// <summary>
    /// Represents user note
    /// </summary>
    [DataContract(Name = "Note", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Note : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.Note>
    {       
        /// <summary>
        /// Gets or sets string ID of the note
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets string ID of the note owner
        /// </summary>
        [DataMember(Name = "OwnerId", Order = 2, IsRequired = false)]
        public string OwnerId { get; set; }

        /// <summary>
        /// Gets or sets an ID of the user, who created the note
        /// </summary>
        [DataMember(Name = "CreatorId", Order = 3, IsRequired = false)]
        public string CreatorId { get; set; }

        /// <summary>
        /// Gets or sets string ID of the note type
        /// </summary>
        [DataMember(Name = "TypeId", Order = 4, IsRequired = false)]
        public string TypeId { get; set; }

        /// <summary>
        /// Gets or sets description of the note type
        /// </summary>
        [DataMember(Name = "NoteTypeDescription", Order = 5, IsRequired = false)]
        public string NoteTypeDescription { get; set; }

        /// <summary>
        /// Gets or sets name of the owner (Batch instance, Document, Step, Task)
        /// </summary>
        [DataMember(Name = "OwnerName", Order = 6, IsRequired = false)]
        public string OwnerName { get; set; }

        /// <summary>
        /// Gets or sets text of the note
        /// </summary>
        [DataMember(Name = "Text", Order = 7, IsRequired = false)]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets subject of the note
        /// </summary>
        [DataMember(Name = "Subject", Order = 8, IsRequired = false)]
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets a value that represents this note's status
        /// </summary>
        [DataMember(Name = "Status", Order = 9, IsRequired = false)]
        public short Status { get; set; }

        /// <summary>
        /// Gets or sets user, who created the note
        /// </summary>
        [DataMember(Name = "CreatorName", Order = 10, IsRequired = false)]
        public string CreatorName { get; set; }

        /// <summary>
        /// Gets or sets status display text
        /// </summary>
        [DataMember(Name = "StatusDisplayText", Order = 11, IsRequired = false)]
        public string StatusDisplayText { get; set; }

        /// <summary>
        /// Gets or sets a URL that points to the status image
        /// </summary>
        [DataMember(Name = "StatusImageUrl", Order = 12, IsRequired = false)]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Uri property cannot be serialized by XmlSerializer.")]
        public string StatusImageUrl { get; set; }

        /// <summary>
        /// Gets or sets creation date of the note
        /// </summary>
        [DataMember(Name = "CreationDate", Order = 13, IsRequired = false)]
        public System.DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the note's last modified date
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 14, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Server.Note ConvertToCoreModel()
        {
            // This is a straight member copy. Status stays a plain short on both sides, unlike
            // NoteFilter, which casts its status to an enum. The dates are not nullable, so a note
            // with no dates set sends DateTime.MinValue for both.
            return new DalsaTix.Core.Model.Server.Note
            {
                Id = this.Id,
                OwnerId = this.OwnerId,
                CreatorId = this.CreatorId,
                TypeId = this.TypeId,
                NoteTypeDescription = this.NoteTypeDescription,
                OwnerName = this.OwnerName,
                Text = this.Text,
                Subject = this.Subject,
                Status = this.Status,
                CreatorName = this.CreatorName,
                StatusDisplayText = this.StatusDisplayText,
                StatusImageUrl = this.StatusImageUrl,
                CreationDate = this.CreationDate,
                LastModifiedDate = this.LastModifiedDate
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.Note coreModelObject)
        {
            // The argument is checked before any of the fourteen members is assigned.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.Id = coreModelObject.Id;
            this.OwnerId = coreModelObject.OwnerId;
            this.CreatorId = coreModelObject.CreatorId;
            this.TypeId = coreModelObject.TypeId;
            this.NoteTypeDescription = coreModelObject.NoteTypeDescription;
            this.OwnerName = coreModelObject.OwnerName;
            this.Text = coreModelObject.Text;
            this.Subject = coreModelObject.Subject;
            this.Status = coreModelObject.Status;
            this.CreatorName = coreModelObject.CreatorName;
            // StatusDisplayText and StatusImageUrl are copied separately from Status, and nothing
            // here keeps the three in step. The image address stays a string and is not parsed, so
            // a malformed value passes through.
            this.StatusDisplayText = coreModelObject.StatusDisplayText;
            this.StatusImageUrl = coreModelObject.StatusImageUrl;
            // Dates keep their DateTimeKind. The data contract serializer writes Utc, Local and
            // Unspecified values differently, so the kind set on the core object affects what
            // clients read.
            this.CreationDate = coreModelObject.CreationDate;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
        }
    }

    /// <summary>
    /// Clients see the contract name NoteCollection. Renaming it changes the wire contract.
    /// </summary>
    [CollectionDataContract(Name = "NoteCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NoteCollection : BaseCollection<Note, DalsaTix.Core.Model.Server.Note>
    {
    }
}
