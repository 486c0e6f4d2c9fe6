using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Groupings
{
    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Groupings.GroupingIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "GroupingIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GroupingIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Groupings.GroupingIdentity>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Groupings.GroupingIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Groupings.GroupingIdentity { Id = this.Id, Name = this.Name };
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Groupings.GroupingIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
    }
}
