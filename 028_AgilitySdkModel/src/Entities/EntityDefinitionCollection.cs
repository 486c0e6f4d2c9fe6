/*
 * Declares the serializable collections for entity definitions, definition identities, string
 * mappings and data fields, plus the StringMapping element. Each collection is an empty subclass
 * of BaseCollection that pairs an SDK element type with its core entity type. StringMapping copies
 * its four strings to and from a core StringMappingEntity.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Entities
{
    /// <summary>
    /// Adds no members of its own; all its behavior comes from BaseCollection, with
    /// EntityDefinition and the core SPPEntityDefinition as the paired types.
    /// </summary>
    [CollectionDataContract(Name = "EntityDefinitionCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class EntityDefinitionCollection : BaseCollection<EntityDefinition, DalsaTix.Core.Model.Entities.SPPEntityDefinition>
    {

    }

    [CollectionDataContract(Name = "EntityDefinitionIdentityCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class EntityDefinitionIdentityCollection : BaseCollection<EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity>
    {
        
    }

    [CollectionDataContract(Name = "StringMappingCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class StringMappingCollection : BaseCollection<StringMapping, DalsaTix.Core.Model.Entities.StringMappingEntity>
    {
    }

    /// <summary>
    /// The SDK names differ from the core names for two members: ControlId is ControlID in the
    /// core, and VariableId is VarId.
    /// </summary>
    [DataContract(Name = "StringMapping", Namespace = "http://www.vendor.example/agility/services/sdk")]
    [Serializable]
    public class StringMapping : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Entities.StringMappingEntity>
    {
        #region Data Members

        [DataMember(Name = "ControlId", Order = 1, IsRequired = false)]
        public string ControlId { get; set; }

        [DataMember(Name = "Property", Order = 2, IsRequired = false)]
        public string Property { get; set; }

        [DataMember(Name = "StringId", Order = 3, IsRequired = false)]
        public string StringId { get; set; }

        [DataMember(Name = "VariableId", Order = 4, IsRequired = false)]
        public string VariableId { get; set; }

        #endregion

        #region IExtensibleDataObject Impl
        /// <summary>
        /// Holds data members that the serializer read but this contract does not declare, so they
        /// are written back out when the object is serialized again.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }
        #endregion

        #region ICoreModelConvertible
        public DalsaTix.Core.Model.Entities.StringMappingEntity ConvertToCoreModel()
        {
            // Builds a new core entity on each call, and null strings are passed through as null.
            return new DalsaTix.Core.Model.Entities.StringMappingEntity { ControlID = this.ControlId, Property = this.Property, StringId = this.StringId, VarId = this.VariableId };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.StringMappingEntity coreModelObject)
        {
            // If this check throws, it does so before any member is set, so this object is left as
            // it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ControlId = coreModelObject.ControlID;
            this.Property = coreModelObject.Property;
            this.StringId = coreModelObject.StringId;
            this.VariableId = coreModelObject.VarId;
        }

        #endregion
    }

    /// <summary>
    /// Like the other collections here, this one only pairs the SDK DataField with the core
    /// DataFieldEntity.
    /// </summary>
    [CollectionDataContract(Name = "DataFieldCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DataFieldCollection : BaseCollection<DataField, DalsaTix.Core.Model.Entities.DataFieldEntity>
    {
    }
}
