namespace Agility.Sdk.Model.BusinessEvents
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents a definition for an event target.
  /// </summary>
  [DataContract(Name = "TargetDefinitionIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class TargetDefinitionIdentity : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity>
  {
    /// <summary>
    /// Gets or sets the unique ID for the target definition.
    /// </summary>
    [DataMember(Name = "Id", Order = 1, IsRequired = false)]
    [Identity]
    public string Id { get; set; }
    /// <summary>
    /// Gets or sets the unique name for the target definition.
    /// </summary>
    [DataMember(Name = "Name", Order = 2, IsRequired = false)]
    public string Name { get; set; }

    #region IExtensibleDataObject

    /// <summary>
    /// Gets extra data appended to the <see cref="TargetDefinitionIdentity"/> whose data contract doesn't match the one given on the receiving end.
    /// In cases where the the client calls a new version of the service that returns an <see cref="TargetDefinitionIdentity"/> containing a new field
    /// that the client doesn't know about, the new field will be placed into this serialized extension object, which the client can then deserialize into the new
    /// <see cref="TargetDefinitionIdentity"/> request.
    /// </summary>
    public ExtensionDataObject ExtensionData
    {
      // Filled by DataContractSerializer with members this contract doesn't know, and written back
      // when serializing, so they survive a round trip.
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
    /// ExtensionData
    /// </summary>
    private ExtensionDataObject extensionDataObjectvalue;
    #endregion

    /// <summary>
    /// Converts the Agility.Sdk.Model of the object into its equivalent DalsaTix.Core.Model, used to pass into the Agility Manager.
    /// </summary>
    /// <returns>The converted object.</returns>
    public DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity ConvertToCoreModel()
    {
      // Only Id and Name cross over. ExtensionData stays on the SDK object, so unknown members
      // received from the service don't reach the core model.
      return new DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity { Id = this.Id, Name = this.Name };
    }

    /// <summary>
    /// Converts the DalsaTix.Core.Model to its equivalent Agility.Sdk.Model.
    /// </summary>
    /// <param name="coreModelObject">The object to convert.</param>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity coreModelObject)
    {
      // Checked before coreModelObject is dereferenced below.
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // Plain assignments. This class has no change notification, so bound views aren't told when
      // a conversion replaces Id or Name.
      this.Id = coreModelObject.Id;
      this.Name = coreModelObject.Name;
    }
  }
}
