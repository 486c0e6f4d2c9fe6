/*
 * Defines data-contract types for entity instances, their identities, entity search filters and
 * sets of string mappings, each of which copies itself to and from a matching core model type.
 * ConvertToCoreModel builds a new core object on every call. ConvertFromCoreModel instead fills
 * the current instance in place, reusing the child objects the constructors create, so those
 * children must be non-null before it is called. Each class keeps serialized elements it does not
 * recognise in ExtensionData, so a round trip through DataContract serialization carries them
 * along.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using ResourceIdentity = Agility.Sdk.Model.Resources.ResourceIdentity;

namespace Agility.Sdk.Model.Entities
{
    /// <summary>
    /// The contract Name and Namespace, together with each member's Order, fix the XML shape on the
    /// wire; renaming any of them breaks existing clients even if the C# names stay the same.
    /// </summary>
    [DataContract(Name = "EntityInstance", Namespace = "http://www.vendor.example/agility/services/sdk")]
    [Serializable]
    public class EntityInstance : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Entities.SPPEntityInstance>
    {
        #region Construction
        /// <summary>
        /// Creates every child object up front because both conversion methods call straight into
        /// Identity and Entity with no null check. Only objects built through this constructor get
        /// these defaults.
        /// </summary>
        public EntityInstance()
        {
            this.Identity = new EntityInstanceIdentity();
            this.Entity = new Entity();
            this.LastModifiedUser = new ResourceIdentity();
            this.EntityDefinitionIdentity = new EntityDefinitionIdentity();

        }
        #endregion

        #region Data Members
        /// <summary>
        /// DataContractSerializer does not run the constructor when it deserializes, so a member
        /// missing from an incoming message comes back null rather than as an empty child object.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public EntityInstanceIdentity Identity { get; set; }

        [DataMember(Name = "Entity", Order = 2, IsRequired = false)]
        public Entity Entity { get; set; }

        /// <summary>
        /// The three key fields are plain strings, copied unchanged in both conversion directions.
        /// </summary>
        [DataMember(Name = "KeyField1", Order = 3, IsRequired = false)]
        public string KeyField1 { get; set; }

        [DataMember(Name = "KeyField2", Order = 4, IsRequired = false)]
        public string KeyField2 { get; set; }

        [DataMember(Name = "KeyField3", Order = 5, IsRequired = false)]
        public string KeyField3 { get; set; }

        [DataMember(Name = "LastModifiedDate", Order = 6, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        [DataMember(Name = "LastModifiedUser", Order = 7, IsRequired = false)]
        public ResourceIdentity LastModifiedUser { get; set; }

        [DataMember(Name = "EntityDefinitionIdentity", Order = 8, IsRequired = false)]
        public EntityDefinitionIdentity EntityDefinitionIdentity { get; set; }
        #endregion

        #region IExtensibleDataObject Impl
        /// <summary>
        /// Holds elements from newer or unknown contract versions so they survive deserialization
        /// followed by serialization; neither conversion method passes it to the core model.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }
        #endregion

        #region ICoreModelConvertible
        /// <summary>
        /// Identity and Entity are converted without a check. LastModifiedUser and
        /// EntityDefinitionIdentity are converted only when present, so a null on this side leaves
        /// whatever the new core object holds by default.
        /// </summary>
        public DalsaTix.Core.Model.Entities.SPPEntityInstance ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Entities.SPPEntityInstance coreModelObject = new DalsaTix.Core.Model.Entities.SPPEntityInstance();
            coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            coreModelObject.Entity = this.Entity.ConvertToCoreModel();
            coreModelObject.KeyField1 = this.KeyField1;
            coreModelObject.KeyField2 = this.KeyField2;
            coreModelObject.KeyField3 = this.KeyField3;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (LastModifiedUser != null)
            {
                coreModelObject.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            }

            if (EntityDefinitionIdentity != null)
                coreModelObject.EntityDefinitionIdentity = EntityDefinitionIdentity.ConvertToCoreModel();
            return coreModelObject;
        }

        /// <summary>
        /// The argument is validated before any field is written. Fields are then overwritten in
        /// place. When the core LastModifiedUser or EntityDefinitionIdentity is null, the matching
        /// member here keeps its current value instead of being cleared.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.SPPEntityInstance coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Entity.ConvertFromCoreModel(coreModelObject.Entity);
            this.KeyField1 = coreModelObject.KeyField1;
            this.KeyField2 = coreModelObject.KeyField2;
            this.KeyField3 = coreModelObject.KeyField3;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedUser != null)
            {
                this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }

            if (coreModelObject.EntityDefinitionIdentity != null)
                EntityDefinitionIdentity.ConvertFromCoreModel(coreModelObject.EntityDefinitionIdentity);
        }
        #endregion
    }

    /// <summary>
    /// Adds no members of its own; the type arguments pair the SDK identity with the core identity,
    /// and BaseCollection works between those two types.
    /// </summary>
    [CollectionDataContract(Name = "EntityInstanceIdentityCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class EntityInstanceIdentityCollection : BaseCollection<EntityInstanceIdentity, DalsaTix.Core.Model.Entities.SPPEntityInstanceIdentity>
    {

    }

    [DataContract(Name = "EntityInstanceIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    [Serializable]
    public class EntityInstanceIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Entities.SPPEntityInstanceIdentity>
    {
        #region Data Members
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        #endregion

        #region IExtensibleDataObject Impl
        private ExtensionDataObject extensionDataObjectvalue;
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }
        #endregion

        #region ICoreModelConvertible
        /// <summary>
        /// Only Id is carried across. Each call returns a new core identity.
        /// </summary>
        public DalsaTix.Core.Model.Entities.SPPEntityInstanceIdentity ConvertToCoreModel()
        {
            return  new DalsaTix.Core.Model.Entities.SPPEntityInstanceIdentity { Id = Id };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.SPPEntityInstanceIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
        }
        #endregion
    }

    [DataContract(Name = "EntityFilter", Namespace = "http://www.vendor.example/agility/services/sdk")]
    [Serializable]
    public class EntityFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Entities.EntityFilter>
    {
        #region Construction
        /// <summary>
        /// Starts with an empty category so a filter built in code has a non-null Category to
        /// convert.
        /// </summary>
        public EntityFilter()
        {
            this.Category = new Categories.CategoryIdentity();
        }
        #endregion

        #region Data Members

        [DataMember(Name = "Category", Order = 1, IsRequired = false)]
        public Categories.CategoryIdentity Category { get; set; }

        [DataMember(Name = "SearchText", Order = 2, IsRequired = false)]
        public string SearchText { get; set; }
        #endregion

        #region IExtensibleDataObject Impl
        private ExtensionDataObject extensionDataObjectvalue;
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }
        #endregion

        #region ICoreModelConvertible
        /// <summary>
        /// SearchText is copied only together with a Category. For example, a filter with
        /// SearchText "abc" and Category null yields a core filter with neither value set.
        /// </summary>
        public DalsaTix.Core.Model.Entities.EntityFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Entities.EntityFilter coreModelObject = new DalsaTix.Core.Model.Entities.EntityFilter();

            if (Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
                coreModelObject.SearchText = this.SearchText;
            }

            return coreModelObject;
        }

        /// <summary>
        /// When the core Category is present, this replaces Category with a new object rather than
        /// filling the existing one, then copies SearchText. When it is absent, both Category and
        /// SearchText keep their current values.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.EntityFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.Category != null)
            {
                Category = new Categories.CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
                SearchText = coreModelObject.SearchText;
            }

        }
        #endregion
    }

    [DataContract(Name = "StringMappings", Namespace = "http://www.vendor.example/agility/services/sdk")]
    [Serializable]
    public class StringMappingsEntity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Entities.StringMappingsEntity>
    {
        #region Construction 
        /// <summary>
        /// The collection is created here because both conversion methods use StringMappings
        /// without a null check.
        /// </summary>
        public StringMappingsEntity()
        {
            this.StringMappings = new StringMappingCollection();
        }

        #endregion

        #region Data Members

        [DataMember(Name = "StringMappings", Order = 1, IsRequired = false)]
        public StringMappingCollection StringMappings { get; set; }

        #endregion

        #region IExtensibleDataObject Impl
        private ExtensionDataObject extensionDataObjectvalue;
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }
        #endregion

        #region ICoreModelConvertible
        /// <summary>
        /// Converts the whole collection first, then appends each resulting mapping to the new core
        /// object's own StringMappings, in the order the converted sequence yields them.
        /// </summary>
        public DalsaTix.Core.Model.Entities.StringMappingsEntity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Entities.StringMappingsEntity coreModelObject = new DalsaTix.Core.Model.Entities.StringMappingsEntity();

            foreach (var mapping in this.StringMappings.ConvertToCoreModel())
            {
                coreModelObject.StringMappings.Add(mapping);
            }

            return coreModelObject;
        }

        /// <summary>
        /// Hands the core mappings to the existing collection, which converts them into itself.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.StringMappingsEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.StringMappings.ConvertFromCoreModel(coreModelObject.StringMappings);
        }
        #endregion
    }



}
