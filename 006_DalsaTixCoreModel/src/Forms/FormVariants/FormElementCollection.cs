/*
 * Serializable collection of FormElement objects, with no added behavior.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.FormVariants
{
    [CollectionDataContract]
    public class FormElementCollection : BaseCollection<FormElement>
    {
    }
}
