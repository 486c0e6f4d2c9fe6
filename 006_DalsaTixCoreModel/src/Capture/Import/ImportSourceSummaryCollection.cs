/*
 * Collection of import source summaries with two merge helpers that add an item only when no
 * element already has the same Identity.Id. A null result from Find counts as no match.
 * AddUniqueData merges a whole collection after passing the argument to
 * ArgumentValidator.ValidateForNotNull. AddUniqueImportSummary adds one item and does nothing when
 * given null.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;


namespace DalsaTix.Core.Model.Capture.Import
{    
    [CollectionDataContract]
    public class ImportSourceSummaryCollection : BaseCollection<ImportSourceSummary>
    {
        public void AddUniqueData(ImportSourceSummaryCollection importSourceSummaryCollection)
        {
            ArgumentValidator.ValidateForNotNull("ImportSourceSummaryCollection", importSourceSummaryCollection);           
            
            foreach (ImportSourceSummary importSourceSummary in importSourceSummaryCollection)
            {
                ImportSourceSummary matchImportSourceSummary = this.Find(delegate(ImportSourceSummary ep)
                {
                    return ep.Identity.Id == importSourceSummary.Identity.Id;

                });

                // Each accepted item is added at once, so later input items are compared against
                // it too. For example, if this collection holds A and the input is A, B, B, only
                // one B is added.
                if (matchImportSourceSummary == null)
                {
                    this.Add(importSourceSummary);
                }
            }
        }

        public void AddUniqueImportSummary(ImportSourceSummary importSourceSummary)
        {
            if (importSourceSummary != null)
            {
                ImportSourceSummary matchImportSourceSummary = this.Find(delegate(ImportSourceSummary x)
                {
                    return x.Identity.Id == importSourceSummary.Identity.Id;
                });

                if (matchImportSourceSummary == null)
                {
                    this.Add(importSourceSummary);
                }
            }
        }
    }

}
