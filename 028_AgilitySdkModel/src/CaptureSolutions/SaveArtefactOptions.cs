using System.Runtime.Serialization;
using CoreCaptureSolutions = DalsaTix.Core.Model.CaptureSolutions;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.CaptureSolutions
{
  /// <summary>
  /// The various custom save options when saving artefacts.
  /// </summary>
  [DataContract(Name = "SaveArtefactOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class SaveArtefactOptions : IExtensibleDataObject, ICoreModelConvertible<CoreCaptureSolutions.SaveArtefactOptions>
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public SaveArtefactOptions()
    {
    }

    /// <summary>
    /// Gets or sets whether to remove the capture solution association.
    /// </summary>
    [DataMember(Name = "RemoveCaptureSolutionAssociation", Order = 1, IsRequired = false)]
    public bool RemoveCaptureSolutionAssociation { get; set; }

    /// <summary>
    /// Gets or sets whether to release the associated classification groups.
    /// </summary>
    [DataMember(Name = "ReleaseAssociatedClassificationGroups", Order = 2, IsRequired = false)]
    public bool ReleaseAssociatedClassificationGroups { get; set; }

    /// <summary>
    /// Gets or sets whether to update the capture solution publish status of the artefact.
    /// </summary>
    [DataMember(Name = "IsCapturePublish", Order = 3, IsRequired = false)]
    public bool IsCapturePublish { get; set; }

    /// <summary>
    /// Gets or sets the publish status that will be set for the artefact.
    /// </summary>
    [DataMember(Name = "Status", Order = 4, IsRequired = false)]
    public short Status { get; set; }

    /// <summary>
    /// Gets or sets the ExtensionData.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// Converts the object to a core model equivalent.
    /// </summary>
    /// <returns>The core model object.</returns>
    public CoreCaptureSolutions.SaveArtefactOptions ConvertToCoreModel()
    {
      // Status is copied as a raw short with no range check. IsCapturePublish does not gate it, so
      // both are sent whatever their values. ExtensionData stays on this side.
      return new CoreCaptureSolutions.SaveArtefactOptions
      {
        RemoveCaptureSolutionAssociation = RemoveCaptureSolutionAssociation,
        ReleaseAssociatedClassificationGroups = ReleaseAssociatedClassificationGroups,
        IsCapturePublish = IsCapturePublish,
        Status = Status
      };
    }

    /// <summary>
    /// Converts the object from a core model counterpart.
    /// </summary>
    /// <param name="coreModelObject">The core model counterpart object.</param>
    public void ConvertFromCoreModel(CoreCaptureSolutions.SaveArtefactOptions coreModelObject)
    {
      // The argument is checked before any property is overwritten. All four values are then
      // replaced from the core object.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      RemoveCaptureSolutionAssociation = coreModelObject.RemoveCaptureSolutionAssociation;
      ReleaseAssociatedClassificationGroups = coreModelObject.ReleaseAssociatedClassificationGroups;
      IsCapturePublish = coreModelObject.IsCapturePublish;
      Status = coreModelObject.Status;
    }
  }
}
