namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Server;

    /// <summary>
    /// Name and Namespace form the wire contract; renaming either breaks existing clients.
    /// </summary>
    [DataContract(Name = "ResourceDetails", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceDetails : ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceDetails>, IExtensibleDataObject
    {
        private ResourceIdentity identity;

        private ServerIdentity server;

        private string emailAddress;

        private string userId;
        
        /// <summary>
        /// Identity and Server are created here because ConvertFromCoreModel calls into them without
        /// null checks.
        /// </summary>
        public ResourceDetails()
        {
            this.Identity = new ResourceIdentity();
            this.Server = new ServerIdentity();
        }

        /// <summary>
        /// Raised by the setters of Identity, Server, EmailAddress and UserId.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Unique Id and name of the resource.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public ResourceIdentity Identity
        {
            get
            {
                return this.identity;
            }
            set
            {
                if (this.identity != value)
                {
                    this.identity = value;
                    this.OnPropertyChanged("Identity");
                }
            }
        }

        /// <summary>
        /// Unique Id and name of the server where the resource resides.
        /// </summary>
        [DataMember(Name = "Server", Order = 2, IsRequired = false)]
        public ServerIdentity Server
        {
            get
            {
                return this.server;
            }
            set
            {
                if (this.server != value)
                {
                    this.server = value;
                    this.OnPropertyChanged("Server");
                }
            }
        }

        /// <summary>
        /// The email address of the resource.
        /// </summary>
        [DataMember(Name = "EmailAddress", Order = 3, IsRequired = false)]
        public string EmailAddress
        {
            get
            {
                return this.emailAddress;
            }
            set
            {
                if (this.emailAddress != value)
                {
                    // Null is rejected only after the comparison, so null passes while the field
                    // is still null.
                    ArgumentValidator.ValidateForNotNull("value", value);
                    this.emailAddress = value;
                    this.emailAddress = this.emailAddress.Trim();
                    this.OnPropertyChanged("EmailAddress");
                }
            }
        }

        /// <summary>
        /// The user Id of the resource.
        /// </summary>
        [DataMember(Name = "UserId", Order = 4, IsRequired = false)]
        public string UserId
        {
            get
            {
                return this.userId;
            }
            set
            {
                if (this.userId != value)
                {
                    ArgumentValidator.ValidateForNotNull("value", value);
                    // Same trimming rule as EmailAddress: " abc " is stored as "abc".
                    this.userId = value.ToString().Trim();
                    this.OnPropertyChanged("UserId");
                }
            }
        }

        /// <summary>
        /// Was the resource found?
        /// </summary>
        public bool Found { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData object for this object. Required by IExtensibleDataObject interface.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceDetails> Members

        /// <summary>
        /// Converts this SDK model object instance to an AMS core model object instance.
        /// </summary>
        /// <returns></returns>
        public virtual DalsaTix.Core.Model.Resources.ResourceDetails ConvertToCoreModel()
        {
            // Found has no DataMember attribute, so it is never serialized. It travels only
            // through these converters, and a deserialized instance holds false.
            return new DalsaTix.Core.Model.Resources.ResourceDetails
                       {
                           Identity = (this.Identity ?? new ResourceIdentity()).ConvertToCoreModel(), 
                           Server = (this.Server ?? new ServerIdentity()).ConvertToCoreModel(), 
                           EmailAddress = this.EmailAddress, 
                           UserId = this.UserId, 
                           Found = this.Found, 
                       };
        }

        /// <summary>
        /// Converts the AMS core model object instance to an SDK model object instance.
        /// </summary>
        /// <param name="coreModelObject">The AMS core model object to be converted.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceDetails coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Identity and Server are filled in place, so no change is reported for them.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Server.ConvertFromCoreModel(coreModelObject.Server);
            // Goes through the trimming setters: a null core value throws unless the current value
            // is also null, and surrounding spaces are dropped.
            this.EmailAddress = coreModelObject.EmailAddress;
            this.UserId = coreModelObject.UserId;
            this.Found = coreModelObject.Found;
        }
        #endregion
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
