/*
 * Serializable collection of FieldValidationResult items, adding no members to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [CollectionDataContract]
    public class FieldValidationResultCollection : BaseCollection<FieldValidationResult>
    {
    }
}
