namespace Agility.Sdk.Model.BusinessEvents
{
  using Agility.Sdk.Model.Resources;
  using Agility.Sdk.Model.Variables;
  using System;
  using System.ComponentModel;
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents a business event.
  /// </summary>
  [DataContract(Name = "BusinessEvent", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class BusinessEvent : IExtensibleDataObject, INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.BusinessEvents.BusinessEvent>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="BusinessEvent"/> class.
    /// </summary>
    public BusinessEvent()
    {
      // Both parts start non-null because ConvertFromCoreModel fills them in place without a null
      // check. DataContractSerializer doesn't run this constructor, so a deserialized instance can
      // hold null wherever the message omitted a member.
      this.EventDefinition = new EventDefinition();
      this.EventIdentifier = new VariableIdentity();
    }

    /// <summary>
    /// Deep copy through the nested copy constructors. A null source keeps the fresh defaults from
    /// this(). ExtensionData is not copied.
    /// </summary>
    public BusinessEvent(BusinessEvent businessEvent)
      : this()
    {
      if (businessEvent != null)
      {
        this.EventDefinition = new EventDefinition(businessEvent.EventDefinition);
        this.EventIdentifier = new VariableIdentity(businessEvent.EventIdentifier);
        this.Mode = businessEvent.Mode;
      }
    }
    /// <summary>
    /// Raised only when EventDefinition or EventIdentifier is replaced; Mode changes and edits
    /// inside the nested objects don't raise it. Wire order follows Order, not declaration:
    /// EventDefinition, Mode, EventIdentifier.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Gets or sets the event definition.
    /// </summary>
    [DataMember(Name = "EventDefinition", Order = 1, IsRequired = false)]
    public EventDefinition EventDefinition { get => eventDefinition; set { eventDefinition = value; OnPropertyChanged("EventDefinition"); } }
    /// <summary>
    /// Gets or sets the event variable identifier.
    /// </summary>
    [DataMember(Name = "EventIdentifier", Order = 3, IsRequired = false)]
    public VariableIdentity EventIdentifier { get => eventIdentifier; set { eventIdentifier = value; OnPropertyChanged("EventIdentifier"); } }

    /// <summary>
    /// Gets or sets the business event mode.
    /// </summary>
    [DataMember(Name = "Mode", Order = 2, IsRequired = false)]
    public Int32 Mode { get; set; }

    #region IExtensibleDataObject

    /// <summary>
    /// Gets extra data appended to the business event object whose data contract doesn't match the one given on the receiving end.
    /// In cases where the the client calls a new version of the service that returns a business event containing a new field
    /// that the client doesn't know about, the new field will be placed into this serialized extension object, which the client can then deserialize into the new
    /// business event object.
    /// </summary>
    public ExtensionDataObject ExtensionData
    {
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
    private EventDefinition eventDefinition;
    private VariableIdentity eventIdentifier;

    #endregion

    /// <summary>
    /// Converts the Agility.Sdk.Model of the event into its equivalent DalsaTix.Core.Model, used to pass into the Agility Manager.
    /// </summary>
    /// <returns>The converted event.</returns>
    public DalsaTix.Core.Model.BusinessEvents.BusinessEvent ConvertToCoreModel()
    {
      // A null part is skipped and left at the core object's default.
      var csmBusinessEvent = new DalsaTix.Core.Model.BusinessEvents.BusinessEvent();
      if (this.EventDefinition != null)
      {
        csmBusinessEvent.EventDefinition = this.EventDefinition.ConvertToCoreModel();
      }
      if (this.EventIdentifier != null)
      {
        csmBusinessEvent.EventIdentifier = this.EventIdentifier.ConvertToCoreModel();
      }
      csmBusinessEvent.Mode = this.Mode;
      return csmBusinessEvent;
    }

    /// <summary>
    /// Converts the DalsaTix.Core.Model of the event to its equivalent Agility.Sdk.Model.
    /// </summary>
    /// <param name="coreModelObject">The event to convert.</param>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessEvents.BusinessEvent coreModelObject)
    {
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      // Parts are updated in place, so no PropertyChanged fires for them. A null part on the core
      // side leaves the current SDK value as it is rather than clearing it. The matching SDK part
      // must be non-null.
      if (coreModelObject.EventDefinition != null)
      {
        this.EventDefinition.ConvertFromCoreModel(coreModelObject.EventDefinition);
      }
      if (coreModelObject.EventIdentifier != null)
      {
        this.EventIdentifier.ConvertFromCoreModel(coreModelObject.EventIdentifier);
      }
     
      this.Mode = coreModelObject.Mode;
    }
    // Create the OnPropertyChanged method to raise the event
    private void OnPropertyChanged(string propertyName)
    {
      PropertyChangedEventHandler handler = this.PropertyChanged;
      if (handler != null)
      {
        var e = new PropertyChangedEventArgs(propertyName);
        handler(this, e);
      }
    }
  }
}
