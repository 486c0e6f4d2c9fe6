using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// A tenant summary.
    /// </summary>
    [DataContract(Name = "TenantSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantSummary : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantSummary>
    {
        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="TenantSummary"/> class.
        /// </summary>
        public TenantSummary()
        {
            // ConvertToCoreModel and ConvertFromCoreModel use Identity and TenantDBServerIdentity
            // without a null check, so both must be non-null when either converter runs. This
            // constructor is the only place that sets them. DataContractSerializer does not run
            // constructors, so after deserialization these hold only what the message carried.
            this.Identity = new TenantIdentity();
            // This is the instance ConvertFromCoreModel fills in place. Replacing it with null
            // makes both converters throw.
            this.TenantDBServerIdentity = new TenantDBServerIdentity();
            // The converters tolerate null here and recreate the instance on the way in. This
            // default only keeps the property non-null for callers.
            this.TenantDataCenterIdentity = new DataCenterIdentity();
            // The converters tolerate null here as well, just like TenantDataCenterIdentity.
            this.TenantStorageAccountIdentity = new StorageAccountIdentity();
        }

        #endregion

        #region IExtensibleDataObject Members
        
        /// <summary>
        /// Backing store for members that this contract does not know. Keeping them lets a round
        /// trip through an older or newer peer carry them back unchanged.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Gets or sets extra data from a foreign third party.
        /// </summary>
        /// <value>
        /// The SDK does not attempt to deserialize any foreign data. It simply sets this value. The responsibility for processing foreign data, if it is desired, is left to a derived class or another class that redefines the serialization of the object, or to an external actor who is aware of the foreign data.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            // The value is never inspected here. It is only held for the serializer.
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }
        #endregion

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public TenantIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        [DataMember(Name = "Status", Order = 2, IsRequired = false)]
        public short Status { get; set; }

        /// <summary>
        /// Gets or sets the tenant DB server identity.
        /// </summary>
        /// <value>The tenant DB server identity.</value>
        [DataMember(Name = "TenantDBServerIdentity", Order = 3, IsRequired = false)]
        public TenantDBServerIdentity TenantDBServerIdentity { get; set; }
        
        /// <summary>
        /// Gets or sets the tenant data center identity.
        /// </summary>
        /// <value>The tenant data center identity.</value>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId="DataCenter", Justification="OK")]
        [DataMember(Name = "TenantDataCenterIdentity", Order = 4, IsRequired = false)]
        public DataCenterIdentity TenantDataCenterIdentity { get; set; }

        /// <summary>
        /// Gets or sets the tenant storage account identity where documents are stored.
        /// </summary>
        /// <value>The tenant storage account identity.</value>
        [DataMember(Name = "TenantStorageAccountIdentity", Order = 5, IsRequired = false)]
        public StorageAccountIdentity TenantStorageAccountIdentity { get; set; }

        /// <summary>
        /// Gets or sets the global tenant statuses.
        /// </summary>
        /// <value>The global tenant statuses.</value>
        [DataMember(Name = "TenantStatuses", Order = 6, IsRequired = false)]
        public TenantStatuses TenantStatuses { get; set; }
        
        /// <summary>
        /// Gets or sets the IsDevEnvironmentExist flag.
        /// </summary>
        [DataMember(Name = "IsDevEnvironmentExist", Order = 7, IsRequired = false)]
        public Boolean IsDevEnvironmentExist { get; set; }

        /// <summary>
        /// Should return an instance of a core model object with values extracted from this Sdk model object.
        /// </summary>
        /// <returns>A fresh core model object.</returns>
        public DalsaTix.Core.Model.Tenants.TenantSummary ConvertToCoreModel()
        {
            // Only members with a core counterpart are copied. Every nested object is converted
            // into a new core instance, not shared.
            var s = new DalsaTix.Core.Model.Tenants.TenantSummary();
            
            // Unchecked: a null Identity throws NullReferenceException here.
            s.Identity = this.Identity.ConvertToCoreModel();
            // TenantStatuses is optional. When it is null, the core object keeps whatever its own
            // constructor gave it.
            if (this.TenantStatuses != null)
            {
                s.TenantStatuses = this.TenantStatuses.ConvertToCoreModel();
            }
            
            // Unchecked, like Identity. A null TenantDBServerIdentity throws here.
            s.TenantDBServerIdentity = this.TenantDBServerIdentity.ConvertToCoreModel();

            // The data center is optional on the way out. A null value is simply not copied.
            if (this.TenantDataCenterIdentity != null)
            {
                s.TenantDataCenterIdentity = this.TenantDataCenterIdentity.ConvertToCoreModel();
            }
            // The storage account is optional in the same way. Documents are stored under this
            // account.
            if (this.TenantStorageAccountIdentity != null)
            {
                s.TenantStorageAccountIdentity = this.TenantStorageAccountIdentity.ConvertToCoreModel();
            }
            
            // This is a plain value copy. An absent member deserializes as false.
            s.IsDevEnvironmentExist = this.IsDevEnvironmentExist;
            
            return s;
        }

        /// <summary>
        /// Should set the current values from the given core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException"><paramref name="coreModelObject"/> is null.</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantSummary coreModelObject)
        {
            // Throws ArgumentNullException before any field is touched, so a null argument leaves
            // this object unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Converts into the existing Identity rather than replacing it. Any reference a caller
            // holds to this.Identity sees the new values.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            // A null TenantStatuses on the core side leaves the current value here as it was, not
            // cleared.
            if (coreModelObject.TenantStatuses != null)
            {
                // A fresh instance each time, so values from an earlier conversion do not leak
                // into this one.
                this.TenantStatuses = new TenantStatuses();
                this.TenantStatuses.ConvertFromCoreModel(coreModelObject.TenantStatuses);
            }
            
            // Converted in place, like Identity. Depends on the instance created by the
            // constructor.
            this.TenantDBServerIdentity.ConvertFromCoreModel(coreModelObject.TenantDBServerIdentity);
            // When the core side has no data center, the current value is kept.
            if (coreModelObject.TenantDataCenterIdentity != null)
            {
                // Recreated because a caller or deserialization may have left it null.
                if (this.TenantDataCenterIdentity == null)
                {
                    this.TenantDataCenterIdentity = new DataCenterIdentity();
                }
                this.TenantDataCenterIdentity.ConvertFromCoreModel(coreModelObject.TenantDataCenterIdentity);
            }
            
            // When the core side has no storage account, the current value is kept.
            if (coreModelObject.TenantStorageAccountIdentity != null)
            {
                // Recreated because a caller or deserialization may have left it null.
                if (this.TenantStorageAccountIdentity == null)
                {
                    this.TenantStorageAccountIdentity = new StorageAccountIdentity();
                }
                this.TenantStorageAccountIdentity.ConvertFromCoreModel(coreModelObject.TenantStorageAccountIdentity);
            }

            IsDevEnvironmentExist = coreModelObject.IsDevEnvironmentExist;
        }

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed between the check
            // and the call cannot cause a null invocation.
            var eventHandler = PropertyChanged;
            if (eventHandler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                eventHandler(this, args);
            }
        }

        #endregion
    }
}
