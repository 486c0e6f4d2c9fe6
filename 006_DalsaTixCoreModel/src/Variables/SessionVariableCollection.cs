using System;
using System.Collections.Generic;
using System.Linq;

namespace DalsaTix.Core.Model.Variables
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class SessionVariableCollection : BaseCollection<SessionVariable>
    {
        /// <summary>
        /// Matches on Identity.Name using exact, case-sensitive comparison; returns null when
        /// nothing matches.
        /// </summary>
        public SessionVariable FindVariable(string varName)
        {
            return this.Find(tempVar => tempVar.Identity.Name == varName);
        }

        /// <summary>
        /// Adds a sessionVariable if the collection does not contain the sessionVariable (identity check).
        /// </summary>
        /// <param name="sessionVariable">The sessionVariable to add</param>
        public void AddUnique(SessionVariable sessionVariable)
        {
            // Uniqueness is by Identity.Id, while FindVariable matches by Name, so two entries can
            // share a name.
            if (this.Find(tempVar => tempVar.Identity.Id == sessionVariable.Identity.Id) == null)
            {
                this.Add(sessionVariable);
            }
        }

        /// <summary>
        /// Adds a collection of sessionVariables to the collection if the collection does not already include the sessionVariable (identity check).
        /// </summary>
        /// <param name="sessionVariables">The sessionVariables to add</param>
        public void AddUniqueRange(IEnumerable<SessionVariable> sessionVariables)
        {
            // A null or empty sequence is ignored. Duplicates within the input are also dropped,
            // because each add checks the growing collection.
            if (sessionVariables != null && sessionVariables.Count() > 0)
            {
                foreach (var sessionVariable in sessionVariables)
                {
                    this.AddUnique(sessionVariable);
                }
            }
        }
    }
}
