using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using CoreCaptureSolutions = DalsaTix.Core.Model.CaptureSolutions;

namespace Agility.Sdk.Model.CaptureSolutions
{
  /// <summary>
  /// A specialized collection for MultiStepValidation entities.
  /// </summary>
  [CollectionDataContract(Name = "MultiStepValidationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "ok")]
  [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "ok")]
  public class MultiStepValidationCollection : BaseCollection<MultiStepValidation, CoreCaptureSolutions.CaptureSolutionStep>
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public MultiStepValidationCollection()
    {
    }
  }
}
