namespace Agility.Sdk.Model.BusinessEvents
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents a mapping between a business process and a business event.
  /// </summary>
  [DataContract(Name = "EventProcessDataMapping", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class EventProcessDataMapping : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.BusinessEvents.EventProcessDataMapping>
  {
    /// <summary>
    /// Leaves every member null and is chained by the copy constructor. DataContractSerializer
    /// doesn't call it on deserialization.
    /// </summary>
    public EventProcessDataMapping()
    {
      
    }

    /// <summary>
    /// Copies the five identifiers. A null source gives an all-null mapping, and ExtensionData is
    /// not copied.
    /// </summary>
    public EventProcessDataMapping(EventProcessDataMapping eventProcessDataMapping)
      :this()
    {
      if (eventProcessDataMapping != null)
      {
        this.EventDataId = eventProcessDataMapping.EventDataId;
        this.FormFieldId = eventProcessDataMapping.FormFieldId;
        this.Id = eventProcessDataMapping.Id;
        this.ProcessId = eventProcessDataMapping.ProcessId;
        this.VariableId = eventProcessDataMapping.VariableId;
      }
    }
    /// <summary>
    /// Gets or sets the identifier for the mapping.
    /// </summary>
    [DataMember(Name = "Id", Order = 1, IsRequired = false)]
    public string Id
    {
      // Plain auto-properties. This class has no change notification, so a UI bound to it isn't
      // told of updates.
      get; set;
    }

    /// <summary>
    /// Gets or sets the identifier for the business process.
    /// </summary>
    [DataMember(Name = "ProcessId", Order = 2, IsRequired = false)]
    public string ProcessId
    {
      set;
      get;
    }

    /// <summary>
    /// Gets or sets the identifier for the business event data.
    /// </summary>
    [DataMember(Name = "EventDataId", Order = 3, IsRequired = false)]
    public string EventDataId
    {
      set;
      get;
    }

    /// <summary>
    /// Gets or sets the target form field identifier.
    /// </summary>
    [DataMember(Name = "FormFieldId", Order = 4, IsRequired = false)]
    public string FormFieldId
    {
      // FormFieldId and VariableId are copied independently everywhere; nothing here requires
      // exactly one of them to be set.
      set;
      get;
    }

    /// <summary>
    ///  Gets or sets the target process variable identifier.
    /// </summary>
    [DataMember(Name = "VariableId", Order = 5, IsRequired = false)]
    public string VariableId
    {
      set;
      get;
    }

    /// <summary>
    /// Gets extra data appended to the <see cref="EventProcessDataMapping"/> whose data contract doesn't match the one given on the receiving end.
    /// In cases where the the client calls a new version of the service that returns a <see cref="EventProcessDataMapping"/> containing a new field
    /// that the client doesn't know about, the new field will be placed into this serialized extension object, which the client can then deserialize into the new
    /// <see cref="EventProcessDataMapping"/> request.
    /// </summary>
    public ExtensionDataObject ExtensionData
    {
      // Filled by the serializer with members this contract doesn't know, and written back when
      // serializing, so they survive a round trip through this class.
      get
      {
        return this.extensionDataObjectvalue;
      }
      set
      {
        this.extensionDataObjectvalue = value;
      }
    }
    /// <summary>
    /// ExtensionData.
    /// </summary>
    private ExtensionDataObject extensionDataObjectvalue;

    /// <summary>
    /// Converts the Agility.Sdk.Model of the object into its equivalent DalsaTix.Core.Model, used to pass into the Agility Manager.
    /// </summary>
    /// <returns>The converted object.</returns>
    public DalsaTix.Core.Model.BusinessEvents.EventProcessDataMapping ConvertToCoreModel()
    {
      // A field-for-field copy of the strings; ExtensionData isn't passed to the core model.
      return new DalsaTix.Core.Model.BusinessEvents.EventProcessDataMapping
      {
        Id = this.Id,
        ProcessId = this.ProcessId,
        EventDataId = this.EventDataId,
        FormFieldId = this.FormFieldId,
        VariableId = this.VariableId
      };
    }

    /// <summary>
    /// Converts the DalsaTix.Core.Model to its equivalent Agility.Sdk.Model.
    /// </summary>
    /// <param name="coreModelObject">The object to convert.</param>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessEvents.EventProcessDataMapping coreModelObject)
    {
      // Checked before coreModelObject is dereferenced below.
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      this.Id = coreModelObject.Id;
      this.ProcessId = coreModelObject.ProcessId;
      this.EventDataId = coreModelObject.EventDataId;
      this.FormFieldId = coreModelObject.FormFieldId;
      this.VariableId = coreModelObject.VariableId;
    }

  }
}
