/*
 * A data-contract collection of FormEvent items with a Remove overload that deletes an event by
 * its type.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Events
{
    [CollectionDataContract]
    public class FormEventCollection : BaseCollection<FormEvent>
    {
        #region Public Methods

        public void Remove(FormEventType eventType)
        {
            ArgumentValidator.ValidateForNotNull("eventType", eventType);

            FormEvent eventToRemove = null;

            // The loop stops at the first event whose EventType equals the argument, so only one
            // event is removed even if several share that type.
            foreach (FormEvent currentEvent in this)
            {
                if (currentEvent.EventType == eventType)
                {
                    eventToRemove = currentEvent;
                    break;
                }
            }

            if (eventToRemove != null)
            {
                base.Remove(eventToRemove);
            }
        }

        #endregion
    }
}
