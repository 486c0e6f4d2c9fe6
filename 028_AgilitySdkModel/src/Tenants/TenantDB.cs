/*
 * Defines the wire types for tenant database servers and their identities, plus several
 * collections built on BaseCollection, each mapped to a matching core model type. TenantDBServer
 * owns a nested TenantDBServerIdentity that its constructor creates, and both conversion
 * directions hand the identity part to that nested object. The server type is carried as a short
 * on the wire and cast to and from the core enumeration. Conversions from the core model reject a
 * null argument and then overwrite values in place rather than building new objects.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using ServerModel = DalsaTix.Core.Model.Tenants;

namespace Agility.Sdk.Model.Tenants
{
    #region Tenant DB Server
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantDBServer")]
    public class TenantDBServer : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<ServerModel.TenantDBServer>
    {
        #region Constructor
        /// <summary>
        /// The identity object must exist before any conversion, because ConvertFromCoreModel
        /// writes into TenantDBServerIdentity instead of replacing it, and ConvertToCoreModel calls
        /// it directly.
        /// </summary>
        public TenantDBServer()
        {
            Initialize();
        }
        #endregion

        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        [DataMember]
        public TenantDBServerIdentity TenantDBServerIdentity
        { get; set; }

        [DataMember]
        public string AzureDBServer
        { get; set; }

        [DataMember]
        public string DBCreator
        { get; set; }

        [DataMember]
        public string DBCreatorPassword
        { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "Login")]
        public string LoginCreator
        { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "Login")]
        public string LoginCreatorPassword
        { get; set; }

        [DataMember]
        public short NoOfTenants
        { get; set; }

        /// <summary>
        /// Raw short value of the core DatabaseServerType enumeration; the casts in both directions
        /// do no range check, so a value of 2 becomes (DatabaseServerType)2 whether or not a named
        /// member has that value.
        /// </summary>
        [DataMember]
        public short DatabaseServerType
        { get; set; }

        #endregion

        #region IExtensibleDataObject implementation
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }
        /// <summary>
        /// Backing field for ExtensionData, which keeps members read during deserialization that
        /// the contract does not declare.
        /// </summary>
        ExtensionDataObject extensionDataObjectvalue;
        #endregion
        
        #region ICoreModelConvertible implementation
        public ServerModel.TenantDBServer ConvertToCoreModel()
        {
            // Builds a new core object; TenantDBServerIdentity must be non-null here since its
            // ConvertToCoreModel is called without a check.
            return new ServerModel.TenantDBServer()
            {
                TenantServerIdentity = this.TenantDBServerIdentity.ConvertToCoreModel(),
                AzureDBServer = AzureDBServer,
                DBCreator = DBCreator,
                DBCreatorPassword = DBCreatorPassword,
                LoginCreator = LoginCreator,
                LoginCreatorPassword = LoginCreatorPassword,
                NoOfTenants = NoOfTenants,
                DatabaseServerType = (DalsaTix.Core.Model.Enumerations.DatabaseServerType)(DatabaseServerType)
            };
        }

        public void ConvertFromCoreModel(ServerModel.TenantDBServer coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Copies the identity into the nested instance from the constructor; a null
            // TenantServerIdentity on the core object is rejected by the identity's own null
            // check.
            this.TenantDBServerIdentity.ConvertFromCoreModel(coreModelObject.TenantServerIdentity);
            AzureDBServer = coreModelObject.AzureDBServer;
            DBCreator = coreModelObject.DBCreator;
            DBCreatorPassword = coreModelObject.DBCreatorPassword;
            LoginCreator = coreModelObject.LoginCreator;
            LoginCreatorPassword = coreModelObject.LoginCreatorPassword;
            NoOfTenants = coreModelObject.NoOfTenants;
            DatabaseServerType = (short)coreModelObject.DatabaseServerType;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Raises PropertyChanged with the given property name, and does nothing when no handler is
        /// attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {            
            if (this.PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }
        #endregion

        void Initialize()
        {
            TenantDBServerIdentity = new TenantDBServerIdentity();
        }
    }
    #endregion

    #region Tenant Upgrade Collections
    /// <summary>
    /// Collection of upgrade data items whose conversion to and from the core collection comes from
    /// BaseCollection, driven by the two type arguments.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantUpgradeDataCollection")]
    public class TenantUpgradeDataCollection : Agility.Sdk.Model.BaseCollection<TenantUpgradeData, DalsaTix.Core.Model.Tenants.TenantUpgradeData>
    {
    }

    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantUpgradeResultCollection")]
    public class TenantUpgradeResultCollection : Agility.Sdk.Model.BaseCollection<TenantUpgradeResult, DalsaTix.Core.Model.Tenants.TenantUpgradeResult>
    {
    }
    #endregion

    #region Tenant DBServer Identity
    /// <summary>
    /// Id and Name pair for a database server; it sets no defaults, so both stay null until
    /// assigned or converted.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantDBServerIdentity")]
    public class TenantDBServerIdentity : IExtensibleDataObject, ICoreModelConvertible<ServerModel.TenantDBServerIdentity>
    {
        #region Properties
        [DataMember]
        public string Id
        { get; set; }

        [DataMember]
        public string Name
        { get; set; }
        #endregion

        #region IExtensibleDataObject implementation
        public ExtensionDataObject ExtensionData
        { get; set; }
        #endregion
        
        #region ICoreModelConvertible implementation

        public ServerModel.TenantDBServerIdentity ConvertToCoreModel()
        {
            return new ServerModel.TenantDBServerIdentity()
            {
                Id = Id,
                Name = Name
            };
        }

        public void ConvertFromCoreModel(ServerModel.TenantDBServerIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
        }

        #endregion
    }
    #endregion


    #region Tenant DB Server Collection
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantDBServerCollection")]
    public class TenantDBServerCollection : Agility.Sdk.Model.BaseCollection<TenantDBServer, DalsaTix.Core.Model.Tenants.TenantDBServer>
    {
    }
    #endregion

    #region Tenant DB Server Identity Collection
    /// <summary>
    /// Uses its own collection contract name, separate from the server collection, so the two lists
    /// serialize under different names.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantDBServerIdentityCollection")]
    public class TenantDBServerIdentityCollection : Agility.Sdk.Model.BaseCollection<TenantDBServerIdentity, DalsaTix.Core.Model.Tenants.TenantDBServerIdentity>
    {
    }
    #endregion

}
