/*
 * Carries the ID and name pair that AddIn serializes under its "Ref" member, and copies both
 * strings to and from the core AddInIdentity; AddIn.ConvertFromCoreModel creates an instance when
 * its own is null and then fills it through ConvertFromCoreModel.
 */
namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core;

    /// <summary>
    /// Both members are optional on the wire, so a payload without them leaves Id and Name null,
    /// and unknown members are kept in ExtensionData.
    /// </summary>
    [DataContract(Name = "AddInRef", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AddInIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.AddInIdentity>
    {
        /// <summary>
        /// Gets or sets ID
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets display name of the AddIn IDs
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Server.AddInIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Server.AddInIdentity
            {
                Id = this.Id,
                Name = this.Name
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.AddInIdentity coreModelObject)
        {
            // The argument goes through ArgumentValidator before either field is read.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
    }
}
