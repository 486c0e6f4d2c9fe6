namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.LockedActivity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LockedActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LockedActivity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.LockedActivity>
    {
        /// <summary>
        /// Gets or sets the job activity identity.
        /// </summary>
        [DataMember(Name = "JobActivityIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Activities.JobActivityIdentity JobActivityIdentity { get; set; }

        /// <summary>
        /// Gets or sets the activity type.
        /// </summary>
        [DataMember(Name = "ActivityType", Order = 2, IsRequired = false)]
        public Int16 ActivityType { get; set; }

        /// <summary>
        /// Gets or sets the automatic.
        /// </summary>
        [DataMember(Name = "Automatic", Order = 3, IsRequired = false)]
        public bool Automatic { get; set; }

        /// <summary>
        /// Gets or sets the pool id.
        /// </summary>
        [DataMember(Name = "PoolId", Order = 4, IsRequired = false)]
        public short PoolId { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        [DataMember(Name = "Priority", Order = 5, IsRequired = false)]
        public short Priority { get; set; }

        /// <summary>
        /// Gets or sets the order by.
        /// </summary>
        [DataMember(Name = "OrderBy", Order = 6, IsRequired = false)]
        public Int16 OrderBy { get; set; }

        /// <summary>
        /// Gets or sets the due date.
        /// </summary>
        [DataMember(Name = "DueDate", Order = 7, IsRequired = false)]
        public System.DateTime? DueDate { get; set; }

        /// <summary>
        /// Gets or sets the locked date time.
        /// </summary>
        [DataMember(Name = "LockedDateTime", Order = 8, IsRequired = false)]
        public System.DateTime? LockedDateTime { get; set; }

        /// <summary>
        /// Gets or sets the pending date time.
        /// </summary>
        [DataMember(Name = "PendingDateTime", Order = 9, IsRequired = false)]
        public System.DateTime? PendingDateTime { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.LockedActivity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Activities.LockedActivity();
            if (this.JobActivityIdentity != null)
            {
                coreModelObject.JobActivityIdentity = this.JobActivityIdentity.ConvertToCoreModel();
            }
            coreModelObject.ActivityType = (DalsaTix.Core.Model.Enumerations.ActivityType)this.ActivityType;
            coreModelObject.Automatic = this.Automatic;
            coreModelObject.PoolId = this.PoolId;
            coreModelObject.Priority = this.Priority;
            coreModelObject.OrderBy = (DalsaTix.Common.LockActivitiesOrder)this.OrderBy;
            coreModelObject.DueDate = this.DueDate;
            coreModelObject.LockedDateTime = this.LockedDateTime;
            coreModelObject.PendingDateTime = this.PendingDateTime;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.LockedActivity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.JobActivityIdentity != null)
            {
                this.JobActivityIdentity = new Agility.Sdk.Model.Activities.JobActivityIdentity();
                this.JobActivityIdentity.ConvertFromCoreModel(coreModelObject.JobActivityIdentity);
            }
            this.ActivityType = (Int16)coreModelObject.ActivityType;
            this.Automatic = coreModelObject.Automatic;
            this.PoolId = coreModelObject.PoolId;
            this.Priority = coreModelObject.Priority;
            this.OrderBy = (Int16)coreModelObject.OrderBy;
            this.DueDate = coreModelObject.DueDate;
            this.LockedDateTime = coreModelObject.LockedDateTime;
            this.PendingDateTime = coreModelObject.PendingDateTime;
        }
    }
}
