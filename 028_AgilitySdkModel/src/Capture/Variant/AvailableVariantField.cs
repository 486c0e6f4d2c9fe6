namespace Agility.Sdk.Model.Capture.Variant
{
    using System.Runtime.Serialization;
    using Interfaces.CoreModelConversion;

    /// <summary>
    /// Defines a read-only available variant field for a group of document types/classes (variant).  The variant is not known at the time of
    /// a batch run.  The available fields are shared across all members of the group and are only be known after classification of the
    /// document. The value of this property is retrieved on the Document/FieldMetadata node in the resulting Agility Schema XML file.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AvailableVariantField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Variant.AvailableVariantField>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AvailableVariantField"/> class.
        /// </summary>
        public AvailableVariantField()
        {
            // Columns is created here because both conversion methods call into it without a null
            // check. The data contract serializer does not run this constructor, so a deserialized
            // instance whose message omits Columns holds null there.
            this.Id = string.Empty;
            this.Name = string.Empty;
            this.Columns = new TableColumnIdentityCollection();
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
        /// The columns of the field, if the field is in fact a table field.  Multiple columns can exist for a table field.
        /// </summary>
        /// <value>Any <see cref="TableColumnIdentity"/> instance that may be associated with this field.</value>
        [DataMember(Name = "Columns", Order = 3, IsRequired = false)]
        public TableColumnIdentityCollection Columns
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
        /// <returns>Returns an AvailableVariantField object.</returns>
        public DalsaTix.Core.Model.Capture.Variant.AvailableVariantField ConvertToCoreModel()
        {
            var coreObject = new DalsaTix.Core.Model.Capture.Variant.AvailableVariantField();

            coreObject.Id = this.Id;
            coreObject.Name = this.Name;
            // This call requires Columns to be non-null. The items are written into the Columns
            // collection of the new core object.
            this.Columns.ConvertCollectionToCoreModel(coreObject.Columns);

            return coreObject;
        }

        /// <summary>
        /// Takes the given coreModelObject and converts it into instance variables of this SDK object.
        /// </summary>
        /// <param name="coreModelObject">A capture <see cref="DalsaTix.Core.Model.Capture.Variant.AvailableVariantField" /> object to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Variant.AvailableVariantField coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            // Id and Name are copied as they are, null included.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;

            // A null core Columns leaves the current Columns as it is, so an instance reused for
            // several conversions keeps its earlier columns.
            if (coreModelObject.Columns != null)
            {
                this.Columns.ConvertFromCoreModel(coreModelObject.Columns);
            }
        }
    }        
}
