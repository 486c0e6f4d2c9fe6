/*
 * Defines the SDK wire contracts for entity instances, which are field values, key-field
 * summaries, an instance filter and the relationships of a definition, together with collection
 * contracts that bind each element to its core type. Each convertible class builds a new core
 * object in ConvertToCoreModel. ConvertFromCoreModel rejects a null source and fills the existing
 * SDK object in place. Nested objects and collections are converted only when they are non-null.
 * For collections, an empty target is created first and then filled by the BaseCollection
 * conversion methods.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Entities
{
    /// <summary>
    /// A field of an entity instance and its value; the SDK form of
    /// <see cref="DalsaTix.Core.Model.Entities.EntityFieldMapping"/>.
    /// </summary>
    [DataContract(Name = "EntityInstanceField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityInstanceField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Entities.EntityFieldMapping>
    {
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// The type travels as text here but is a short number in the core mapping, so it must hold
        /// a whole number from -32768 to 32767 or conversion to the core model throws.
        /// </summary>
        [DataMember(Name = "Type", Order = 3, IsRequired = false)]
        public string Type { get; set; }

        /// <summary>
        /// Any object is accepted on the SDK side, but the core mapping receives it as text, so a
        /// number 1.5 goes out as "1.5" and comes back from that core object as the string "1.5",
        /// not as a number.
        /// </summary>
        [DataMember(Name = "Value", Order = 4, IsRequired = false)]
        public object Value { get; set; }

        /// <summary>
        /// Holds members from a newer contract so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// A null or empty Type becomes 0, "7" becomes 7, and "abc" or "70000" makes short.Parse
        /// throw. A null Value becomes an empty string, because Convert.ToString returns
        /// string.Empty for null.
        /// </summary>
        public DalsaTix.Core.Model.Entities.EntityFieldMapping ConvertToCoreModel()
        {
            // The core mapping holds the type as its number and the value as text.
            return new DalsaTix.Core.Model.Entities.EntityFieldMapping
            {
                Id = this.Id,
                Name = this.Name,
                Type = string.IsNullOrEmpty(this.Type) ? (short)0 : short.Parse(this.Type, System.Globalization.CultureInfo.InvariantCulture),
                Value = System.Convert.ToString(this.Value, System.Globalization.CultureInfo.InvariantCulture)
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.EntityFieldMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            // The number always comes back as invariant text, so an SDK Type that was empty
            // returns as "0" after a round trip.
            this.Type = coreModelObject.Type.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.Value = coreModelObject.Value;
        }
    }

    /// <summary>
    /// Binds EntityInstanceField to EntityFieldMapping under the EntityInstanceFieldCollection
    /// contract name, which is what the wire sees.
    /// </summary>
    [CollectionDataContract(Name = "EntityInstanceFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityInstanceFieldCollection : BaseCollection<EntityInstanceField, DalsaTix.Core.Model.Entities.EntityFieldMapping>
    {
    }

    /// <summary>
    /// An entity instance found by its key fields; the SDK form of
    /// <see cref="DalsaTix.Core.Model.Entities.SPPEntityKeyFieldsSummary"/>.
    /// </summary>
    [DataContract(Name = "EntityInstanceSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityInstanceSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Entities.SPPEntityKeyFieldsSummary>
    {
        /// <summary>
        /// The instance id and the three key fields are copied as plain strings in both directions,
        /// with no checks.
        /// </summary>
        [DataMember(Name = "InstanceId", Order = 1, IsRequired = false)]
        public string InstanceId { get; set; }

        [DataMember(Name = "KeyField1", Order = 2, IsRequired = false)]
        public string KeyField1 { get; set; }

        [DataMember(Name = "KeyField2", Order = 3, IsRequired = false)]
        public string KeyField2 { get; set; }

        [DataMember(Name = "KeyField3", Order = 4, IsRequired = false)]
        public string KeyField3 { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Entities.SPPEntityKeyFieldsSummary ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Entities.SPPEntityKeyFieldsSummary { InstanceId = this.InstanceId, KeyField1 = this.KeyField1, KeyField2 = this.KeyField2, KeyField3 = this.KeyField3 };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.SPPEntityKeyFieldsSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.InstanceId = coreModelObject.InstanceId;
            this.KeyField1 = coreModelObject.KeyField1;
            this.KeyField2 = coreModelObject.KeyField2;
            this.KeyField3 = coreModelObject.KeyField3;
        }
    }

    /// <summary>
    /// Binds EntityInstanceSummary to SPPEntityKeyFieldsSummary under its own collection contract
    /// name.
    /// </summary>
    [CollectionDataContract(Name = "EntityInstanceSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityInstanceSummaryCollection : BaseCollection<EntityInstanceSummary, DalsaTix.Core.Model.Entities.SPPEntityKeyFieldsSummary>
    {
    }

    /// <summary>
    /// Binds EntityInstance to SPPEntityInstance, so its elements are converted through their own
    /// ConvertToCoreModel and ConvertFromCoreModel.
    /// </summary>
    [CollectionDataContract(Name = "EntityInstanceCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityInstanceCollection : BaseCollection<EntityInstance, DalsaTix.Core.Model.Entities.SPPEntityInstance>
    {
    }

    /// <summary>
    /// Selects the instances of an entity; the SDK form of
    /// <see cref="DalsaTix.Core.Model.Entities.SPPEntityInstancesIdentity"/>.
    /// </summary>
    [DataContract(Name = "EntityInstanceFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityInstanceFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Entities.SPPEntityInstancesIdentity>
    {
        /// <summary>
        /// Each part of the filter is optional on the wire (IsRequired = false). An absent nested
        /// identity or category stays null.
        /// </summary>
        [DataMember(Name = "EntityDefinitionIdentity", Order = 1, IsRequired = false)]
        public EntityDefinitionIdentity EntityDefinitionIdentity { get; set; }

        [DataMember(Name = "EntityInstanceIdentity", Order = 2, IsRequired = false)]
        public EntityInstanceIdentity EntityInstanceIdentity { get; set; }

        [DataMember(Name = "Category", Order = 3, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        [DataMember(Name = "KeyField1", Order = 4, IsRequired = false)]
        public string KeyField1 { get; set; }

        [DataMember(Name = "KeyField2", Order = 5, IsRequired = false)]
        public string KeyField2 { get; set; }

        [DataMember(Name = "KeyField3", Order = 6, IsRequired = false)]
        public string KeyField3 { get; set; }

        /// <summary>
        /// When absent from the message this stays at the int default of 0, and it is passed to the
        /// core object unchanged.
        /// </summary>
        [DataMember(Name = "MaxReturnRecords", Order = 7, IsRequired = false)]
        public int MaxReturnRecords { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Entities.SPPEntityInstancesIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Entities.SPPEntityInstancesIdentity();
            // Missing nested parts become null in the core object rather than empty objects, and
            // the property names differ between the two models: EntityDefinitionIdentity maps to
            // Identity, and EntityInstanceIdentity maps to SPPEntityInstanceIdentity.
            coreModelObject.Identity = this.EntityDefinitionIdentity != null ? this.EntityDefinitionIdentity.ConvertToCoreModel() : null;
            coreModelObject.SPPEntityInstanceIdentity = this.EntityInstanceIdentity != null ? this.EntityInstanceIdentity.ConvertToCoreModel() : null;
            coreModelObject.Category = this.Category != null ? this.Category.ConvertToCoreModel() : null;
            coreModelObject.KeyField1 = this.KeyField1;
            coreModelObject.KeyField2 = this.KeyField2;
            coreModelObject.KeyField3 = this.KeyField3;
            coreModelObject.MaxReturnRecords = this.MaxReturnRecords;
            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.SPPEntityInstancesIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A nested part is replaced only when the core object has it. A filter filled twice
            // keeps the earlier identity, instance or category whenever the second core object has
            // null there.
            if (coreModelObject.Identity != null)
            {
                this.EntityDefinitionIdentity = new EntityDefinitionIdentity();
                this.EntityDefinitionIdentity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            if (coreModelObject.SPPEntityInstanceIdentity != null)
            {
                this.EntityInstanceIdentity = new EntityInstanceIdentity();
                this.EntityInstanceIdentity.ConvertFromCoreModel(coreModelObject.SPPEntityInstanceIdentity);
            }

            if (coreModelObject.Category != null)
            {
                this.Category = new CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }

            // Unlike the nested parts, the key fields and MaxReturnRecords are always overwritten,
            // including with null or 0.
            this.KeyField1 = coreModelObject.KeyField1;
            this.KeyField2 = coreModelObject.KeyField2;
            this.KeyField3 = coreModelObject.KeyField3;
            this.MaxReturnRecords = coreModelObject.MaxReturnRecords;
        }
    }

    /// <summary>
    /// The relationships of an entity definition and the definitions they join; the SDK form of
    /// <see cref="DalsaTix.Core.Model.Entities.EntityRelationshipData"/>.
    /// </summary>
    [DataContract(Name = "EntityDefinitionRelationships", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityDefinitionRelationships : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Entities.EntityRelationshipData>
    {
        /// <summary>
        /// Maps to the core EntityRelationships collection of the same name.
        /// </summary>
        [DataMember(Name = "EntityRelationships", Order = 1, IsRequired = false)]
        public EntityDefinitionRelationshipCollection EntityRelationships { get; set; }

        /// <summary>
        /// Maps to the core SppEntityDefinitions, so keep both conversion directions in step if
        /// either name changes.
        /// </summary>
        [DataMember(Name = "EntityDefinitions", Order = 2, IsRequired = false)]
        public EntityDefinitionCollection EntityDefinitions { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Entities.EntityRelationshipData ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Entities.EntityRelationshipData();
            // The core collection is created before ConvertCollectionToCoreModel is called,
            // because that method fills the target it is given. Passing the still-null property
            // would leave nothing to fill.
            if (this.EntityRelationships != null)
            {
                coreModelObject.EntityRelationships = new DalsaTix.Core.Model.Entities.EntityDefinitionRelationshipCollection();
                this.EntityRelationships.ConvertCollectionToCoreModel(coreModelObject.EntityRelationships);
            }

            if (this.EntityDefinitions != null)
            {
                // Definitions go into SppEntityDefinitions under a different name from the SDK
                // property.
                coreModelObject.SppEntityDefinitions = new DalsaTix.Core.Model.Entities.SPPEntityDefinitionCollection();
                this.EntityDefinitions.ConvertCollectionToCoreModel(coreModelObject.SppEntityDefinitions);
            }

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.EntityRelationshipData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // As with the filter, a null core collection leaves the current SDK collection
            // untouched instead of clearing it.
            if (coreModelObject.EntityRelationships != null)
            {
                this.EntityRelationships = new EntityDefinitionRelationshipCollection();
                this.EntityRelationships.ConvertFromCoreModel(coreModelObject.EntityRelationships);
            }

            // A new EntityDefinitionCollection is created on every call, so definitions from an
            // earlier fill are replaced rather than added to.
            if (coreModelObject.SppEntityDefinitions != null)
            {
                this.EntityDefinitions = new EntityDefinitionCollection();
                this.EntityDefinitions.ConvertFromCoreModel(coreModelObject.SppEntityDefinitions);
            }
        }
    }
}
