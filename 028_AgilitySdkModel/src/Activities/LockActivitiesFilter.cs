namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.LockActivitiesFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LockActivitiesFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LockActivitiesFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.LockActivitiesFilter>
    {
        /// <summary>
        /// Gets or sets the max number of activities.
        /// </summary>
        [DataMember(Name = "MaxNumberOfActivities", Order = 1, IsRequired = false)]
        public int MaxNumberOfActivities { get; set; }

        /// <summary>
        /// Gets or sets the activity type.
        /// </summary>
        [DataMember(Name = "ActivityType", Order = 2, IsRequired = false)]
        public short ActivityType { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        [DataMember(Name = "Order", Order = 3, IsRequired = false)]
        public Int16 Order { get; set; }

        /// <summary>
        /// Gets or sets the pool id.
        /// </summary>
        [DataMember(Name = "PoolId", Order = 4, IsRequired = false)]
        public short PoolId { get; set; }

        /// <summary>
        /// Gets or sets the excluded pool id.
        /// </summary>
        [DataMember(Name = "ExcludedPoolId", Order = 5, IsRequired = false)]
        public short? ExcludedPoolId { get; set; }

        /// <summary>
        /// Gets or sets the pool name.
        /// </summary>
        [DataMember(Name = "PoolName", Order = 6, IsRequired = false)]
        public string PoolName { get; set; }

        /// <summary>
        /// Gets or sets the max tenant active auto activities.
        /// </summary>
        [DataMember(Name = "MaxTenantActiveAutoActivities", Order = 7, IsRequired = false)]
        public int MaxTenantActiveAutoActivities { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.LockActivitiesFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Activities.LockActivitiesFilter();
            coreModelObject.MaxNumberOfActivities = this.MaxNumberOfActivities;
            coreModelObject.ActivityType = this.ActivityType;
            coreModelObject.Order = (DalsaTix.Common.LockActivitiesOrder)this.Order;
            coreModelObject.PoolId = this.PoolId;
            coreModelObject.ExcludedPoolId = this.ExcludedPoolId;
            coreModelObject.PoolName = this.PoolName;
            coreModelObject.MaxTenantActiveAutoActivities = this.MaxTenantActiveAutoActivities;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.LockActivitiesFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.MaxNumberOfActivities = coreModelObject.MaxNumberOfActivities;
            this.ActivityType = coreModelObject.ActivityType;
            this.Order = (Int16)coreModelObject.Order;
            this.PoolId = coreModelObject.PoolId;
            this.ExcludedPoolId = coreModelObject.ExcludedPoolId;
            this.PoolName = coreModelObject.PoolName;
            this.MaxTenantActiveAutoActivities = coreModelObject.MaxTenantActiveAutoActivities;
        }
    }
}
