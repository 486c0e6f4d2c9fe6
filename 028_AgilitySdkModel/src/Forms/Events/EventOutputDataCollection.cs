/*
 * Serializable collection of EventOutputData items under its own collection contract name; it
 * declares only a constructor, so storage and conversion to the core-model collection are whatever
 * BaseCollection provides.
 */
namespace Agility.Sdk.Model.Forms.Events
{
    #region Using Directives

    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Forms.Events;

    #endregion Using Directives

    [CollectionDataContract(Name = "EventOutputDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventOutputDataCollection : BaseCollection<EventOutputData, DalsaTix.Core.Model.Forms.Events.EventOutputData>
    {
        #region Constructors and Destructors

        public EventOutputDataCollection()
        {
        }

        #endregion Constructors and Destructors
    }
}
