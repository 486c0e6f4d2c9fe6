/*
 * Serializable collection of EventOutput items, used as EventOutputData.EventOutputs;
 * EventOutputData calls its inherited ConvertToCoreModel and ConvertFromCoreModel to move every
 * output to and from the core model.
 */
namespace Agility.Sdk.Model.Forms.Events
{
    #region Using Directives

    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Forms.Events;

    #endregion Using Directives

    [CollectionDataContract(Name = "EventOutputCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventOutputCollection : BaseCollection<EventOutput, DalsaTix.Core.Model.Forms.Events.EventOutput>
    {
        #region Constructors and Destructors

        public EventOutputCollection()
        {
        }

        #endregion Constructors and Destructors
    }
}
