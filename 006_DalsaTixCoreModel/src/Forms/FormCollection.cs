/*
 * Serializable collection of Form objects, with no added behavior.
 */
namespace DalsaTix.Core.Model.Forms
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class FormCollection : BaseCollection<Form>
    {
        public FormCollection()
        {
        }
    }
}
