namespace Agility.Sdk.Model.Security
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Security.ProtectedItem"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProtectedItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProtectedItem : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Security.ProtectedItem>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the artefact type.
        /// </summary>
        [DataMember(Name = "ArtefactType", Order = 2, IsRequired = false)]
        public Int16 ArtefactType { get; set; }

        /// <summary>
        /// Gets or sets the server id.
        /// </summary>
        [DataMember(Name = "ServerId", Order = 3, IsRequired = false)]
        public string ServerId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Security.ProtectedItem ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Security.ProtectedItem();
            coreModelObject.Id = this.Id;
            coreModelObject.ArtefactType = (DalsaTix.Core.Model.Enumerations.SpaPackageItemType)this.ArtefactType;
            coreModelObject.ServerId = this.ServerId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Security.ProtectedItem coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.ArtefactType = (Int16)coreModelObject.ArtefactType;
            this.ServerId = coreModelObject.ServerId;
        }
    }
}
