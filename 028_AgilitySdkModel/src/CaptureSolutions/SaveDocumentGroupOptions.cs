using System.Runtime.Serialization;
using CoreCaptureSolutions = DalsaTix.Core.Model.CaptureSolutions;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.CaptureSolutions
{
  /// <summary>
  /// The various custom save options for when saving a document group.
  /// </summary>
  [DataContract(Name = "SaveDocumentGroupOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class SaveDocumentGroupOptions : SaveArtefactOptions
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public SaveDocumentGroupOptions()
    {
    }
    
    /// <summary>
    /// Converts the object to a core model equivalent.
    /// </summary>
    /// <returns>The core model object.</returns>
    public new CoreCaptureSolutions.SaveArtefactOptions ConvertToCoreModel()
    {
      // This hides the base method rather than overriding it, so a call through a
      // SaveArtefactOptions reference reaches the base version. Both return the same base core
      // type.
      return base.ConvertToCoreModel();
    }

    /// <summary>
    /// Converts the object from a core model counterpart.
    /// </summary>
    /// <param name="coreModelObject">The core model counterpart object.</param>
    public new void ConvertFromCoreModel(CoreCaptureSolutions.SaveArtefactOptions coreModelObject)
    {
      // The check runs before the base method checks again, so a null argument is rejected before
      // any state changes.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      base.ConvertFromCoreModel(coreModelObject);
    }
  }
}
