/*
 * Serializable collection of FieldValidationResult2 items, adding no members to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [CollectionDataContract]
    public class FieldValidationResult2Collection : BaseCollection<FieldValidationResult2>
    {
    }
}
