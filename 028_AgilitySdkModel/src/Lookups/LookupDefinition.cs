/*
 * Defines the wire-format lookup types (summaries, filters, full lookups and their identities) and
 * maps each one to and from its core-model counterpart. Each type fixes its serialized shape
 * through DataContract names and member orders. Each also has an ExtensionData slot that keeps
 * members this version does not declare across a round trip. ConvertToCoreModel builds a new core
 * object from the current values, while ConvertFromCoreModel copies a core object onto this
 * instance and hands nested identities and collections to their own converters. Lookup is the only
 * type here that raises property-change notifications, and only for two of its properties.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Entities;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.ServiceModel;
using CoreModel = DalsaTix.Core.Model.Lookups;

namespace Agility.Sdk.Model.Lookups
{
    /// <summary>
    /// Serializes under the contract name LookupSummaryCollection; the second type argument pairs
    /// each LookupSummary element with the core type it converts to.
    /// </summary>
    [CollectionDataContract(Name = "LookupSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LookupSummaryCollection : BaseCollection<LookupSummary, DalsaTix.Core.Model.Lookups.LookupSummary>
    {}

    /// <summary>
    /// Carries a lookup's identity, last change and description without its items. Every member is
    /// optional on the wire, so a received message may leave any of them null or default.
    /// </summary>
    [DataContract(Name = "LookupSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LookupSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Lookups.LookupSummary>
    {
        /// <summary>
        /// Leaves Identity and LastModifiedUser null, unlike Lookup, which is why both converters
        /// below check them before use.
        /// </summary>
        public LookupSummary()
        {}

        #region Data Members

        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public LookupIdentity Identity { get; set; }

        [DataMember(Name = "LastModifiedDate", Order = 2, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        [DataMember(Name = "LastModifiedUser", Order = 3, IsRequired = false)]
        public Resources.ResourceIdentity LastModifiedUser { get; set; }

        [DataMember(Name = "Description", Order = 4, IsRequired = false)]
        public string Description { get; set; }


        #endregion Data Members

        /// <summary>
        /// Holds members received on the wire that this type does not declare, so they survive when
        /// the object is sent back out.
        /// </summary>
        public ExtensionDataObject ExtensionData { get;  set; }
        #region Public Methods

        /// <summary>
        /// Builds a new core summary. Nested identities are converted only when present, so a null
        /// Identity or LastModifiedUser leaves that core property as the new core object created
        /// it.
        /// </summary>
        public DalsaTix.Core.Model.Lookups.LookupSummary ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Lookups.LookupSummary coreModelObject = new DalsaTix.Core.Model.Lookups.LookupSummary();
            if (this.Identity != null)
            {
                coreModelObject.Identity = new DalsaTix.Core.Model.Lookups.LookupIdentity();
                coreModelObject.Identity = Identity.ConvertToCoreModel();
            }

            if (this.LastModifiedUser != null)
            {
                coreModelObject.LastModifiedUser = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                coreModelObject.LastModifiedUser = LastModifiedUser.ConvertToCoreModel();
            }
            // Value members are copied without checks; a summary received without LastModifiedDate
            // passes DateTime.MinValue through.
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.Description = this.Description;

            return coreModelObject;
        }

        /// <summary>
        /// Copies a core summary onto this instance. A null nested core value skips the assignment
        /// rather than clearing it, so a reused instance keeps its earlier Identity or
        /// LastModifiedUser when the new source lacks one.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Lookups.LookupSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.Identity != null)
            {
                // A fresh instance is created on each conversion, so the converted identity never
                // shares state with one assigned earlier.
                this.Identity = new LookupIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            if (coreModelObject.LastModifiedUser != null)
            {
                this.LastModifiedUser = new Resources.ResourceIdentity();
                this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.Description = coreModelObject.Description;
        }

        #endregion Public Methods

    }
   
    /// <summary>
    /// Carries search criteria: a category and free text, both optional.
    /// </summary>
    [DataContract(Name = "LookupFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LookupFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Lookups.LookupFilter>
    {
        /// <summary>
        /// Code-created filters start with an empty Category, so ConvertToCoreModel always sends
        /// one for them. The serializer does not run this constructor, so a received filter can
        /// still have a null Category.
        /// </summary>
        public LookupFilter()
        {
            this.Category = new Categories.CategoryIdentity();
        }
        #region Data Members

        [DataMember(Name = "Category", Order = 1, IsRequired = false)]
        public Categories.CategoryIdentity Category { get; set; }

        [DataMember(Name = "SearchText", Order = 2, IsRequired = false)]
        public string SearchText { get; set; }

        #endregion Data Members

        public ExtensionDataObject ExtensionData { get; set; }
        #region Public Methods

        /// <summary>
        /// Builds a core filter; Category is converted only when non-null, and SearchText is copied
        /// as is, null included.
        /// </summary>
        public DalsaTix.Core.Model.Lookups.LookupFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Lookups.LookupFilter coreModelObject = new DalsaTix.Core.Model.Lookups.LookupFilter();
            if (this.Category != null)
            {
                coreModelObject.Category = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                coreModelObject.Category = Category.ConvertToCoreModel();
            }
            coreModelObject.SearchText = this.SearchText;
            return coreModelObject;
        }

        /// <summary>
        /// Copies a core filter onto this instance; a null core Category leaves the current
        /// Category in place, including the empty one from the constructor.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Lookups.LookupFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.Category != null)
            {
                this.Category = new Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.SearchText = coreModelObject.SearchText;
        }
        #endregion Public Methods

    }
    #region LookupIdentityCollection

    /// <summary>
    /// Serializes under the contract name LookupIdentityCollection, pairing LookupIdentity elements
    /// with their core counterpart.
    /// </summary>
    [CollectionDataContract(Name = "LookupIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LookupIdentityCollection : BaseCollection<LookupIdentity, CoreModel.LookupIdentity>
    {}

    #endregion LookupIdentityCollection

    #region Lookup

    /// <summary>
    /// Full lookup with its items and per-language entries. It implements INotifyPropertyChanged,
    /// but only CategoryIdentity and LanguageItems raise the event; the other properties are plain
    /// auto-properties.
    /// </summary>
    [DataContract(Name = "Lookup", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Lookup : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModel.Lookup>
    {
        /// <summary>
        /// Every nested object and both collections are created up front because both converters
        /// dereference them without null checks. Instances produced by the serializer skip this
        /// constructor, so members missing from the message stay null.
        /// </summary>
        public Lookup()
        {
            this.Identity = new LookupIdentity();
            this.CategoryIdentity = new Categories.CategoryIdentity();
            this.LastModifiedUser = new Resources.ResourceIdentity();
            this.Items = new LookupItemCollection();
            this.LanguageItems = new LookupLanguageCollection();
        }

        #region Data Members

        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public LookupIdentity Identity { get; set; }

        [DataMember(Name = "CategoryIdentity", Order = 2, IsRequired = false)]
        public Categories.CategoryIdentity CategoryIdentity
        {
            get
            {   return this.categoryIdentity;  }
            set
            {   
                // Raises PropertyChanged only when the value differs, so assigning the current
                // instance again notifies nobody.
                if (this.categoryIdentity != value)
                {
                    this.categoryIdentity = value;
                    OnPropertyChanged("CategoryIdentity");
                }
            }
        }
        /// <summary>
        /// Backing field for CategoryIdentity, needed because its setter raises change
        /// notifications.
        /// </summary>
        private Categories.CategoryIdentity categoryIdentity;

        [DataMember(Name = "LastModifiedDate", Order = 3, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        [DataMember(Name = "Items", Order = 4, IsRequired = false)]
        public LookupItemCollection Items { get; set; }

        [DataMember(Name = "LastModifiedUser", Order = 5, IsRequired = false)]
        public Resources.ResourceIdentity LastModifiedUser { get; set; }

        [DataMember(Name = "LanguageItems", Order = 6, IsRequired = false)]
        public LookupLanguageCollection LanguageItems
        {
            get
            {   return this.languageItems;  }
            set
            {
                if (this.languageItems != value)
                {
                    this.languageItems = value;
                    OnPropertyChanged("LanguageItems");
                }
            }
        }
        private LookupLanguageCollection languageItems;

        [DataMember(Name = "HasTranslatedItems", Order = 7, IsRequired = false)]
        public bool HasTranslatedItems { get; set; }

        [DataMember(Name = "DefaultValue", Order = 8, IsRequired = false)]
        public string DefaultValue { get; set; }

        [DataMember(Name = "Description", Order = 9, IsRequired = false)]
        public string Description { get; set; }

        #endregion Data Members

        public ExtensionDataObject ExtensionData { get; set; }

        #region Public Methods

        /// <summary>
        /// Builds a new core lookup. Identity, CategoryIdentity, LastModifiedUser, Items and
        /// LanguageItems must all be non-null here, since each is dereferenced directly.
        /// </summary>
        public CoreModel.Lookup ConvertToCoreModel()
        {
            CoreModel.Lookup coreModelObject = new CoreModel.Lookup();

            coreModelObject.CategoryIdentity = CategoryIdentity.ConvertToCoreModel();
            coreModelObject.Identity = Identity.ConvertToCoreModel();
            coreModelObject.LastModifiedUser = LastModifiedUser.ConvertToCoreModel();
            coreModelObject.LastModifiedDate = LastModifiedDate;
            coreModelObject.HasTranslatedItems = HasTranslatedItems;
            coreModelObject.DefaultValue = DefaultValue;
            coreModelObject.Description = Description;

            // Items and LanguageItems are converted as whole collections, and each resulting
            // element is appended to the collection the new core lookup already holds. For
            // example, three items yield three added entries.
            foreach (ChoiceDataSourceEntity entity in this.Items.ConvertToCoreModel())
            {
                coreModelObject.Items.Add(entity);
            }

            foreach (CoreModel.LookupLanguage languageItem in this.LanguageItems.ConvertToCoreModel())
            {
                coreModelObject.LanguageItems.Add(languageItem);
            }

            return coreModelObject;
        }

        /// <summary>
        /// Copies a core lookup into the existing nested objects in place rather than replacing
        /// them. The CategoryIdentity and LanguageItems setters are therefore never called, and no
        /// PropertyChanged event fires during conversion.
        /// </summary>
        public void ConvertFromCoreModel(CoreModel.Lookup coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            LastModifiedDate = coreModelObject.LastModifiedDate;
            this.HasTranslatedItems = coreModelObject.HasTranslatedItems;
            this.DefaultValue = coreModelObject.DefaultValue;
            this.Description = coreModelObject.Description;
            // Items and LanguageItems are filled through their own converters, so the collection
            // instances from the constructor must still be present.
            Items.ConvertFromCoreModel(coreModelObject.Items);
            LanguageItems.ConvertFromCoreModel(coreModelObject.LanguageItems);
        }

        #endregion Public Methods
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed on another thread between the
        /// null check and the call cannot cause a null invocation.
        /// </summary>
        private void OnPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
                handler(this, new PropertyChangedEventArgs(propertyName));    
        }
        #endregion
    }

    #endregion Lookup
    #region LookupCollection

    [CollectionDataContract(Name = "LookupCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LookupCollection : BaseCollection<Lookup, CoreModel.Lookup>
    {}

    #endregion LookupCollection

    /// <summary>
    /// Names a lookup by Id and Name. Both are plain strings copied in either direction without
    /// checks, so null values pass through.
    /// </summary>
    [DataContract(Name = "LookupIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LookupIdentity : IExtensibleDataObject, ICoreModelConvertible<CoreModel.LookupIdentity>
    {
        #region Data Members

        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        [Identity]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        #endregion Data Members

        public ExtensionDataObject ExtensionData { get; set; }
        #region Public Methods

        public CoreModel.LookupIdentity ConvertToCoreModel()
        {
            CoreModel.LookupIdentity coreModelObject = new CoreModel.LookupIdentity()
            {
                Id = this.Id,
                Name = this.Name
            };

            return coreModelObject;
        }

        public void ConvertFromCoreModel(CoreModel.LookupIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }

        #endregion Public Methods
    }
}
