namespace Agility.Sdk.Model.DocumentSet
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeField"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentSetDocTypeField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentSetDocTypeField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeField>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 2, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the field type.
        /// </summary>
        [DataMember(Name = "FieldType", Order = 3, IsRequired = false)]
        public int FieldType { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 4, IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the scope.
        /// </summary>
        [DataMember(Name = "Scope", Order = 5, IsRequired = false)]
        public short Scope { get; set; }

        /// <summary>
        /// Gets or sets the sub fields.
        /// </summary>
        [DataMember(Name = "SubFields", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.DocumentSet.DocumentSetDocTypeFieldCollection SubFields { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeField ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeField();
            coreModelObject.Name = this.Name;
            coreModelObject.DisplayName = this.DisplayName;
            coreModelObject.FieldType = (DalsaTix.Core.Model.Enumerations.VariableType)this.FieldType;
            coreModelObject.Value = this.Value;
            coreModelObject.Scope = this.Scope;
            if (this.SubFields != null)
            {
                coreModelObject.SubFields = new DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeFieldCollection();
                this.SubFields.ConvertCollectionToCoreModel(coreModelObject.SubFields);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.DisplayName = coreModelObject.DisplayName;
            this.FieldType = (int)coreModelObject.FieldType;
            this.Value = coreModelObject.Value;
            this.Scope = coreModelObject.Scope;
            if (coreModelObject.SubFields != null)
            {
                this.SubFields = new Agility.Sdk.Model.DocumentSet.DocumentSetDocTypeFieldCollection();
                this.SubFields.ConvertFromCoreModel(coreModelObject.SubFields);
            }
        }
    }
}
