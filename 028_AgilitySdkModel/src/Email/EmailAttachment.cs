namespace Agility.Sdk.Model.Email
{
    using System;
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Email attachment settings
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "EmailAttachment")]
    public class EmailAttachment : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Email.EmailAttachment>
    {
        private short type;

        /// <summary>
        /// Typed as object, so whatever runtime type is stored must be one the serializer knows, or
        /// the value cannot cross the wire.
        /// </summary>
        private object attachment;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailAttachment"/> class.
        /// </summary>
        public EmailAttachment()
        {
            // An attachment starts as type 0 with no data. Unlike the other email contracts, this
            // class raises no PropertyChanged.
            this.type = 0;
            this.attachment = null;
        }

        /// <summary>
        /// Gets or sets the attachment type.
        /// Valid values are:
        /// 0 - Native. This is the default.
        /// 1 - HTML
        /// 2 - WEB_RESULTS
        /// 3 - PDF.
        /// </summary>
        [DataMember(Name = "AttachmentType", Order = 1, IsRequired = false)]
        public short AttachmentType
        {
            get
            {
                return this.type;
            }

            set
            {
                this.type = value;
            }
        }

        /// <summary>
        /// Gets or sets the attachment data. The data can be of types: Stream, SessionResult or a file location at attachment server.
        /// </summary>
        [DataMember(Name = "Attachment", Order = 2, IsRequired = false)]
        public object Attachment
        {
            get
            {
                return this.attachment;
            }

            set
            {
                this.attachment = value;
            }
        }

        /// <summary>
        /// Extension data object
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Convert from EmailAttachment to DalsaTix.Core.Model.Email.EmailAttachment
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Email.EmailAttachment</returns>
        public DalsaTix.Core.Model.Email.EmailAttachment ConvertToCoreModel()
        {
            // The attachment object is handed over by reference, not copied. AttachmentType is not
            // checked against the documented values 0 to 3, so any short passes through.
            DalsaTix.Core.Model.Email.EmailAttachment coreModelObject = new DalsaTix.Core.Model.Email.EmailAttachment()
            {
                Attachment = this.Attachment,
                AttachmentType = this.AttachmentType
            };

            return coreModelObject;
        }

        /// <summary>
        /// Convert from DalsaTix.Core.Model.Email.EmailAttachment to EmailAttachment
        /// </summary>
        /// <param name="coreModelObject">DalsaTix.Core.Model.Email.EmailAttachment</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Email.EmailAttachment coreModelObject)
        {
            // A null core object leaves this instance unchanged instead of being rejected.
            if (coreModelObject != null)
            {
                this.Attachment = coreModelObject.Attachment;
                this.AttachmentType = coreModelObject.AttachmentType;
            }
        }
    }
}
