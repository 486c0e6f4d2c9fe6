/*
 * Defines the data-contract SDK forms of the core section model: a Section holds columns and
 * resources, and a column holds fields. ConvertToCoreModel builds a new core object and hands each
 * nested collection to BaseCollection's ConvertCollectionToCoreModel. ConvertFromCoreModel
 * overwrites this object's members from a core object and rebuilds the nested objects. In both
 * directions a null nested member stays null, except SectionResource.ResourceList, which always
 * gets a collection when converting from core. The DataContract and DataMember attributes fix the
 * wire names, the namespace and the element order.
 */
namespace Agility.Sdk.Model.Sections
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreSections = DalsaTix.Core.Model.Sections;

    /// <summary>
    /// A section of an entity form; the SDK form of <see cref="CoreSections.SectionEntity"/>.
    /// </summary>
    [DataContract(Name = "Section", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Section : IExtensibleDataObject, ICoreModelConvertible<CoreSections.SectionEntity>
    {
        /// <summary>
        /// Order fixes the element order on the wire; with IsRequired false, a missing element
        /// leaves the property null or at its default.
        /// </summary>
        [DataMember(Name = "ID", Order = 1, IsRequired = false)]
        public string ID { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "Columns", Order = 3, IsRequired = false)]
        public SectionColumnCollection Columns { get; set; }

        [DataMember(Name = "SectionResources", Order = 4, IsRequired = false)]
        public SectionResource SectionResources { get; set; }

        /// <summary>
        /// Holds elements this contract does not know so they survive a deserialize-serialize round
        /// trip; neither conversion method copies it to or from the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public CoreSections.SectionEntity ConvertToCoreModel()
        {
            // Each call returns a fresh core object; the string members are assigned, so both
            // objects end up referring to the same string instances.
            var coreModelObject = new CoreSections.SectionEntity();
            coreModelObject.ID = this.ID;
            coreModelObject.Name = this.Name;
            // A null Columns leaves the core Columns as the SectionEntity constructor sets it,
            // while an empty collection yields an empty core collection, so null and empty stay
            // distinct.
            if (this.Columns != null)
            {
                // The target collection is created first because ConvertCollectionToCoreModel
                // fills a collection it is given rather than returning one.
                coreModelObject.Columns = new CoreSections.SectionColumnEntityCollection();
                this.Columns.ConvertCollectionToCoreModel(coreModelObject.Columns);
            }

            if (this.SectionResources != null)
            {
                coreModelObject.SectionResources = this.SectionResources.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// The argument is checked before any assignment, so if the check throws, none of this
        /// object's members have changed.
        /// </summary>
        public void ConvertFromCoreModel(CoreSections.SectionEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ID = coreModelObject.ID;
            this.Name = coreModelObject.Name;
            // This resets Columns first so that an earlier value cannot outlive a core object that
            // has no columns; a null core Columns gives a null Columns here.
            this.Columns = null;
            if (coreModelObject.Columns != null)
            {
                this.Columns = new SectionColumnCollection();
                this.Columns.ConvertFromCoreModel(coreModelObject.Columns);
            }

            // This is the same reset as for Columns; the nested SectionResource is then filled
            // through its own ConvertFromCoreModel.
            this.SectionResources = null;
            if (coreModelObject.SectionResources != null)
            {
                this.SectionResources = new SectionResource();
                this.SectionResources.ConvertFromCoreModel(coreModelObject.SectionResources);
            }
        }
    }

    /// <summary>
    /// The resources a section is shown to; the SDK form of <see cref="CoreSections.SectionResources"/>.
    /// </summary>
    [DataContract(Name = "SectionResource", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SectionResource : IExtensibleDataObject, ICoreModelConvertible<CoreSections.SectionResources>
    {
        [DataMember(Name = "ResourceId", Order = 1, IsRequired = false)]
        public string ResourceId { get; set; }

        /// <summary>
        /// A bool, so it is always serialized; when the element is absent on input it stays false.
        /// </summary>
        [DataMember(Name = "IsGroupId", Order = 2, IsRequired = false)]
        public bool IsGroupId { get; set; }

        [DataMember(Name = "ResourceList", Order = 3, IsRequired = false)]
        public SectionResourceCollection ResourceList { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CoreSections.SectionResources ConvertToCoreModel()
        {
            var coreModelObject = new CoreSections.SectionResources();
            coreModelObject.ResourceId = this.ResourceId;
            coreModelObject.IsGroupId = this.IsGroupId;
            if (this.ResourceList != null)
            {
                // No collection is created here, unlike in Section and SectionColumn; the items go
                // into the ResourceList the SectionResources object already holds.
                this.ResourceList.ConvertCollectionToCoreModel(coreModelObject.ResourceList);
            }

            return coreModelObject;
        }

        public void ConvertFromCoreModel(CoreSections.SectionResources coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ResourceId = coreModelObject.ResourceId;
            this.IsGroupId = coreModelObject.IsGroupId;
            // A collection is always created, so after this call ResourceList is never null; a
            // core object with a null list converts to an empty one.
            this.ResourceList = new SectionResourceCollection();
            if (coreModelObject.ResourceList != null)
            {
                this.ResourceList.ConvertFromCoreModel(coreModelObject.ResourceList);
            }
        }
    }

    /// <summary>
    /// A column of a section; the SDK form of <see cref="CoreSections.SectionColumnEntity"/>.
    /// </summary>
    [DataContract(Name = "SectionColumn", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SectionColumn : IExtensibleDataObject, ICoreModelConvertible<CoreSections.SectionColumnEntity>
    {
        [DataMember(Name = "ID", Order = 1, IsRequired = false)]
        public string ID { get; set; }

        [DataMember(Name = "Fields", Order = 2, IsRequired = false)]
        public SectionFieldCollection Fields { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CoreSections.SectionColumnEntity ConvertToCoreModel()
        {
            var coreModelObject = new CoreSections.SectionColumnEntity();
            coreModelObject.ID = this.ID;
            if (this.Fields != null)
            {
                coreModelObject.Fields = new CoreSections.SectionFieldEntityCollection();
                this.Fields.ConvertCollectionToCoreModel(coreModelObject.Fields);
            }

            return coreModelObject;
        }

        public void ConvertFromCoreModel(CoreSections.SectionColumnEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ID = coreModelObject.ID;
            // Fields is reset to null first, so a column with no core fields ends with null
            // Fields, not a stale list.
            this.Fields = null;
            if (coreModelObject.Fields != null)
            {
                this.Fields = new SectionFieldCollection();
                this.Fields.ConvertFromCoreModel(coreModelObject.Fields);
            }
        }
    }

    /// <summary>
    /// Serialized as a list of SectionColumn elements; the element conversion in both directions
    /// comes from BaseCollection, paired with SectionColumnEntity.
    /// </summary>
    [CollectionDataContract(Name = "SectionColumnCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SectionColumnCollection : BaseCollection<SectionColumn, CoreSections.SectionColumnEntity>
    {
    }

    /// <summary>
    /// A data field placed in a section column; the SDK form of <see cref="CoreSections.SectionFieldEntity"/>.
    /// </summary>
    [DataContract(Name = "SectionField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SectionField : IExtensibleDataObject, ICoreModelConvertible<CoreSections.SectionFieldEntity>
    {
        [DataMember(Name = "ProcessDataFieldID", Order = 1, IsRequired = false)]
        public string ProcessDataFieldID { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// This is a flat copy of the two strings; a field has no nested members to convert.
        /// </summary>
        public CoreSections.SectionFieldEntity ConvertToCoreModel()
        {
            var coreModelObject = new CoreSections.SectionFieldEntity();
            coreModelObject.ProcessDataFieldID = this.ProcessDataFieldID;
            coreModelObject.Name = this.Name;
            return coreModelObject;
        }

        public void ConvertFromCoreModel(CoreSections.SectionFieldEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ProcessDataFieldID = coreModelObject.ProcessDataFieldID;
            this.Name = coreModelObject.Name;
        }
    }

    /// <summary>
    /// Serialized as a list of SectionField elements, converted through BaseCollection paired with
    /// SectionFieldEntity.
    /// </summary>
    [CollectionDataContract(Name = "SectionFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SectionFieldCollection : BaseCollection<SectionField, CoreSections.SectionFieldEntity>
    {
    }
}
