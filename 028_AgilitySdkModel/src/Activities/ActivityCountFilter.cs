namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.ActivityCountFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ActivityCountFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityCountFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivityCountFilter>
    {
        /// <summary>
        /// Gets or sets the activity name.
        /// </summary>
        [DataMember(Name = "ActivityName", Order = 1, IsRequired = false)]
        public string ActivityName { get; set; }

        /// <summary>
        /// Gets or sets the process identity.
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets the resources to include type.
        /// </summary>
        [DataMember(Name = "ResourcesToIncludeType", Order = 3, IsRequired = false)]
        public short ResourcesToIncludeType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.ActivityCountFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Activities.ActivityCountFilter();
            coreModelObject.ActivityName = this.ActivityName;
            if (this.ProcessIdentity != null)
            {
                coreModelObject.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
            }
            coreModelObject.ResourcesToIncludeType = this.ResourcesToIncludeType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivityCountFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ActivityName = coreModelObject.ActivityName;
            if (coreModelObject.ProcessIdentity != null)
            {
                this.ProcessIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }
            this.ResourcesToIncludeType = coreModelObject.ResourcesToIncludeType;
        }
    }
}
