namespace Agility.Sdk.Model.Reports
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.ReportFieldEntity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ReportFieldEntity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportFieldEntity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.ReportFieldEntity>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "ID", Order = 2, IsRequired = false)]
        public string ID { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.ReportFieldEntity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.ReportFieldEntity();
            coreModelObject.Name = this.Name;
            coreModelObject.ID = this.ID;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.ReportFieldEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.ID = coreModelObject.ID;
        }
    }

    /// <summary>
    /// A collection of <see cref="ReportFieldEntity"/>.
    /// </summary>
    [CollectionDataContract(Name = "ReportFieldEntityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportFieldEntityCollection : BaseCollection<ReportFieldEntity, DalsaTix.Core.Model.Server.ReportFieldEntity>
    {
    }
}
