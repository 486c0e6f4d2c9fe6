using System.Runtime.Serialization;
using CoreCaptureSolutions = DalsaTix.Core.Model.CaptureSolutions;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.CaptureSolutions
{
  /// <summary>
  /// The various custom delete options for when deleting a document group.
  /// </summary>
  [DataContract(Name = "DeleteDocumentGroupOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class DeleteDocumentGroupOptions : DeleteArtefactOptions
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public DeleteDocumentGroupOptions()
    {
    }

    /// <summary>
    /// Gets or sets whether to update the capture solution publish status of the artefact.
    /// </summary>
    [DataMember(Name = "Status", Order = 1, IsRequired = false)]
    public bool Status { get; set; }

    /// <summary>
    /// Gets or sets whether to release the associated classification groups.
    /// </summary>
    [DataMember(Name = "ReleaseAssociatedClassificationGroups", Order = 2, IsRequired = false)]
    public bool ReleaseAssociatedClassificationGroups { get; set; }

    /// <summary>
    /// Converts the object to a core model equivalent.
    /// </summary>
    /// <returns>The core model object.</returns>
    public new CoreCaptureSolutions.DeleteArtefactOptions ConvertToCoreModel()
    {
      // This hides the base method rather than overriding it, so a call through a
      // DeleteArtefactOptions reference reaches the base version. Both calls build the same base
      // core type.
      return base.ConvertToCoreModel();
    }

    /// <summary>
    /// Converts the object from a core model counterpart.
    /// </summary>
    /// <param name="coreModelObject">The core model counterpart object.</param>
    public new void ConvertFromCoreModel(CoreCaptureSolutions.DeleteArtefactOptions coreModelObject)
    {
      // The check runs before the base method checks again, so a null argument is rejected before
      // any state changes.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      base.ConvertFromCoreModel(coreModelObject);
    }
  }
}
