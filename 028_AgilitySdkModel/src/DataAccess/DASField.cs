namespace Agility.Sdk.Model.DataAccess
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DAS.DASField"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DASField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DASField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DAS.DASField>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        [DataMember(Name = "Type", Order = 2, IsRequired = false)]
        public Int16 Type { get; set; }

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        [DataMember(Name = "Length", Order = 3, IsRequired = false)]
        public int Length { get; set; }

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        [DataMember(Name = "Scale", Order = 4, IsRequired = false)]
        public int Scale { get; set; }

        /// <summary>
        /// Gets or sets the default.
        /// </summary>
        [DataMember(Name = "Default", Order = 5, IsRequired = false)]
        public string Default { get; set; }

        /// <summary>
        /// Gets or sets the is nullable.
        /// </summary>
        [DataMember(Name = "IsNullable", Order = 6, IsRequired = false)]
        public bool IsNullable { get; set; }

        /// <summary>
        /// Gets or sets the property.
        /// </summary>
        [DataMember(Name = "Property", Order = 7, IsRequired = false)]
        public short Property { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.DAS.DASField ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.DAS.DASField();
            coreModelObject.Name = this.Name;
            coreModelObject.Type = (DalsaTix.Core.Model.Enumerations.DASDataType)this.Type;
            coreModelObject.Length = this.Length;
            coreModelObject.Scale = this.Scale;
            coreModelObject.Default = this.Default;
            coreModelObject.IsNullable = this.IsNullable;
            coreModelObject.Property = this.Property;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DAS.DASField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Type = (Int16)coreModelObject.Type;
            this.Length = coreModelObject.Length;
            this.Scale = coreModelObject.Scale;
            this.Default = coreModelObject.Default;
            this.IsNullable = coreModelObject.IsNullable;
            this.Property = coreModelObject.Property;
        }
    }
}
