namespace Agility.Sdk.Model.Email
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Email recipient
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "Recipient")]
    public class Recipient : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Email.Recipient>
    {
        private short type;

        /// <summary>
        /// The documentation pairs each RecipientType with a target type (0 a string, 1 a document
        /// property, 2 a document action, 3 IMAP settings). Neither the setter nor the conversions
        /// check that the two agree.
        /// </summary>
        private object emailTarget;

        /// <summary>
        /// Initializes a new instance of the <see cref="Recipient"/> class.
        /// </summary>
        public Recipient()
        {
            // A recipient starts as type 0, an email address, with no target set.
            this.type = 0;
            this.emailTarget = null;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets data type of email target. Valid values are:
        /// 0 - Email address. This is the default.
        /// 1 - Document property object.
        /// 2 - Action on document.
        /// 3 - IMAP email address
        /// </summary>
        [DataMember(Name = "RecipientType", Order = 1, IsRequired = false)]
        public short RecipientType
        {
            get
            {
                return this.type;
            }

            set
            {
                this.type = value;
                this.OnPropertyChanged("RecipientType");
            }
        }

        /// <summary>
        /// Gets or sets the email target. This can be one of the following:
        /// string - Email address.
        /// DocPropertyInfo - Document property object. The email will be sent to the specified document property.
        /// DocActionInfo - Document action object. The email will be sent to all targets specified for such action.
        /// ImapSettings - Imap email address plus all the settings to connect to the mail server.
        /// </summary>
        [DataMember(Name = "EmailTarget", Order = 2, IsRequired = false)]
        public object EmailTarget
        {
            get
            {
                return this.emailTarget;
            }

            set
            {
                this.emailTarget = value;
                this.OnPropertyChanged("EmailTarget");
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
        /// Convert from Recipient to DalsaTix.Core.Model.Email.Recipient
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Email.Recipient</returns>
        public DalsaTix.Core.Model.Email.Recipient ConvertToCoreModel()
        {
            // The target is handed over by reference, not copied, and RecipientType is passed
            // through unchecked.
            DalsaTix.Core.Model.Email.Recipient coreModelObject = new DalsaTix.Core.Model.Email.Recipient
            {
                EmailTarget = this.EmailTarget,
                RecipientType = this.RecipientType
            };

            return coreModelObject;
        }
 
        /// <summary>
        /// Convert from DalsaTix.Core.Model.Email.Recipient to Recipient
        /// </summary>
        /// <param name="coreModelObject">DalsaTix.Core.Model.Email.Recipient</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Email.Recipient coreModelObject)
        {
            // A null core object leaves this recipient unchanged instead of being rejected.
            if (coreModelObject != null)
            {
                this.EmailTarget = coreModelObject.EmailTarget;
                this.RecipientType = coreModelObject.RecipientType;
            }
        }

        /// <summary>
        /// Called when a property value changes.
        /// </summary>
        /// <param name="propertyName">Name of the property value that changed</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
