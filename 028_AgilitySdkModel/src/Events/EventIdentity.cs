namespace Agility.Sdk.Model.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Events.EventIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "EventIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Events.EventIdentity>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the scope.
        /// </summary>
        [DataMember(Name = "Scope", Order = 2, IsRequired = false)]
        public short Scope { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 3, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Events.EventIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Events.EventIdentity();
            coreModelObject.Name = this.Name;
            coreModelObject.Scope = this.Scope;
            coreModelObject.DisplayName = this.DisplayName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Events.EventIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Scope = coreModelObject.Scope;
            this.DisplayName = coreModelObject.DisplayName;
        }
    }
}
