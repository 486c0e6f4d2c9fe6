/*
 * Typed, DataContract-serializable collection of AIFormControl items, used as AIForm.Controls.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [CollectionDataContract]
    public class AIFormControlCollection : BaseCollection<AIFormControl>
    {
    }
}
