using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Import
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using Model.Interfaces.CoreModelConversion;

	using obj = DalsaTix.Core.Model.Capture.Import;

    /// <summary>
    /// This class represents the ImportMessageConnector
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportMessageConnector : IExtensibleDataObject, ICoreModelConvertible<obj.ImportMessageConnector>
    {
        #region Constructor

        /// <summary>
        /// Identity is created here because both conversion methods dereference it without a null
        /// check.
        /// </summary>
        public ImportMessageConnector()
        {
            this.Identity = new MessageConnectorIdentity();
        }
        #endregion

		/// <summary>
        /// Gets or sets the Identity property
        /// </summary>
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
		public MessageConnectorIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the Active property
        /// </summary>
        [DataMember(Name = "Active", Order = 1, IsRequired = false)]
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets the MessageConnectionUrl property
        /// </summary>
        [DataMember(Name = "MessageConnectionUrl", Order = 2, IsRequired = false)]
        public string MessageConnectionUrl { get; set; }

        /// <summary>
        /// Gets or sets the MessageConnectionPassword property
        /// </summary>
        [DataMember(Name = "MessageConnectionPassword", Order = 3, IsRequired = false)]
        public string MessageConnectionPassword { get; set; }

        /// <summary>
        /// Gets or sets the AdminPassword property
        /// </summary>
        [DataMember(Name = "AdminPassword", Order = 4, IsRequired = false)]
        public string AdminPassword { get; set; }

        /// <summary>
        /// Gets or sets the MessageConnectionPasswordSecret property
        /// </summary>
        [DataMember(Name = "MessageConnectionPasswordSecret", Order = 5, IsRequired = false)]
        public string MessageConnectionPasswordSecret { get; set; }

        /// <summary>
        /// Gets or sets the AdminPasswordSecret property
        /// </summary>
        [DataMember(Name = "AdminPasswordSecret", Order = 6, IsRequired = false)]
        public string AdminPasswordSecret { get; set; }

        /// <summary>
        /// Gets or sets the CredentialStorageType property
        /// </summary>
        [DataMember(Name = "CredentialStorageType", Order = 7, IsRequired = false)]
        public short CredentialStorageType { get; set; }

        /// <summary>
        /// Gets or sets the Status property
        /// </summary>
        [DataMember(Name = "Status", Order = 8, IsRequired = false)]
        public short Status { get; set; }   

        /// <summary>
        /// Gets or sets the MessageConnectorPasswordChanged property
        /// </summary>
        [DataMember(Name = "MessageConnectorPasswordChanged", Order = 9, IsRequired = false)]
        public bool MessageConnectorPasswordChanged { get; set; }

        /// <summary>
        /// Gets or sets the AdminPasswordChanged property
        /// </summary>
        [DataMember(Name = "AdminPasswordChanged", Order = 9, IsRequired = false)]
        public bool AdminPasswordChanged { get; set; }

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

		#region ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportMessageConnector> Members

        /// <summary>
        /// Converts this object to an equivalent core model object
        /// </summary>
        public obj.ImportMessageConnector ConvertToCoreModel()
        {
            // Identity must be non-null here. Both short codes are cast straight to their enums
            // with no range check, so an undefined number is carried through as is.
            return new obj.ImportMessageConnector()
            {
                Identity = this.Identity.ConvertToCoreModel(),
                Active = this.Active,
                MessageConnectionUrl = this.MessageConnectionUrl,
                MessageConnectionPassword = this.MessageConnectionPassword,
                AdminPassword = this.AdminPassword,
                AdminPasswordSecret = this.AdminPasswordSecret,
                MessageConnectionPasswordSecret = this.MessageConnectionPasswordSecret,
                CredentialStorageType = (CredentialStorageType)this.CredentialStorageType,
                Status = (ImportMessageConnectorStatus)this.Status,
                MessageConnectorPasswordChanged = this.MessageConnectorPasswordChanged,
                AdminPasswordChanged = this.AdminPasswordChanged  
            };
        }

        /// <summary>
        /// Converts from an equivilant core model object
        /// </summary>
        public void ConvertFromCoreModel(obj.ImportMessageConnector coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Converts into the existing Identity rather than creating a new one, so this
            // instance's Identity must still be non-null.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Active = coreModelObject.Active;
            this.MessageConnectionUrl = coreModelObject.MessageConnectionUrl;
            this.MessageConnectionPassword = coreModelObject.MessageConnectionPassword;
            this.AdminPassword = coreModelObject.AdminPassword;
            this.AdminPasswordSecret = coreModelObject.AdminPasswordSecret;
            this.MessageConnectionPasswordSecret = coreModelObject.MessageConnectionPasswordSecret;
            // These enum-to-short casts are the exact reverse of the casts in ConvertToCoreModel,
            // so a code survives a round trip.
            this.CredentialStorageType = (short)coreModelObject.CredentialStorageType;
            this.Status = (short)coreModelObject.Status;
            this.AdminPasswordChanged = coreModelObject.AdminPasswordChanged;
            this.MessageConnectorPasswordChanged = coreModelObject.MessageConnectorPasswordChanged;
        }
        #endregion
    }
}
