/*
 * Holds ValidationResult items paired with the core ValidationResult type, entirely through
 * BaseCollection.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Capture;
using DalsaTix.Core.Model.Capture.Validation;
using CoreValidationResult = DalsaTix.Core.Model.Capture.Validation.ValidationResult;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// The contract name and namespace fix how the list appears when serialized, so renaming them
    /// changes the wire format.
    /// </summary>
    [CollectionDataContract(Name = "ValidationResultCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ValidationResultCollection : BaseCollection<ValidationResult, CoreValidationResult>
    {
    }
}
