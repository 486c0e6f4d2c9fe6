namespace Agility.Sdk.Model.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Events.EventCount"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "EventCount", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventCount : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Events.EventCount>
    {
        /// <summary>
        /// Gets or sets the event identity.
        /// </summary>
        [DataMember(Name = "EventIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Events.EventIdentity EventIdentity { get; set; }

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        [DataMember(Name = "Count", Order = 2, IsRequired = false)]
        public short Count { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Events.EventCount ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Events.EventCount();
            if (this.EventIdentity != null)
            {
                coreModelObject.EventIdentity = this.EventIdentity.ConvertToCoreModel();
            }
            coreModelObject.Count = this.Count;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Events.EventCount coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.EventIdentity != null)
            {
                this.EventIdentity = new Agility.Sdk.Model.Events.EventIdentity();
                this.EventIdentity.ConvertFromCoreModel(coreModelObject.EventIdentity);
            }
            this.Count = coreModelObject.Count;
        }
    }
}
