using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessEvents
{
    [CollectionDataContract]
    public class TargetDefinitionIdentityCollection : BaseCollection<TargetDefinitionIdentity>
    {
        /// <summary>
        /// Adds only when the identity is non-null and no item already holds the same Id (the same
        /// Name where both Ids are empty), so a null or duplicate is silently skipped.
        /// </summary>
        public void AddUnique(TargetDefinitionIdentity targetDefinitionIdentity)
        {
            if (targetDefinitionIdentity != null && this.Find(x => x.Id == targetDefinitionIdentity.Id && (!string.IsNullOrEmpty(x.Id) || x.Name == targetDefinitionIdentity.Name)) == null)
            {
                this.Add(targetDefinitionIdentity);
            }
        }

        /// <summary>
        /// A null or empty source adds nothing; duplicates within the source are also dropped,
        /// keeping the first.
        /// </summary>
        public void AddUniqueRange(TargetDefinitionIdentityCollection targetDefinitions)
        {
            if (targetDefinitions != null && targetDefinitions.Count > 0)
            {
                foreach (var targetDef in targetDefinitions)
                {
                    this.AddUnique(targetDef);
                }
            }
        }
    }
}
