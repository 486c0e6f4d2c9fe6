namespace Agility.Sdk.Model.Capture.Variant
{
    using System.Runtime.Serialization;
    using Server;
    using Interfaces.CoreModelConversion;
    using Capture.Variant;

    /// <summary>
    /// Defines a variant field for a group of document types/classes (variant).  The variant is not known at the time of
    /// a batch run.  The variant fields are shared across all members of the group and are only known after classification of the
    /// document. The value of this property is retrieved on the Document/FieldMetadata node in the resulting Agility Schema XML file.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariantField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Variant.VariantField>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariantField"/> class.
        /// </summary>
        public VariantField()
        {
            // Both column collections are created here because the conversion methods call into
            // them without null checks. Deserialization skips this constructor, so an omitted
            // collection member arrives as null.
            this.Id = string.Empty;
            this.Name = string.Empty;
            this.IgnoredColumns = new TableColumnIdentityCollection();
            this.MaskedColumns = new TableColumnIdentityCollection();
        }
       
        /// <summary>
        /// Gets or sets the Identifier of the field. If the system has persisted this object, then it will have an Id assigned.
        /// Client code may set this value, but certain validation and persistence rules are in effect for enabling/disabling
        /// the setting of this value and the side effects.
        /// </summary>
        /// <value>The unique identifier of the capture field.</value>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        [Identity]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name.  The name as defined by the Variant schema.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// The ignored columns of the field, if the field is in fact a table field.  Multiple columns can exist for a table field.
        /// </summary>
        /// <value>Any <see cref="TableColumnIdentity"/> instance that may be deselected.</value>
        [DataMember(Name = "IgnoredColumns", Order = 3, IsRequired = false)]
        public TableColumnIdentityCollection IgnoredColumns
        {
            get;
            set;
        }

        /// <summary>
        /// If the vairant field is masked. This value if any indicates the field has been masked for sensitive information. 
        /// The MaskedColumns property may provide additional details. This mainly applies to table fields.
        /// </summary>
        [DataMember(Name = "Masked", Order = 4, IsRequired = false)]
        public bool Masked
        {
            // Masked and MaskedColumns are independent. Nothing here requires columns when Masked
            // is true or clears them when it is false.
            get;
            set;
        }

        /// <summary>
        /// A collection of the names of the masked table columns, if the field is a masked table field.
        /// </summary>
        /// <value>Any <see cref="TableColumnIdentity"/> instance that may be masked.</value>
        [DataMember(Name = "MaskedColumns", Order = 5, IsRequired = false)]
        public TableColumnIdentityCollection MaskedColumns
        {
            get;
            set;
        }

        /// <summary>
        /// IExtensibleDataObject member.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the mapping on this object to core model term mappings.
        /// </summary>
        /// <returns>Returns a VariantField object.</returns>
        public DalsaTix.Core.Model.Capture.Variant.VariantField ConvertToCoreModel()
        {
            var coreObject = new DalsaTix.Core.Model.Capture.Variant.VariantField();

            coreObject.Id = this.Id;
            coreObject.Name = this.Name;
            // IgnoredColumns and MaskedColumns must both be non-null here. Their items are written
            // into the matching collections of the new core object.
            this.IgnoredColumns.ConvertCollectionToCoreModel(coreObject.IgnoredColumns);
            coreObject.Masked = this.Masked;
            this.MaskedColumns.ConvertCollectionToCoreModel(coreObject.MaskedColumns);

            return coreObject;
        }

        /// <summary>
        /// Takes the given coreModelObject and converts it into instance variables of this SDK object.
        /// </summary>
        /// <param name="coreModelObject">A capture <see cref="DalsaTix.Core.Model.Capture.Variant.VariantField" /> object to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Variant.VariantField coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;

            // A null core collection leaves the matching collection here unchanged, so a reused
            // instance keeps its earlier columns.
            if (coreModelObject.IgnoredColumns != null)
            {
                this.IgnoredColumns.ConvertFromCoreModel(coreModelObject.IgnoredColumns);
            }
            // Masked is copied whatever MaskedColumns holds.
            this.Masked = coreModelObject.Masked;
            if (coreModelObject.MaskedColumns != null)
            {
                this.MaskedColumns.ConvertFromCoreModel(coreModelObject.MaskedColumns);
            }
        }
    }        
}
