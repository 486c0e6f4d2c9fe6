namespace Agility.Sdk.Model.Email
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Server settings for Email Step.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "EmailServerSettings")]
    public class EmailServerSettings : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Email.EmailServerSettings>
    {
        private string smtpServerName;

        private EmailServerCredentials smtpCredentials;

        private int smtpPortNumber;

        private bool useSsl;

        private bool internationalCharacterSupport;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailServerSettings"/> class.
        /// </summary>
        public EmailServerSettings()
        {
            // The credentials are created here so that a newly constructed instance starts with an
            // empty credentials object. DataContractSerializer does not
            // run this constructor. A deserialized instance whose payload omits SmtpCredentials
            // therefore has it null, as does one where null was assigned through the setter.
            this.SmtpCredentials = new EmailServerCredentials();
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets name of SMTP server
        /// </summary>
        [DataMember(Name = "SmtpServerName", Order = 1, IsRequired = false)]
        public string SmtpServerName
        {
            get
            {
                return this.smtpServerName;
            }

            set
            {
                this.smtpServerName = value;
                // Each setter raises PropertyChanged with a string that must match the property
                // name exactly, or listeners bound to that name never hear of the change.
                this.OnPropertyChanged("SmtpServerName");
            }
        }

        /// <summary>
        /// Gets or sets SMTP credentials which also contain settings for default sender
        /// </summary>
        [DataMember(Name = "SmtpCredentials", Order = 2, IsRequired = false)]
        public EmailServerCredentials SmtpCredentials
        {
            get
            {
                return this.smtpCredentials;
            }

            set
            {
                this.smtpCredentials = value;
                this.OnPropertyChanged("SmtpCredentials");
            }
        }

        /// <summary>
        /// Gets or sets SMTP port number
        /// </summary>
        [DataMember(Name = "SmtpPortNumber", Order = 3, IsRequired = false)]
        public int SmtpPortNumber
        {
            get
            {
                return this.smtpPortNumber;
            }

            set
            {
                this.smtpPortNumber = value;
                this.OnPropertyChanged("SmtpPortNumber");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use SSL
        /// </summary>
        [DataMember(Name = "UseSsl", Order = 4, IsRequired = false)]
        public bool UseSsl
        {
            get
            {
                return this.useSsl;
            }

            set
            {
                this.useSsl = value;
                this.OnPropertyChanged("UseSsl");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to have international character support 
        /// </summary>
        [DataMember(Name = "InternationalCharacterSupport", Order = 5, IsRequired = false)]
        public bool InternationalCharacterSupport
        {
            get
            {
                return this.internationalCharacterSupport;
            }

            set
            {
                this.internationalCharacterSupport = value;
                this.OnPropertyChanged("InternationalCharacterSupport");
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
        /// Convert from EmailServerSettings to DalsaTix.Core.Model.Email.EmailServerSettings
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Email.EmailServerSettings</returns>
        public DalsaTix.Core.Model.Email.EmailServerSettings ConvertToCoreModel()
        {
            // A null SmtpCredentials gives empty core credentials. The other values are copied as they stand,
            // with no range check on the port number.
            DalsaTix.Core.Model.Email.EmailServerSettings coreModelObject = new DalsaTix.Core.Model.Email.EmailServerSettings()
            {
                SmtpServerName = this.SmtpServerName,
                SmtpCredentials = this.SmtpCredentials != null ? this.SmtpCredentials.ConvertToCoreModel() : new DalsaTix.Core.Model.Email.EmailServerCredentials(),
                SmtpPortNumber = this.SmtpPortNumber,
                UseSsl = this.UseSsl,
                InternationalCharacterSupport = this.InternationalCharacterSupport
            };
            return coreModelObject;
        }

        /// <summary>
        /// Convert from DalsaTix.Core.Model.Email.EmailServerSettings to EmailServerSettings
        /// </summary>
        /// <param name="coreModelObject">DalsaTix.Core.Model.Email.EmailServerSettings</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Email.EmailServerSettings coreModelObject)
        {
            // Every member of the argument is read below, so it is checked before any property is
            // changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.SmtpServerName = coreModelObject.SmtpServerName;
            // A null core credentials object leaves the current credentials untouched rather than
            // clearing them.
            if (coreModelObject.SmtpCredentials != null)
            {
                if (this.SmtpCredentials == null)
                {
                    this.SmtpCredentials = new EmailServerCredentials();
                }

                // An existing credentials object is updated in place, not replaced. Anyone
                // holding a reference to it sees the new values, and no PropertyChanged is raised
                // for SmtpCredentials.
                this.SmtpCredentials.ConvertFromCoreModel(coreModelObject.SmtpCredentials);
            }

            this.SmtpPortNumber = coreModelObject.SmtpPortNumber;
            this.UseSsl = coreModelObject.UseSsl;
            this.InternationalCharacterSupport = coreModelObject.InternationalCharacterSupport;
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
