/*
 * Holds DocumentValidator items paired with the core Validator type; all behaviour comes from
 * BaseCollection, as this class adds no members.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Validation;
using CoreDocumentValidator = DalsaTix.Core.Model.Capture.Validation.Validator;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// The contract name and namespace set the serialized element names, so changing them alters
    /// the wire format.
    /// </summary>
    [CollectionDataContract(Name = "DocumentValidatorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentValidatorCollection : BaseCollection<DocumentValidator, CoreDocumentValidator>
    {
    }
}
