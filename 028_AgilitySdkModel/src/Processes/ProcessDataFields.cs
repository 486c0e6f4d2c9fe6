namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Entities;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// The data fields of an entity or process; the SDK form of <see cref="ProcessDataFieldsEntity"/>.
    /// </summary>
    [DataContract(Name = "ProcessDataFields", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessDataFields : IExtensibleDataObject, ICoreModelConvertible<ProcessDataFieldsEntity>
    {
        /// <summary>
        /// Initializes a new instance with an empty field list.
        /// </summary>
        public ProcessDataFields()
        {
            this.Fields = new ProcessDataFieldCollection();
        }

        /// <summary>
        /// Gets or sets the fields.
        /// </summary>
        [DataMember(Name = "Fields", Order = 1, IsRequired = false)]
        public ProcessDataFieldCollection Fields { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public ProcessDataFieldsEntity ConvertToCoreModel()
        {
            var coreModelObject = new ProcessDataFieldsEntity();
            if (this.Fields != null)
            {
                this.Fields.ConvertCollectionToCoreModel(coreModelObject.Fields);
            }

            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(ProcessDataFieldsEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Fields = new ProcessDataFieldCollection();
            if (coreModelObject.Fields != null)
            {
                this.Fields.ConvertFromCoreModel(coreModelObject.Fields);
            }
        }
    }

    /// <summary>
    /// One data field with its list values; the SDK form of <see cref="ProcessDataFieldEntity"/>.
    /// </summary>
    [DataContract(Name = "ProcessDataField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessDataField : IExtensibleDataObject, ICoreModelConvertible<ProcessDataFieldEntity>
    {
        /// <summary>
        /// Gets or sets the field.
        /// </summary>
        [DataMember(Name = "Field", Order = 1, IsRequired = false)]
        public DataField Field { get; set; }

        /// <summary>
        /// Gets or sets the list values of the field.
        /// </summary>
        [DataMember(Name = "List", Order = 2, IsRequired = false)]
        public DataFieldCollection List { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public ProcessDataFieldEntity ConvertToCoreModel()
        {
            var coreModelObject = new ProcessDataFieldEntity();
            if (this.Field != null)
            {
                coreModelObject.Field = this.Field.ConvertToCoreModel();
            }

            if (this.List != null)
            {
                this.List.ConvertCollectionToCoreModel(coreModelObject.List);
            }

            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(ProcessDataFieldEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Field = null;
            if (coreModelObject.Field != null)
            {
                this.Field = new DataField();
                this.Field.ConvertFromCoreModel(coreModelObject.Field);
            }

            this.List = new DataFieldCollection();
            if (coreModelObject.List != null)
            {
                this.List.ConvertFromCoreModel(coreModelObject.List);
            }
        }
    }

    /// <summary>
    /// A list of process data fields.
    /// </summary>
    [CollectionDataContract(Name = "ProcessDataFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessDataFieldCollection : BaseCollection<ProcessDataField, ProcessDataFieldEntity>
    {
    }
}
