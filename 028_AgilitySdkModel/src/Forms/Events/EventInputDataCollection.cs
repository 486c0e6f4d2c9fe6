/*
 * Serializable collection of EventInputData items under its own collection contract name; its
 * members and any conversion to the core-model collection come from BaseCollection, since the
 * class adds only a constructor.
 */
namespace Agility.Sdk.Model.Forms.Events
{
    #region Using Directives

    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Forms.Events;

    #endregion Using Directives

    [CollectionDataContract(Name = "EventInputDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventInputDataCollection : BaseCollection<EventInputData, DalsaTix.Core.Model.Forms.Events.EventInputData>
    {
        #region Constructors and Destructors

        public EventInputDataCollection()
        {
        }

        #endregion Constructors and Destructors
    }
}
