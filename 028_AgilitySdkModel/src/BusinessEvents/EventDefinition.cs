/*
 * Holds one event definition as a serializable data contract and maps it to and from the core
 * model type. Id and Name have no fields of their own; they live inside the Identity object, so
 * every path that reads or writes them needs Identity set first. The constructors create every
 * nested object and collection. The copy constructor clones each nested item, and the conversion
 * methods rebuild or replace nested objects while copying scalar fields directly.
 */
namespace Agility.Sdk.Model.BusinessEvents
{
   using Agility.Sdk.Model.Resources;
  using System;
  using System.ComponentModel;
  using System.Runtime.Serialization;
  using DalsaTix.Core.Model;

  /// <summary>
  /// Represents a definition for an event.
  /// </summary>
  [DataContract(Name = "EventDefinition", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class EventDefinition : IExtensibleDataObject, INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.BusinessEvents.EventDefinition>
  {
    public EventDefinition()
    {
      // Identity is created first because Id and Name read and write through it and would throw on
      // a null Identity.
      this.Identity = new EventDefinitionIdentity();
      this.Data = new EventDefinitionDataCollection();
      this.NodeMappings = new EventProcessNodeMappingCollection();
      // ConvertFromCoreModel converts into this existing object rather than creating one, so it
      // has to be present.
      this.LastModifiedBy = new ResourceIdentity();
    }
    public EventDefinition(EventDefinition eventDefinition)
      : this()
    {
      // With a null source the instance keeps the defaults from the parameterless constructor.
      // Otherwise each data item and node mapping is copied through its own copy constructor, so
      // the new definition shares no item objects with the source.
      if (eventDefinition != null)
      {
        this.CategoryId = eventDefinition.CategoryId;
        this.Data = new EventDefinitionDataCollection();
        if (eventDefinition.Data != null)
        {
          foreach (EventDefinitionData data in eventDefinition.Data)
          {
            this.Data.Add(new EventDefinitionData(data));
          }
        }
        this.Description = eventDefinition.Description;
        this.Id = eventDefinition.Id;
        this.Identity = new EventDefinitionIdentity(eventDefinition.Identity);
        this.IsUsedByTarget = eventDefinition.IsUsedByTarget;
        this.LastModifiedBy = new ResourceIdentity(eventDefinition.LastModifiedBy);
        this.LastModifiedDate = eventDefinition.LastModifiedDate;
        this.Name = eventDefinition.Name;
        this.NodeMappings = new EventProcessNodeMappingCollection();
        if (eventDefinition.NodeMappings != null)
        {
          foreach (EventProcessNodeMapping nodeMapping in eventDefinition.NodeMappings)
          {
            this.NodeMappings.Add(new EventProcessNodeMapping(nodeMapping));
          }
        }
      }

    }
    /// <summary>
    /// Raised only by the Identity, Name, Description and Data setters; changing Id, CategoryId,
    /// IsUsedByTarget, NodeMappings, LastModifiedDate or LastModifiedBy raises nothing.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
    public EventDefinitionIdentity Identity { get => identity; set { identity = value; OnPropertyChanged("Identity"); } }

    /// <summary>
    /// Id and Name carry no DataMember attribute, so they are serialized only as part of Identity,
    /// and both throw NullReferenceException when Identity is null.
    /// </summary>
    public string Id { get { return this.Identity.Id; } set { this.Identity.Id = value; } }
    public string Name { get { return this.Identity.Name; } set { this.Identity.Name = value; OnPropertyChanged("Name"); } }
    [DataMember(Name = "Description", Order = 2, IsRequired = false)]
    public string Description { get => description; set { description = value; OnPropertyChanged("Description"); } }
    [DataMember(Name = "CategoryId", Order = 3, IsRequired = false)]
    public string CategoryId { get; set; }
    [DataMember(Name = "IsUsedByTarget", Order = 4, IsRequired = false)]
    public bool IsUsedByTarget { get; set; }
    [DataMember(Name = "Data", Order = 5, IsRequired = false)]
    public EventDefinitionDataCollection Data { get => data; set { data = value; OnPropertyChanged("Data"); } }
    [DataMember(Name = "NodeMappings", Order = 6, IsRequired = false)]
    public EventProcessNodeMappingCollection NodeMappings { get; set; }
    [DataMember(Name = "LastModifiedDate", Order = 7, IsRequired = false)]
    public DateTime LastModifiedDate { get; set; }
    [DataMember(Name = "LastModifiedBy", Order = 8, IsRequired = false)]
    public ResourceIdentity LastModifiedBy { get; set; }

    #region IExtensibleDataObject
    /// <summary>
    /// Members that the serializer reads but this contract does not declare are kept here so they
    /// are written back out on the next serialization.
    /// </summary>
    public ExtensionDataObject ExtensionData { get => extensionDataObjectvalue; set => extensionDataObjectvalue = value; }
    private ExtensionDataObject extensionDataObjectvalue;
    #endregion

    private EventDefinitionIdentity identity;
    private EventDefinitionDataCollection data;
    private string description;

    /// <summary>
    /// Converts the Agility.Sdk.Model of the object into its equivalent DalsaTix.Core.Model, used to pass into the Agility Manager.
    /// </summary>
    /// <returns>The converted object.</returns>
    public DalsaTix.Core.Model.BusinessEvents.EventDefinition ConvertToCoreModel()
    {
      var csmEventDefinition = new DalsaTix.Core.Model.BusinessEvents.EventDefinition();
      // Id and Name are read only inside this check because their getters dereference Identity.
      if (this.Identity != null)
      {
        csmEventDefinition.Identity = this.Identity.ConvertToCoreModel();
        csmEventDefinition.Id = this.Id;
        csmEventDefinition.Name = this.Name;
      }
      csmEventDefinition.Description = this.Description;
      csmEventDefinition.CategoryId = this.CategoryId;
      csmEventDefinition.IsUsedByTarget = this.IsUsedByTarget;
      if (this.Data != null)
      {
        // Converted items are appended one by one to the new core object's Data collection instead
        // of replacing that collection.
        foreach (DalsaTix.Core.Model.BusinessEvents.EventDefinitionData data in this.Data.ConvertToCoreModel())
        {
          csmEventDefinition.Data.Add(data);
        }
      }
      if (this.NodeMappings != null)
      {
        foreach (DalsaTix.Core.Model.BusinessEvents.EventProcessNodeMapping nodeMapping in this.NodeMappings.ConvertToCoreModel())
        {
          csmEventDefinition.NodeMappings.Add(nodeMapping);
        }
      }
      csmEventDefinition.LastModifiedDate = this.LastModifiedDate;
      if (this.LastModifiedBy != null)
      {
        csmEventDefinition.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
      }

      return csmEventDefinition;
    }
    /// <summary>
    /// Converts the DalsaTix.Core.Model to its equivalent Agility.Sdk.Model.
    /// </summary>
    /// <param name="coreModelObject">The object to convert.</param>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessEvents.EventDefinition coreModelObject)
    {
      // The argument is checked before any field of this object changes.
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      if (coreModelObject.Identity != null)
      {
        // A fresh Identity replaces the current one. The core object's Id and Name are written
        // into it after its conversion, so they override whatever the identity conversion set.
        // When the core Identity is null, the existing Identity, Id and Name are kept.
        this.Identity = new EventDefinitionIdentity();
        this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
        this.Id = coreModelObject.Id;
        this.Name = coreModelObject.Name;

      }
      this.Description = coreModelObject.Description;
      this.CategoryId = coreModelObject.CategoryId;
      this.IsUsedByTarget = coreModelObject.IsUsedByTarget;
      if (coreModelObject.Data != null)
      {
        // New collections are created before converting, so earlier items are dropped; a null core
        // collection leaves the current one unchanged rather than emptying it.
        this.Data = new EventDefinitionDataCollection();
        this.Data.ConvertFromCoreModel(coreModelObject.Data);
      }
      if (coreModelObject.NodeMappings != null)
      {
        this.NodeMappings = new EventProcessNodeMappingCollection();
        this.NodeMappings.ConvertFromCoreModel(coreModelObject.NodeMappings);
      }
      this.LastModifiedDate = coreModelObject.LastModifiedDate;
      // Converts into the existing LastModifiedBy object created by the constructors, instead of
      // replacing it the way Data and NodeMappings are replaced.
      this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
    }

      private void OnPropertyChanged(string propertyName)
    {
      // The handler is copied to a local first, so a subscriber removed on another thread between
      // the null check and the call cannot cause a null invocation.
      PropertyChangedEventHandler handler = this.PropertyChanged;
      if (handler != null)
      {
        var e = new PropertyChangedEventArgs(propertyName);
        handler(this, e);
      }
    }
  }
}
