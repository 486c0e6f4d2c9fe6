namespace Agility.Sdk.Model.Entities
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Entities;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    /// <summary>
    /// Identity definition for the  EntityDefinition.
    /// </summary>
    [DataContract(Name = "EntityDefinitionIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityDefinitionIdentity : IExtensibleDataObject, ICoreModelConvertible<SPPEntityDefinitionIdentity>
    {
        /// <summary>
        /// The instance of ExtensionDataObject.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityDefinitionIdentity" /> class.
        /// </summary>
        public EntityDefinitionIdentity()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityDefinitionIdentity" /> class.
        /// </summary>
        /// <param name="entityDefinitionIdentity">The instance of SDK Model EntityDefinitionIdentity from which the 
        /// SDK Model EntityDefinitionIdentity is to be initialized.</param>
        public EntityDefinitionIdentity(EntityDefinitionIdentity entityDefinitionIdentity)
        {
            // The source is checked before it is read.
            ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);

            // The id and the name are copied from the source.
            this.EntityDefinitionId = entityDefinitionIdentity.EntityDefinitionId;
            this.Name = entityDefinitionIdentity.Name;
        }

        /// <summary>
        /// Gets or sets the entity definition id
        /// </summary>
        /// <value>The entity definition id identifier.</value>
        [DataMember(Name = "EntityDefinitionId", Order = 1, IsRequired = false)]
        [Identity]
        public string EntityDefinitionId { get; set; }

        /// <summary>
        /// Gets or sets the entity definition name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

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
        /// <returns>SPPEntityDefinitionIdentity.</returns>
        public SPPEntityDefinitionIdentity ConvertToCoreModel()
        {
            // A new core object is built on every call, so later changes to this instance do not
            // reach it.
            SPPEntityDefinitionIdentity sppEntityDefinitionIdentity = new SPPEntityDefinitionIdentity();
            // The SDK EntityDefinitionId corresponds to the core ID. The member names differ
            // between the two models.
            sppEntityDefinitionIdentity.ID = this.EntityDefinitionId;
            sppEntityDefinitionIdentity.Name = this.Name;
            return sppEntityDefinitionIdentity;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(SPPEntityDefinitionIdentity coreModelObject)
        {
            // The argument is checked before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Values are copied as they stand, so a null core ID or Name replaces the current one.
            this.EntityDefinitionId = coreModelObject.ID;
            this.Name = coreModelObject.Name;
        }
    }
}
