using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Validation;
using CoreValidator = DalsaTix.Core.Model.Capture.Validation.Validator;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// Provides the base class definition for the folder validation collection class structure.
    /// </summary>
    [CollectionDataContract(Name = "FolderValidatorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderValidatorCollection : BaseCollection<FolderValidator, CoreValidator>
    {
    }
}
