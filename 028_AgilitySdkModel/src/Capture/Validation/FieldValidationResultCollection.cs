/*
 * Holds FieldValidationResult items paired with the core FieldValidationResult, which
 * FieldValidationResult itself converts to and from through ICoreModelConvertible.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Validation;
using FieldValidationResultCore = DalsaTix.Core.Model.Capture.Validation.FieldValidationResult;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// The class body is empty, so any conversion or list behaviour comes from BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "FieldValidationResultCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldValidationResultCollection : BaseCollection<FieldValidationResult, FieldValidationResultCore>
    {
    }
}
