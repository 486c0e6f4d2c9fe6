/*
 * Keeps alert definition identities and looks them up by Id. FindEvent returns the first member
 * whose Id matches regardless of case, or null. AddUnique appends an identity only when no member
 * has its Id, and AddUniqueRange merges another collection by passing each item through AddUnique.
 */
namespace DalsaTix.Core.Model.BusinessEvents
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    [CollectionDataContract]
    public class AlertDefinitionIdentityCollection : BaseCollection<AlertDefinitionIdentity>
    {
        public AlertDefinitionIdentity FindEvent(string eventId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventId", eventId);

            foreach (var e in this)
            {
                // The comparison is ordinal and case-insensitive, so "alert1" matches "ALERT1".
                if (string.Compare(eventId, e.Id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return e;
                }
            }

            return null;
        }

        public void AddUnique(AlertDefinitionIdentity alertDefinitionIdentity)
        {
            // A null identity is ignored. The Id check below uses ==, so unlike FindEvent it is
            // case-sensitive.
            if (alertDefinitionIdentity != null)
            {
                // Check if the alertDefinitionIdentity already exists in the identities
                if (Find(x => x.Id == alertDefinitionIdentity.Id) == null)
                {
                    this.Add(alertDefinitionIdentity);
                }
            }
        }

        public void AddUniqueRange(AlertDefinitionIdentityCollection alertDefinitions)
        {
            if (alertDefinitions != null && alertDefinitions.Count > 0)
            {
                // Duplicates within the input are dropped too, since each check runs against this
                // growing collection.
                foreach (AlertDefinitionIdentity identities in alertDefinitions)
                {
                    this.AddUnique(identities);
                }
            }
        }
    }
}
