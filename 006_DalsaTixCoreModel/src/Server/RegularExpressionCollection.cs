namespace DalsaTix.Core.Model.Server
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Strongly typed collection to hold RegularExpressiondefinition
    /// </summary>
    [CollectionDataContract]
    public class RegularExpressionCollection : BaseCollection<RegularExpression>
    {
        #region public methods 

        /// <summary>
        /// Add a Unique regular expression
        /// </summary>
        /// <param name="regularExpression">The regular expression to add</param>
        public void AddUniqueRegularExpression(RegularExpression regularExpression)
        {
            //find whether the regular expression already exists in the regular expression collection
            if(regularExpression != null && this.Find(delegate(RegularExpression x) { return x.Identity.Id == regularExpression.Identity.Id; }) == null)
            {
                // The first item with a given Identity.Id wins; later ones with the same Id are
                // ignored. Items already held must have a non-null Identity, or the search throws.
                this.Add(regularExpression);
            }
        }

        /// <summary>
        /// Add unique regular expressions
        /// </summary>
        /// <param name="regularExpressionCollection">The regular expressions to add</param>
        public void AddUniqueRegularExpressions(IEnumerable<RegularExpression> regularExpressionCollection)
        {
            if (regularExpressionCollection != null)
            {
                foreach (RegularExpression regularExpression in regularExpressionCollection)
                {
                    // Items without an Identity or with a blank name are skipped silently, so a
                    // bulk add never throws on them.
                    if (regularExpression != null && regularExpression.Identity != null && !string.IsNullOrWhiteSpace(regularExpression.Identity.Name))
                    {
                        // Duplicates are still checked by Identity.Id, not by name, so two items
                        // with the same name and different Ids are both added.
                        this.AddUniqueRegularExpression(regularExpression);
                    }
                }
            }
        }

        #endregion
    }
}
