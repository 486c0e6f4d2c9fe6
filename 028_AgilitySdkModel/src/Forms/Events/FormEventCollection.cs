/*
 * A serializable collection of FormEvent items, tied through BaseCollection to the core FormEvent
 * type for conversion.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Forms.Events
{
    [CollectionDataContract(Name = "FormEventCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormEventCollection : BaseCollection<FormEvent, DalsaTix.Core.Model.Forms.Events.FormEvent>
    {
    }
}
