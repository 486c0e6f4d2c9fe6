/*
 * Serializable collection of EventInput items, used as EventInputData.EventInputs, whose
 * conversion to and from the core-model collection is inherited from BaseCollection rather than
 * written here.
 */
namespace Agility.Sdk.Model.Forms.Events
{
    #region Using Directives

    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Forms.Events;

    #endregion Using Directives

    [CollectionDataContract(Name = "EventInputCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventInputCollection : BaseCollection<EventInput, DalsaTix.Core.Model.Forms.Events.EventInput>
    {
        #region Constructors and Destructors

        public EventInputCollection()
        {
        }

        #endregion Constructors and Destructors
    }
}
