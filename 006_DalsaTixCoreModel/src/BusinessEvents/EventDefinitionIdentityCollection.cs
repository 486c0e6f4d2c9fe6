namespace DalsaTix.Core.Model.BusinessEvents
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    [CollectionDataContract]
    public class EventDefinitionIdentityCollection : BaseCollection<EventDefinitionIdentity>
    {
        /// <summary>
        /// Throws on a null source; items whose Id is already present, including ones added earlier
        /// in this loop, are skipped.
        /// </summary>
        public void AddUniqueData(EventDefinitionIdentityCollection eventDefinitionIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinitionIdentityCollection", eventDefinitionIdentityCollection);

            foreach (EventDefinitionIdentity eventDefinitionIdentity in eventDefinitionIdentityCollection)
            {
                //If no such element is there, add the element into list
                if (this.Find(ep => ep.Id == eventDefinitionIdentity.Id) == null)
                {
                    this.Add(eventDefinitionIdentity);
                }
            }
        }

        /// <summary>
        /// No null check here, so a null item throws when its Id is read.
        /// </summary>
        public void AddUnique(EventDefinitionIdentity eventDefinitionIdentity)
        {
            //If no such element is there, add the element into list
            if (this.Find(x => x.Id == eventDefinitionIdentity.Id) == null)
            {
                this.Add(eventDefinitionIdentity);
            }
        }
    }
}
