namespace Agility.Sdk.Model.Entities
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the Relationship for an  Entity Definition
    /// </summary>
    [DataContract(Name = "EntityDefinitionRelationship", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityDefinitionRelationship : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Entities.EntityDefinitionRelationship>
    {
        /// <summary>
        /// The extension data object value.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityDefinitionRelationship" /> class.
        /// </summary>
        public EntityDefinitionRelationship()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityDefinitionRelationship" /> class.
        /// </summary>
        /// <param name="entityDefinitionRelationship">The entity definition relationship.</param>
        public EntityDefinitionRelationship(EntityDefinitionRelationship entityDefinitionRelationship)
        {
            // The source is checked first. All four members are then copied.
            ArgumentValidator.ValidateForNotNull("entityDefinitionRelationship", entityDefinitionRelationship);

            this.FromEntityId = entityDefinitionRelationship.FromEntityId;
            this.AttributeId = entityDefinitionRelationship.AttributeId;
            this.ToEntityId = entityDefinitionRelationship.ToEntityId;
            this.RelationshipType = entityDefinitionRelationship.RelationshipType;
        }

        /// <summary>
        /// Defines the from entity id.
        /// </summary>
        [DataMember(Name = "FromEntityId", Order = 1, IsRequired = false)]
        public string FromEntityId { get; set; }

        /// <summary>
        /// Defines the attribute id.
        /// </summary>
        [DataMember(Name = "AttributeId", Order = 2, IsRequired = false)]
        public string AttributeId { get; set; }

        /// <summary>
        /// Defines the to entity id.
        /// </summary>
        [DataMember(Name = "ToEntityId", Order = 3, IsRequired = false)]
        public string ToEntityId { get; set; }

        /// <summary>
        /// Defines the relationship type.
        /// </summary>
        /// <value>The relationship type.</value>
        [DataMember(Name = "RelationshipType", Order = 4, IsRequired = false)]
        public short RelationshipType { get; set; }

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
        /// <returns>EntityDefinitionRelationship.</returns>
        public DalsaTix.Core.Model.Entities.EntityDefinitionRelationship ConvertToCoreModel()
        {
            // The core type has the same simple name as this class, so it is qualified to avoid
            // resolving to the SDK type.
            var entityDefinitionRelationship = new DalsaTix.Core.Model.Entities.EntityDefinitionRelationship();
            entityDefinitionRelationship.FromEntityId = this.FromEntityId;
            entityDefinitionRelationship.AttributeId = this.AttributeId;
            entityDefinitionRelationship.ToEntityId = this.ToEntityId;
            // The cast from short to the enum is not range-checked. A value with no named member,
            // such as 99, passes through as (EntityRelationshipType)99.
            entityDefinitionRelationship.RelationshipType = (DalsaTix.Core.Model.Enumerations.EntityRelationshipType)this.RelationshipType;
            return entityDefinitionRelationship;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.EntityDefinitionRelationship coreModelObject)
        {
            // The argument is checked before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.FromEntityId = coreModelObject.FromEntityId;
            this.AttributeId = coreModelObject.AttributeId;
            this.ToEntityId = coreModelObject.ToEntityId;
            // Cast back to short for the wire. A value survives the round trip only if it fits in
            // a short.
            this.RelationshipType = (short)coreModelObject.RelationshipType;
        }
    }
}
