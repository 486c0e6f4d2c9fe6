using System;
using System.ComponentModel;
using Tsunami = DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Agility.Common.Validation;
using Newtonsoft.Custom.Json.Linq;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Enumerations;
using JsonConvert = Newtonsoft.Custom.Json.JsonConvert;

namespace Agility.Sdk.Model.BusinessEvents
{
    #region TargetDefinition
    /// <summary>
    /// Element names, Order values and the namespace form the wire contract with service clients,
    /// so renaming or renumbering a member changes what peers read and write.
    /// </summary>
    [DataContract(Name = "TargetDefinition", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class TargetDefinition : IExtensibleDataObject, ICoreModelConvertible<Tsunami.BusinessEvents.TargetDefinition>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Nested identities and the criteria collection are created up front because
        /// ConvertFromCoreModel writes into them in place rather than replacing them.
        /// </summary>
        public TargetDefinition()
        {
            Identity = new TargetDefinitionIdentity();
            Criteria = new TargetDefinitionCriteriaCollection();
            CategoryIdentity = new Categories.CategoryIdentity();
            EventDefinitionIdentity = new EventDefinitionIdentity();
            // Local time, not UTC, and only a default until ConvertFromCoreModel or the caller
            // overwrites it.
            LastModifiedDate = DateTime.Now;
        }
        #region ICoreModelConvertible<CoreTargetDefinition> Members

        /// <summary>
        /// Identity, CategoryIdentity, Criteria and EventDefinitionIdentity must all be non-null
        /// here, since each is converted without a check.
        /// </summary>
        public Tsunami.BusinessEvents.TargetDefinition ConvertToCoreModel()
        {
            var item = new Tsunami.BusinessEvents.TargetDefinition
            {
                Identity = Identity.ConvertToCoreModel(), 
                CategoryIdentity = CategoryIdentity.ConvertToCoreModel(),
                Description = Description,
                EventId = EventId,
                Frequency = (Frequency)Frequency,
                LastModifiedBy = LastModifiedBy,
                LastModifiedById = LastModifiedById,
                LastModifiedDate = LastModifiedDate,
                FieldId = FieldId,
                Function = Function,
                TargetCondition = TargetCondition,
                TargetValue = TargetValue,
                EventDefinitionIdentity = EventDefinitionIdentity.ConvertToCoreModel()
            };

           // Criteria are appended after the object initializer, in the order the collection's own
           // conversion returns them.
           foreach (var criteria in Criteria.ConvertToCoreModel())
                item.Criteria.Add(criteria);

            return item;
        }

        public void ConvertFromCoreModel(Tsunami.BusinessEvents.TargetDefinition coreModelObject)
        {
            // The source is checked before any field of this object is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            Criteria.ConvertFromCoreModel(coreModelObject.Criteria);
            Description = coreModelObject.Description;
            EventId = coreModelObject.EventId;
            Frequency = (int)coreModelObject.Frequency;
            LastModifiedBy = coreModelObject.LastModifiedBy;
            LastModifiedById = coreModelObject.LastModifiedById;
            LastModifiedDate = coreModelObject.LastModifiedDate;
            FieldId = coreModelObject.FieldId;
            Function = coreModelObject.Function;           
            TargetCondition = coreModelObject.TargetCondition;
            TargetValue = coreModelObject.TargetValue;
            // When the source has no event definition identity, the existing one is kept, so after
            // default construction it stays an empty identity rather than becoming null.
            if (coreModelObject.EventDefinitionIdentity != null)
            {
                EventDefinitionIdentity.ConvertFromCoreModel(coreModelObject.EventDefinitionIdentity);
            }
        }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps members this contract version does not know so they survive a read and write round
        /// trip.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }

        #endregion

        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public TargetDefinitionIdentity Identity { get; set; }

        [DataMember(Name = "Id", Order = 2, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "CategoryIdentity", Order = 3, IsRequired = false)]
        public Categories.CategoryIdentity CategoryIdentity { get; set; }

        [DataMember(Name = "Criteria", Order = 4, IsRequired = false)]
        public TargetDefinitionCriteriaCollection Criteria { get; set; }

        [DataMember(Name = "Description", Order = 5, IsRequired = false)]
        public string Description
        {
            get;
            set;
        }

        [DataMember(Name = "EventId", Order = 6, IsRequired = false)]
        public string EventId
        {
            get;
            set;
        }

        [DataMember(Name = "Frequency", Order = 7, IsRequired = false)]
        public int Frequency
        {
            get;
            set;
        }

        [DataMember(Name = "LastModifiedBy", Order = 8, IsRequired = false)]
        public string LastModifiedBy
        {
            get;
            set;
        }

        [DataMember(Name = "LastModifiedById", Order = 9, IsRequired = false)]
        public string LastModifiedById
        {
            get;
            set;
        }

        [DataMember(Name = "LastModifiedDate", Order = 10, IsRequired = false)]
        public DateTime LastModifiedDate
        {
            get;
            set;
        }

        [DataMember(Name = "FieldId", Order = 11, IsRequired = false)]
        public string FieldId
        {
            get;
            set;
        }

        [DataMember(Name = "Function", Order = 12, IsRequired = false)]
        public short Function
        {
            get;
            set;
        }

        [DataMember(Name = "TargetCondition", Order = 13, IsRequired = false)]
        public string TargetCondition
        {
            get;
            set;
        }

        /// <summary>
        /// Typed as object, so the runtime type of the value must be one the data contract
        /// serializer can resolve for the message to serialize.
        /// </summary>
        [DataMember(Name = "TargetValue", Order = 14, IsRequired = false)]
        public object TargetValue
        {
            get;
            set;
        }

        [DataMember(Name = "EventDefinitionIdentity", Order = 15, IsRequired = false)]
        public EventDefinitionIdentity EventDefinitionIdentity { get; set; }
    }

    #endregion // TargetDefinition

    #region AlertDefinition
    [DataContract(Name = "AlertDefinitionIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class AlertDefinitionIdentity : IExtensibleDataObject, ICoreModelConvertible<Tsunami.BusinessEvents.AlertDefinitionIdentity>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        [Identity]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }

        public Tsunami.BusinessEvents.AlertDefinitionIdentity ConvertToCoreModel()
        {
            return new Tsunami.BusinessEvents.AlertDefinitionIdentity
            {
                Id = Id,
                Name = Name
            };
        }

        public void ConvertFromCoreModel(Tsunami.BusinessEvents.AlertDefinitionIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
        }
    }
    #endregion // AlertDefinition

    #region EventDefinitionIdentity
    [DataContract(Name = "EventDefinitionIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class EventDefinitionIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<Tsunami.BusinessEvents.EventDefinitionIdentity>
    {
        public EventDefinitionIdentity()
        {

        }

        /// <summary>
        /// A null source yields an empty identity instead of throwing.
        /// </summary>
        public EventDefinitionIdentity(EventDefinitionIdentity eventDefinitionIdentity) : this()
        {
            if (eventDefinitionIdentity != null)
            {
                Id = eventDefinitionIdentity.Id;
                Name = eventDefinitionIdentity.Name;
            }
        }

        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        [Identity]
        public string Id { get; set; }

        private ExtensionDataObject extensionDataObjectvalue;
        private string name;

        /// <summary>
        /// Raised only for Name; setting Id raises nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged ;

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get
            {
                return name;
            }

            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }

        public Tsunami.BusinessEvents.EventDefinitionIdentity ConvertToCoreModel()
        {
            return new Tsunami.BusinessEvents.EventDefinitionIdentity
            {
                Id = Id,
                Name = Name
            };
        }

        /// <summary>
        /// Because Name is set through its property, binding subscribers are notified during
        /// conversion.
        /// </summary>
        public void ConvertFromCoreModel(Tsunami.BusinessEvents.EventDefinitionIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local so an unsubscribe between the null check and the
            // call cannot leave a null handler to invoke.
            var handler = PropertyChanged;
            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler.Invoke(this, args);
            }
        }
    }

    #endregion // EventDefinitionIdentity

    #region CollectionDataContract List
    /// <summary>
    /// Each collection pairs the contract item type with its core model type so the base class can
    /// convert whole lists; the Name values are part of the wire contract.
    /// </summary>
    [CollectionDataContract(Name = "TargetDefinitionCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class TargetDefinitionCollection : BaseCollection<TargetDefinition, Tsunami.BusinessEvents.TargetDefinition> { }

    [CollectionDataContract(Name = "EventDefinitionCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class EventDefinitionCollection : BaseCollection<EventDefinition,Tsunami.BusinessEvents.EventDefinition>
    {
    }

    [CollectionDataContract(Name = "EventDefinitionDataCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class EventDefinitionDataCollection : BaseCollection<EventDefinitionData, Tsunami.BusinessEvents.EventDefinitionData>
    {
    }

    [CollectionDataContract(Name="EventProcessNodeMappingCollection", Namespace="http://www.vendor.example/agility/services/sdk")]
    public class EventProcessNodeMappingCollection : BaseCollection<EventProcessNodeMapping, DalsaTix.Core.Model.BusinessEvents.EventProcessNodeMapping>
    {
    }

    [CollectionDataContract(Name="EventProcessDataMappingCollection",Namespace="http://www.vendor.example/agility/services/sdk")]
    public class EventProcessDataMappingCollection : BaseCollection<EventProcessDataMapping, DalsaTix.Core.Model.BusinessEvents.EventProcessDataMapping>
    {
    }

    [CollectionDataContract(Name = "BusinessEventCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class BusinessEventCollection : BaseCollection<BusinessEvent, Tsunami.BusinessEvents.BusinessEvent>
    {
    }
    #endregion
}
