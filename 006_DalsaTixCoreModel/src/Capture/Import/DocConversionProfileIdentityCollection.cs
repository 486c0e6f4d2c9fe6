/*
 * Keeps a list of profile identities without repeated Ids, with one method that merges a sequence
 * and one that adds a single identity.
 */
using Agility.Common.Validation;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Capture.Import
{
    [CollectionDataContract]
    public class DocConversionProfileIdentityCollection : BaseCollection<DocumentConversionProfileIdentity>
    {
        public void AddUniqueData(IEnumerable<DocumentConversionProfileIdentity> docConversionProfileIdentityCollection)
        {
            // The argument is validated before iteration because a null sequence cannot be
            // enumerated.
            ArgumentValidator.ValidateForNotNull("docConversionProfileIdentityCollection", docConversionProfileIdentityCollection);
            foreach (DocumentConversionProfileIdentity item in docConversionProfileIdentityCollection)
            {
                // The check runs against the live collection, so duplicates within the input are
                // also dropped. Adding [{Id=1}, {Id=1}] to an empty collection keeps only the
                // first.
                if (Find(ep => ep.Id == item.Id) == null)
                {
                    Add(item);
                }
            }
        }

        public void AddUnique(DocumentConversionProfileIdentity docConversionProfileIdentity)
        {
            // The Id comparison is exact and case-sensitive, and the first identity stored for an
            // Id wins.
            if (Find(x => x.Id == docConversionProfileIdentity.Id) == null)
            {
                Add(docConversionProfileIdentity);
            }
        }
    }
}
