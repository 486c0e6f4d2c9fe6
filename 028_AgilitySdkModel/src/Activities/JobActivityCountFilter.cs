namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.JobActivityCountFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "JobActivityCountFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityCountFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivityCountFilter>
    {
        /// <summary>
        /// Gets or sets the job identity.
        /// </summary>
        [DataMember(Name = "JobIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Jobs.JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Gets or sets the use activity status.
        /// </summary>
        [DataMember(Name = "UseActivityStatus", Order = 2, IsRequired = false)]
        public bool UseActivityStatus { get; set; }

        /// <summary>
        /// Gets or sets the activity status.
        /// </summary>
        [DataMember(Name = "ActivityStatus", Order = 3, IsRequired = false)]
        public Int16 ActivityStatus { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.JobActivityCountFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Activities.JobActivityCountFilter();
            if (this.JobIdentity != null)
            {
                coreModelObject.JobIdentity = this.JobIdentity.ConvertToCoreModel();
            }
            coreModelObject.UseActivityStatus = this.UseActivityStatus;
            coreModelObject.ActivityStatus = (DalsaTix.Core.Model.Enumerations.LiveActivityStatus)this.ActivityStatus;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.JobActivityCountFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.JobIdentity != null)
            {
                this.JobIdentity = new Agility.Sdk.Model.Jobs.JobIdentity();
                this.JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
            }
            this.UseActivityStatus = coreModelObject.UseActivityStatus;
            this.ActivityStatus = (Int16)coreModelObject.ActivityStatus;
        }
    }
}
