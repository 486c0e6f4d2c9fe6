/*
 * Represents a tenant resource account and maps it to and from the core TenantResource. It holds
 * an identity, credentials, a numeric resource type, lockout state and a failed-logon count. The
 * constructor creates the nested identity, which both conversions use directly: ConvertToCoreModel
 * calls its ConvertToCoreModel, and ConvertFromCoreModel fills it in place. ResourceType is a
 * short on the wire and is cast to and from the core TenantResourceType enumeration, and
 * AccountLocked corresponds to the core IsLockedOut property.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using ServerModel = DalsaTix.Core.Model.Tenants;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantResource")]
    public class TenantResource : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<ServerModel.TenantResource>
    {
        #region Constructor

        /// <summary>
        /// Identity must exist before either conversion runs, since neither method creates one.
        /// </summary>
        public TenantResource()
        {
            Identity = new TenantResourceIdentity();
        }

        #endregion

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        [DataMember(Order = 1, IsRequired = false, Name = "Identity")]
        public TenantResourceIdentity Identity { get; set; }

        [DataMember(Order = 2, IsRequired = false, Name = "UserName")]
        public string UserName { get; set; }

        [DataMember(Order = 3, IsRequired = false, Name = "Password")]
        public string Password { get; set; }

        /// <summary>
        /// Raw short of the core TenantResourceType value; the casts do no range check, so an
        /// undefined number such as 99 converts unchanged.
        /// </summary>
        [DataMember(Order = 4, IsRequired = false, Name = "ResourceType")]
        public Int16 ResourceType { get; set; }

        [DataMember(Order = 5, IsRequired = false, Name = "AccountLocked")]
        public bool AccountLocked { get; set; }

        [DataMember(Order = 6, IsRequired = false, Name = "LockedOutDateTime")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "OutDate", Justification = "Name is ok")]
        public DateTime? LockedOutDateTime { get; set; }

        [DataMember(Order = 7, IsRequired = false, Name = "FailedLogonAttempts")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Logon", Justification = "Name is ok")]
        public Int16 FailedLogonAttempts { get; set; }

        [DataMember(Order = 8, IsRequired = false, Name = "CurrentUserPassword")]
        public string CurrentUserPassword { get; set; }

        #endregion

        #region IExtensibleDataObject Implementation

        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// Backing field for ExtensionData, which keeps undeclared members across deserialization
        /// and serialization.
        /// </summary>
        ExtensionDataObject extensionDataObjectvalue;

        #endregion

        #region ICoreModelConvertible implementation

        public ServerModel.TenantResource ConvertToCoreModel()
        {
            // Every value, including both password strings, is copied as is into a new core
            // object.
            return new ServerModel.TenantResource()
            {
                Identity = this.Identity.ConvertToCoreModel(),
                UserName = this.UserName,
                Password = this.Password,
                ResourceType = (DalsaTix.Core.Model.Enumerations.TenantResourceType)ResourceType,
                IsLockedOut = this.AccountLocked,
                LockedOutDateTime = this.LockedOutDateTime,
                FailedLogonAttempts = this.FailedLogonAttempts,
                CurrentUserPassword = this.CurrentUserPassword
            };
        }

        public void ConvertFromCoreModel(ServerModel.TenantResource coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            UserName = coreModelObject.UserName;
            Password = coreModelObject.Password;
            ResourceType = (Int16)coreModelObject.ResourceType;
            AccountLocked = coreModelObject.IsLockedOut;
            // A core object without a lockout date leaves LockedOutDateTime unchanged here, so a
            // date already on this instance is kept; when a date is present, it is copied.
            if (coreModelObject.LockedOutDateTime.HasValue)
            {
                LockedOutDateTime = coreModelObject.LockedOutDateTime;
            }
            FailedLogonAttempts = coreModelObject.FailedLogonAttempts;
            CurrentUserPassword = coreModelObject.CurrentUserPassword;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Raises PropertyChanged for the given name only when at least one handler is attached.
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
    }

    /// <summary>
    /// Collection of TenantResource items whose conversion to and from the core collection comes
    /// from BaseCollection.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantResourceCollection")]
    public class TenantResourceCollection : Agility.Sdk.Model.BaseCollection<TenantResource, DalsaTix.Core.Model.Tenants.TenantResource>
    {
    }

}
