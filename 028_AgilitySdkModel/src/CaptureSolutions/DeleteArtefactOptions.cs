using System.Runtime.Serialization;
using CoreCaptureSolutions = DalsaTix.Core.Model.CaptureSolutions;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.CaptureSolutions
{
  /// <summary>
  /// The various custom delete options when deleting artefacts.
  /// </summary>
  [DataContract(Name = "DeleteArtefactOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class DeleteArtefactOptions : IExtensibleDataObject, ICoreModelConvertible<CoreCaptureSolutions.DeleteArtefactOptions>
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public DeleteArtefactOptions()
    {
    }

    /// <summary>
    /// Gets or sets whether to remove the capture solution association.
    /// </summary>
    [DataMember(Name = "RemoveCaptureSolutionAssociation", Order = 1, IsRequired = false)]
    public bool RemoveCaptureSolutionAssociation { get; set; }

    /// <summary>
    /// Gets or sets whether to delete the previous versions.
    /// </summary>
    [DataMember(Name = "DeletePreviousVersions", Order = 2, IsRequired = false)]
    public bool DeletePreviousVersions { get; set; }

    /// <summary>
    /// Gets or sets whether to remove the Quick Workflow solution association.
    /// </summary>
    [DataMember(Name = "RemoveQuickWorkflowSolutionAssociation", Order = 3, IsRequired = false)]
    public bool RemoveQuickWorkflowSolutionAssociation { get; set; }

    /// <summary>
    /// Gets or sets the ExtensionData.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// Converts the object to a core model equivalent.
    /// </summary>
    /// <returns>The core model object.</returns>
    public CoreCaptureSolutions.DeleteArtefactOptions ConvertToCoreModel()
    {
      // Only the three flags cross over. ExtensionData, which keeps unknown wire members for round
      // trips, stays on this side. A new option must be set both here and in ConvertFromCoreModel.
      return new CoreCaptureSolutions.DeleteArtefactOptions
      {
        RemoveCaptureSolutionAssociation = RemoveCaptureSolutionAssociation,
        DeletePreviousVersions = DeletePreviousVersions,
        RemoveQuickWorkflowSolutionAssociation = RemoveQuickWorkflowSolutionAssociation
      };
    }

    /// <summary>
    /// Converts the object from a core model counterpart.
    /// </summary>
    /// <param name="coreModelObject">The core model counterpart object.</param>
    public void ConvertFromCoreModel(CoreCaptureSolutions.DeleteArtefactOptions coreModelObject)
    {
      // The argument is checked before any property is overwritten. All three flags are then
      // replaced, so nothing set earlier on this object survives.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      RemoveCaptureSolutionAssociation = coreModelObject.RemoveCaptureSolutionAssociation;
      DeletePreviousVersions = coreModelObject.DeletePreviousVersions;
      RemoveQuickWorkflowSolutionAssociation = coreModelObject.RemoveQuickWorkflowSolutionAssociation;
    }
  }
}
