/*
 * Collection of AIProvider items that adds entries only when their identity id is not already
 * held.
 */
using Agility.Common.Validation;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [CollectionDataContract]
    public class AIProviderCollection : BaseCollection<AIProvider>
    {
        /// <summary>
        /// Adds only when no held provider has the same Summary.Identity.Id; on a match the
        /// collection stays unchanged.
        /// </summary>
        public void AddUniqueAIProvider(AIProvider aIProvider)
        {
            var aiProviderFind = this.Find(tempAIProvider => tempAIProvider.Summary.Identity.Id == aIProvider.Summary.Identity.Id);
            if (aiProviderFind == null)
            {
                this.Add(aIProvider);
            }
        }

        /// <summary>
        /// Applies the single-item rule in order, so with held ids {A} and input {A, B, B} only one
        /// B is added.
        /// </summary>
        public void AddUniqueRange(AIProviderCollection aIProviders)
        {
            ArgumentValidator.ValidateForNotNull("aIProviders", aIProviders);
            foreach (AIProvider aIProvider in aIProviders)
            {
                this.AddUniqueAIProvider(aIProvider);
            }
        }
    }
}
