/*
 * Defines the service-side data contracts for data model summaries, data model versions, data
 * objects and their nested array fields, each paired with a core model type it converts to and
 * from. Each ConvertToCoreModel builds a new core object and copies fields one by one, handing
 * nested identities and field collections to their own conversion methods. Each
 * ConvertFromCoreModel does the reverse on an existing instance after validating its argument. In
 * both directions a null nested member is skipped rather than copied, so the target keeps whatever
 * value it already had. ExtensionData on every contract keeps members the serializer does not
 * recognize, so they survive a read and rewrite.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Search;
using Agility.Sdk.Model.Resources;

using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Server
{
    /// <summary>
    /// The contract namespace and name are what clients see on the wire, so changing either breaks
    /// existing callers even if the class name stays the same.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DataModelSummary")]
    public class DataModelSummary : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Server.DataModelSummary>
    {
        /// <summary>
        /// Order sets the element order in the serialized form, and IsRequired false lets a missing
        /// element deserialize to the property's default rather than fail.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public DataModelIdentity Identity { get; set; }

        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Because DateTime is a value type, an absent element leaves this at default(DateTime)
        /// instead of null.
        /// </summary>
        [DataMember(IsRequired = false, Name = "LastModifiedDate", Order = 3)]
        public DateTime LastModifiedDate { get; set; }

        [DataMember(IsRequired = false, Name = "LastModifiedBy", Order = 4)]
        public ResourceIdentity LastModifiedBy { get; set; }

        [DataMember(IsRequired = false, Name = "LockedBy", Order = 5)]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Carries the numeric value of the core SourceControlItemStatus enum, and conversion casts
        /// it in both directions. A value of 2 becomes the enum member whose underlying value is 2,
        /// and C# casts an undefined number without an error.
        /// </summary>
        [DataMember(Name = "SourceControlStatus", Order = 6, IsRequired = false)]
        public short SourceControlStatus { get; set; }
        /// <summary>
        /// Filled by the serializer with members this contract does not declare, which is what
        /// IExtensibleDataObject requires.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Only nested identities are null-checked, because the core object's own defaults stand in
        /// for any that are missing. The date and status are copied every time.
        /// </summary>
        public CoreModel.Server.DataModelSummary ConvertToCoreModel()
        {
            var coreModel = new CoreModel.Server.DataModelSummary();

            if (Identity != null)
            {
                coreModel.Identity = Identity.ConvertToCoreModel();
            }

            if (Category != null)
            {
                coreModel.Category = Category.ConvertToCoreModel();
            }

            if (LastModifiedBy != null)
            {
                coreModel.LastModifiedBy = LastModifiedBy.ConvertToCoreModel();
            }

            if (LockedBy != null)
            {
                coreModel.LockedBy = LockedBy.ConvertToCoreModel();
            }

            coreModel.LastModifiedDate = LastModifiedDate;
#pragma warning disable CS0618 // Type or member is obsolete
            coreModel.SourceControlStatus = (CoreModel.Enumerations.SourceControlItemStatus)SourceControlStatus;
#pragma warning restore CS0618 // Type or member is obsolete

            return coreModel;
        }

        public void ConvertFromCoreModel(CoreModel.Server.DataModelSummary coreModelObject)
        {
            // The argument is validated before any of its members are read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.Identity != null)
            {
                // A new identity is created rather than reusing the current one. When the core
                // member is null the existing SDK value is left in place and not cleared, so
                // converting onto a used instance can keep a stale LockedBy or Category.
                this.Identity = new DataModelIdentity();
                Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            if (coreModelObject.Category != null)
            {
                this.Category = new CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }

            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy = new ResourceIdentity();
                LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }

            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new ResourceIdentity();
                LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }

            this.LastModifiedDate = coreModelObject.LastModifiedDate;
#pragma warning disable CS0618 // Type or member is obsolete
            this.SourceControlStatus = (short)coreModelObject.SourceControlStatus;
#pragma warning restore CS0618 // Type or member is obsolete
        }
    }

    /// <summary>
    /// With no Name or Namespace given, the serializer derives the collection's contract name from
    /// the item contract. DataModelVersionCollection instead sets both explicitly.
    /// </summary>
    [CollectionDataContract]
    public class DataModelSummaryCollection : BaseCollection<DataModelSummary, CoreModel.Server.DataModelSummary>
    {

    }

    /// <summary>
    /// Follows the same conversion pattern as DataModelSummary, limited to identity, modification
    /// date and modifier.
    /// </summary>
    public class DataModelVersion : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Server.DataModelVersion>
    {
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public DataModelIdentity Identity { get; set; }

        [DataMember(Name = "LastModifiedDate", Order = 3, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        [DataMember(IsRequired = false, Name = "LastModifiedBy", Order = 4)]
        public ResourceIdentity LastModifiedBy { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CoreModel.Server.DataModelVersion ConvertToCoreModel()
        {
            var coreModel = new CoreModel.Server.DataModelVersion();

            if (Identity != null)
            {
                coreModel.Identity = Identity.ConvertToCoreModel();
            }

            if (LastModifiedBy != null)
            {
                coreModel.LastModifiedBy = LastModifiedBy.ConvertToCoreModel();
            }

            coreModel.LastModifiedDate = LastModifiedDate;

            return coreModel;
        }

        public void ConvertFromCoreModel(CoreModel.Server.DataModelVersion coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.Identity != null)
            {
                this.Identity = new DataModelIdentity();
                Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy = new ResourceIdentity();
                LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }

            this.LastModifiedDate = coreModelObject.LastModifiedDate;
        }

    }

    /// <summary>
    /// The explicit name and namespace pin the collection's wire contract to the same namespace as
    /// the item contracts.
    /// </summary>
    [CollectionDataContract(Name = "DataModelVersionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataModelVersionCollection : BaseCollection<DataModelVersion, CoreModel.Server.DataModelVersion>
    {

    }

    /// <summary>Represents an instance of a data model.</summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DataObject")]
    public class DataObject : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Server.DataObject>
    {
        [DataMember(Name = "ModelIdentity", Order = 1, IsRequired = false)]
        public DataModelIdentity ModelIdentity { get; set; }

        [DataMember(Name = "ModelObjectType", Order = 2, IsRequired = false)]
        public string ModelObjectType { get; set; }

        [DataMember(Name = "Fields", Order = 3, IsRequired = false)]
        public DataObjectFieldCollection Fields
        {
            get;
            set;
        }
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Fields are converted as a whole by the collection's ConvertToCoreModel, and the results
        /// are then copied item by item into a new core collection. A null Fields leaves the core
        /// object's Fields at its default.
        /// </summary>
        public CoreModel.Server.DataObject ConvertToCoreModel()
        {
            var coreModel = new CoreModel.Server.DataObject();

            if (ModelIdentity != null)
            {
                coreModel.ModelIdentity = ModelIdentity.ConvertToCoreModel();
            }

            if (Fields != null)
            {
                coreModel.Fields = new CoreModel.Server.DataObjectFieldCollection();
                foreach (var field in Fields.ConvertToCoreModel())
                {
                    coreModel.Fields.Add(field);
                }
            }

            // Copied as is, so a null or empty type string passes straight through.
            coreModel.ModelObjectType = ModelObjectType;

            return coreModel;
        }

        public void ConvertFromCoreModel(CoreModel.Server.DataObject coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.ModelIdentity != null)
            {
                // Unlike the other conversions in this file, an existing ModelIdentity is reused
                // and overwritten in place instead of being replaced.
                if (this.ModelIdentity == null)
                {
                    this.ModelIdentity = new DataModelIdentity();
                }
                this.ModelIdentity.ConvertFromCoreModel(coreModelObject.ModelIdentity);
            }
            if(coreModelObject.Fields != null)
            {
                // Fields, by contrast, is always replaced with a new collection before conversion.
                this.Fields = new DataObjectFieldCollection();
                this.Fields.ConvertFromCoreModel(coreModelObject.Fields);
            }

            this.ModelObjectType = coreModelObject.ModelObjectType;
        }
    }
    /// <summary>
    /// Its items hold DataObjectFieldCollection sub-fields, the same collection type as
    /// DataObject.Fields, so field structures can nest to any depth.
    /// </summary>
    [CollectionDataContract(Name = "DataObjectArrayFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataObjectArrayFieldCollection : BaseCollection<DataObjectArrayField, CoreModel.Server.DataObjectArrayField>
    {
    }

    /// <summary>Represents an array field nested inside of a data (field).</summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DataObjectArrayField")]
    public class DataObjectArrayField : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Server.DataObjectArrayField>
    {
        /// <summary>
        /// Order 0 places SubFields ahead of any members with a higher order in the serialized
        /// element.
        /// </summary>
        [DataMember(Name = "SubFields", Order = 0, IsRequired = false)]
        public DataObjectFieldCollection SubFields { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }

        public CoreModel.Server.DataObjectArrayField ConvertToCoreModel()
        {
            var coreModel = new CoreModel.Server.DataObjectArrayField();

            if (SubFields != null)
            {
                // Fills the SubFields collection already on the new core object rather than
                // assigning a new one, so that collection must exist after construction.
                SubFields.ConvertCollectionToCoreModel(coreModel.SubFields);
            }
            return coreModel;
        }

        public void ConvertFromCoreModel(CoreModel.Server.DataObjectArrayField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.SubFields != null)
            {
                // An existing SubFields collection is reused and converted into, matching how
                // DataObject treats ModelIdentity rather than Fields.
                if (this.SubFields == null)
                {
                    this.SubFields = new DataObjectFieldCollection();
                }
                this.SubFields.ConvertFromCoreModel(coreModelObject.SubFields);
            }
        }
    }
}
