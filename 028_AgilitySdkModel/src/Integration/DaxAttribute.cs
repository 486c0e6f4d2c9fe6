/*
 * Defines the attribute node that the service SDK sends over the wire, and maps it to and from the
 * core-model DaxAttribute of the same name. Each instance can hold nested attributes in
 * ChildElements, so a whole attribute tree is carried and converted in one call through the
 * DaxAttributeCollection declared at the end. Every property setter stores its value and then
 * calls OnPropertyChanged, so bound listeners see each assignment, including those made during
 * ConvertFromCoreModel. ConvertToCoreModel builds a new core object, while ConvertFromCoreModel
 * overwrites this instance in place.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Server;

namespace Agility.Sdk.Model.Integration
{
    /// <summary>
    /// The contract name and namespace, not the CLR names, identify this type in serialized form,
    /// so changing either changes what the other side of the service must expect.
    /// </summary>
    [DataContract(Name = "DaxAttribute", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DaxAttribute : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.DaxAttribute>
    {
        /// <summary>
        /// Gives objects built in code non-null collections and empty strings, while AttributeType
        /// stays null. DataContractSerializer does not run constructors, so on a deserialized
        /// instance any member absent from the payload is left null or false.
        /// </summary>
        public DaxAttribute()
        {
            this.HasChild = false;
            this.EntityTypeName = string.Empty;
            this.IsAlreadyLoaded = false;
            // Each assignment goes through a setter and calls OnPropertyChanged, but no handler
            // can be attached yet, so these notifications reach no one.
            this.ChildElements = new DaxAttributeCollection();
            this.AttributeValue = string.Empty;
            this.EnumValues = new StringCollection();
        }

        [field: NonSerialized]      // Do not serialize the PropertyChanged event handler (this will cause the serialization to fail)
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// HasChild is stored on its own, and nothing in this class keeps it in step with the
        /// number of entries in ChildElements.
        /// </summary>
        [DataMember(Name = "HasChild", Order = 1, IsRequired = false)]
        public bool HasChild
        {
            get
            {
                return this.hasChild;
            }
            set
            {
                this.hasChild = value;
                this.OnPropertyChanged("HasChild");
            }
        }
        /// <summary>
        /// Gets or sets the ExtensionData.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        [DataMember(Name = "EntityTypeName", Order = 2, IsRequired = false)]
        public string EntityTypeName
        {
            get
            {
                return this.entityTypeName;
            }
            set
            {
                this.entityTypeName = value;
                this.OnPropertyChanged("EntityTypeName");
            }
        }
        [DataMember(Name = "IsAlreadyLoaded", Order = 3, IsRequired = false)]
        public bool IsAlreadyLoaded
        {
            get
            {
                return this.isAlreadyLoaded;
            }
            set
            {
                this.isAlreadyLoaded = value;
                this.OnPropertyChanged("IsAlreadyLoaded");
            }
        }
        /// <summary>
        /// Replacing the collection raises PropertyChanged. Adding or removing entries does not go
        /// through this setter, so it raises nothing here.
        /// </summary>
        [DataMember(Name = "ChildElements", Order = 4, IsRequired = false)]
        public DaxAttributeCollection ChildElements
        {
            get
            {
                return this.childElements;
            }
            set
            {
                this.childElements = value;
                this.OnPropertyChanged("ChildElements");
            }
        }

        [DataMember(Name = "AttributeType", Order = 5, IsRequired = false)]
        public string AttributeType
        {
            get
            {
                return this.attributeType;
            }
            set
            {
                this.attributeType = value;
                this.OnPropertyChanged("AttributeType");
            }
        }
        /// <summary>
        /// Typed as object, so DataContractSerializer must be able to resolve the runtime type of
        /// whatever is stored here. The constructor starts it as an empty string, not null.
        /// </summary>
        [DataMember(Name = "AttributeValue", Order = 6, IsRequired = false)]
        public object AttributeValue
        {
            get
            {
                return this.attributeValue;
            }
            set
            {
                this.attributeValue = value;
                this.OnPropertyChanged("AttributeValue");
            }
        }

        [DataMember(Name = "AttributeName", Order = 7, IsRequired = false)]
        public string AttributeName
        {
            get
            {
                return this.attributeName;
            }
            set
            {
                this.attributeName = value;
                this.OnPropertyChanged("AttributeName");
            }
        }

        [DataMember(Name = "AttributeDisplayName", Order = 8, IsRequired = false)]
        public string AttributeDisplayName
        {
            get
            {
                return this.attributeDisplayName;
            }
            set
            {
                this.attributeDisplayName = value;
                this.OnPropertyChanged("AttributeDisplayName");
            }
        }
        [DataMember(Name = "AttributeSource", Order = 9, IsRequired = false)]
        public string AttributeSource
        {
            get
            {
                return this.attributeSource;
            }
            set
            {
                this.attributeSource = value;
                this.OnPropertyChanged("AttributeSource");
            }
        }

        [DataMember(Name = "AttributeOperator", Order = 10, IsRequired = false)]
        public string AttributeOperator
        {
            get
            {
                return this.attributeOperator;
            }
            set
            {
                this.attributeOperator = value;
                this.OnPropertyChanged("AttributeOperator");
            }
        }

        /// <summary>
        /// This shares Order 10 with AttributeOperator. DataContractSerializer orders members with
        /// equal Order values alphabetically, so AttributeOperator is written before IsMandatory.
        /// </summary>
        [DataMember(Name = "IsMandatory", Order = 10, IsRequired = false)]
        public bool IsMandatory
        {
            get
            {
                return this.isMandatory;
            }
            set
            {
                this.isMandatory = value;
                this.OnPropertyChanged("IsMandatory");
            }
        }
        /// <summary>
        /// Both conversion methods build a fresh list for this rather than sharing a list instance
        /// with the core object.
        /// </summary>
        [DataMember(Name = "EnumValues", Order = 11, IsRequired = false)]
        public StringCollection EnumValues
        {
            get
            {
                return this.enumValues;
            }
            set
            {
                this.enumValues = value;
                this.OnPropertyChanged("EnumValues");
            }
        }
        /// <summary>
        /// Gets or sets extension data for forward compatibility.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            // This holds elements from a newer contract version that this class does not declare,
            // so they survive a deserialize-then-serialize round trip. Neither conversion method
            // copies it to or from the core model.
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }
        private bool hasChild;
        private string entityTypeName;
        private bool isAlreadyLoaded;
        private DaxAttributeCollection childElements;
        private string attributeType;
        private object attributeValue;
        private string attributeName;
        private string attributeDisplayName;
        private string attributeSource;
        private string attributeOperator;
        private bool isMandatory;
        private StringCollection enumValues;

        #region ICoreModelConvertible Members

        /// <summary>
        /// Builds a new core object field by field. AttributeValue is assigned by reference, so
        /// both objects share the same value instance, while EnumValues is copied into a new list.
        /// </summary>
        public DalsaTix.Core.Model.Integration.DaxAttribute ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.DaxAttribute coreModelObject = new DalsaTix.Core.Model.Integration.DaxAttribute();

            coreModelObject.EntityTypeName = EntityTypeName;
            coreModelObject.HasChild = HasChild;
            coreModelObject.IsAlreadyLoaded = IsAlreadyLoaded;

            // A null ChildElements, which deserialization leaves when the member is absent, is
            // skipped. Otherwise the core object's own ChildElements collection is the target.
            if (ChildElements != null)
            {
                ChildElements.ConvertCollectionToCoreModel(coreModelObject.ChildElements);
            }

            coreModelObject.AttributeType = AttributeType;
            coreModelObject.AttributeValue = AttributeValue;
            coreModelObject.AttributeName = AttributeName;
            coreModelObject.AttributeDisplayName = AttributeDisplayName;
            coreModelObject.AttributeSource = AttributeSource;
            coreModelObject.IsMandatory = IsMandatory;
            coreModelObject.AttributeOperator = this.AttributeOperator;
            // The core object always gets its own new list. Example: if EnumValues holds "A" and
            // "B", the core list receives both strings, and if EnumValues is null, the core list
            // is left empty rather than null.
            coreModelObject.EnumValues = new DalsaTix.Core.Model.StringCollection();
            if (EnumValues != null)
            {
                foreach (string str in EnumValues)
                {
                    coreModelObject.EnumValues.Add(str);
                }
            }
            return coreModelObject;
        }

        /// <summary>
        /// Overwrites this instance from a core object. Every assignment goes through its setter,
        /// so PropertyChanged fires once per property, in the order of the statements below.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.DaxAttribute coreModelObject)
        {
            // Validation runs before any property of this instance is assigned.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            EntityTypeName = coreModelObject.EntityTypeName;
            HasChild = coreModelObject.HasChild;
            IsAlreadyLoaded = coreModelObject.IsAlreadyLoaded;

            if (coreModelObject.ChildElements != null)
            {
                // Fills the existing ChildElements collection rather than assigning a new one, so
                // the ChildElements setter and its notification are not triggered.
                ChildElements.ConvertFromCoreModel(coreModelObject.ChildElements);
            }

            AttributeType = coreModelObject.AttributeType;
            AttributeValue = coreModelObject.AttributeValue;
            AttributeName = coreModelObject.AttributeName;
            AttributeDisplayName = coreModelObject.AttributeDisplayName;
            AttributeSource = coreModelObject.AttributeSource;
            AttributeOperator = coreModelObject.AttributeOperator;
            IsMandatory = coreModelObject.IsMandatory;
            // Always replaced with a new list, even when the core list is null, which leaves an
            // empty list here. Listeners still holding the previous list do not see these
            // additions.
            EnumValues = new StringCollection();
            if (coreModelObject.EnumValues != null)
            {
                foreach (string str in coreModelObject.EnumValues)
                {
                    EnumValues.Add(str);
                }
            }
        }
        #endregion

        /// <summary>
        /// Raises the PropertyChanged event with the provided property name.
        /// </summary>
        /// <param name="propertyName">Name of the property used to notify listeners.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means that a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Only the serialized list name is fixed here. The ConvertCollectionToCoreModel and
    /// ConvertFromCoreModel calls made on this type come from BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "DaxAttributeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DaxAttributeCollection : BaseCollection<DaxAttribute, DalsaTix.Core.Model.Integration.DaxAttribute>
    {
    }
}
