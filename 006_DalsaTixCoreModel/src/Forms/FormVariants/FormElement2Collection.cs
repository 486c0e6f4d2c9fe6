/*
 * Serializable collection of FormElement2 objects, with no added behavior.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.FormVariants
{
    [CollectionDataContract]
    public class FormElement2Collection : BaseCollection<FormElement2>
    {
    }
}
