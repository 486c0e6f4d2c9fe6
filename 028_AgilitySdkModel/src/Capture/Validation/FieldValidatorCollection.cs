/*
 * Holds FieldValidator items paired with the core Validator, the type FieldValidator converts to
 * and from.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Validation;
using CoreValidator = DalsaTix.Core.Model.Capture.Validation.Validator;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// Items may be FieldValidator subclasses, which FieldValidator's KnownType attributes let the
    /// serializer carry.
    /// </summary>
    [CollectionDataContract(Name = "FieldValidatorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldValidatorCollection : BaseCollection<FieldValidator, CoreValidator>
    {
    }
}
