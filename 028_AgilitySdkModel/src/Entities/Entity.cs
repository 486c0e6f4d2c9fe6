namespace Agility.Sdk.Model.Entities
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Sections;
    using DalsaTix.Core.Model.Entities;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the Entity for an  EntityDefinition
    /// </summary>
    [DataContract(Name = "Entity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Entity : IExtensibleDataObject, ICoreModelConvertible<SPPEntity>
    {
        /// <summary>
        /// The instance of ExtensionDataObject.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="Entity" /> class.
        /// </summary>
        public Entity()
        {
            // Deserialization does not run this constructor, so a member missing from the message
            // leaves that property null. All three children must be non-null before either
            // conversion is called.
            DataFieldsEntity = new ProcessDataFields();
            this.Sections = new SectionsEntity();
            this.StringMappings = new StringMappingsEntity();
        }

        /// <summary>
        /// Gets or sets the Sections.
        /// </summary>
        /// <value>The Sections contained in the Entity.</value>
        [DataMember(Name = "Sections", Order = 1, IsRequired = false)]
        public SectionsEntity Sections { get; set; }

        /// <summary>
        /// Gets or sets the Data Fields.
        /// </summary>
        /// <value>The data fields contained in the Entity.</value>
        [DataMember(Name = "DataFieldsEntity", Order = 2, IsRequired = false)]
        public ProcessDataFields DataFieldsEntity { get; set; }

        /// <summary>
        /// Gets or sets the StringMappings.
        /// </summary>
        /// <value>The string mappings.</value>
        [DataMember(Name = "StringMappings", Order = 3, IsRequired = false)]
        public StringMappingsEntity StringMappings { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData.
        /// </summary>
        /// <value>The instance of ExtensionDataObject.</value>
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>SPPEntity.</returns>
        public SPPEntity ConvertToCoreModel()
        {
            // Each child is dereferenced without a check, so a null Sections, DataFieldsEntity or
            // StringMappings stops the conversion here.
            SPPEntity sppEntity = new SPPEntity();
            sppEntity.DataFieldsEntity = this.DataFieldsEntity.ConvertToCoreModel();
            sppEntity.Sections = this.Sections.ConvertToCoreModel();
            sppEntity.StringMappings = this.StringMappings.ConvertToCoreModel();
            return sppEntity;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(SPPEntity coreModelObject)
        {
            // The argument is checked before any member is read. The nested core objects are
            // handed on unchecked.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Children are filled in place rather than replaced, so the instances created in the
            // constructor, or assigned later, are kept.
            this.DataFieldsEntity.ConvertFromCoreModel(coreModelObject.DataFieldsEntity);
            this.Sections.ConvertFromCoreModel(coreModelObject.Sections);
            this.StringMappings.ConvertFromCoreModel(coreModelObject.StringMappings);
        }
    }
}
