/*
 * Typed, DataContract-serializable list of AIRadioButtonListOption items for a form control.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [CollectionDataContract]
    public class AIRadioButtonListOptionCollection : BaseCollection<AIRadioButtonListOption>
    {
    }
}
