/*
 * Collection of business events with helpers that filter events by node and prepare events for
 * comparison. GetBusinessEventsForCompare changes the contained events in place and returns a new
 * collection holding those same objects.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessEvents
{
    [CollectionDataContract]
    public class BusinessEventCollection : BaseCollection<BusinessEvent>
    {

        #region Constructors
        #endregion

        #region Methods
        /// <summary>
        /// Only each event's first node mapping is compared, so every event must have at least one
        /// mapping, and a match in a later mapping is ignored.
        /// </summary>
        public BusinessEventCollection GetActivityBusinessEvents(short nodeId)
        {
            BusinessEventCollection retVal = new BusinessEventCollection();

            foreach (BusinessEvent businessEvent in this)
            {
                if (businessEvent.EventDefinition.NodeMappings[0].NodeId == nodeId)
                {
                    retVal.Add(businessEvent);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Overwrites the modifier, the modification date, node mapping versions and ids, and data
        /// mapping and data ids on the original events, so two sets can be compared without those
        /// fields.
        /// </summary>
        internal BusinessEventCollection GetBusinessEventsForCompare()
        {
            BusinessEventCollection retVal = new BusinessEventCollection();

            foreach (BusinessEvent businessEvent in this)
            {
               businessEvent.EventDefinition.LastModifiedBy = new DalsaTix.Core.Model.Resources.ResourceIdentity();
               // Every event gets the same fixed date, one day after DateTime.MinValue, so the
               // date never differs between compared events.
               businessEvent.EventDefinition.LastModifiedDate = System.DateTime.MinValue.AddDays(1);

                foreach (EventProcessNodeMapping nodeMapping in businessEvent.EventDefinition.NodeMappings)
                {
                    nodeMapping.Version = 0;
                    nodeMapping.Id = string.Empty;
                    foreach (EventProcessDataMapping mapping in nodeMapping.DataMappings)
                        mapping.Id = string.Empty;
                }

                foreach (EventDefinitionData eventData in businessEvent.EventDefinition.Data)
                {
                    eventData.Id = string.Empty;
                }

                retVal.Add(businessEvent);
            }

            return retVal;
        }

        #endregion



    }
}
