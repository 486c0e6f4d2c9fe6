namespace Agility.Sdk.Model.Dashboards
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FieldFilterInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldFilterInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        [DataMember(Name = "Operator", Order = 2, IsRequired = false)]
        public string Operator { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 3, IsRequired = false)]
        public object Value { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo();
            coreModelObject.Name = this.Name;
            coreModelObject.Operator = this.Operator;
            coreModelObject.Value = this.Value;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Operator = coreModelObject.Operator;
            this.Value = coreModelObject.Value;
        }
    }
}
