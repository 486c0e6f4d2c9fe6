/*
 * Adds formatter identities while keeping ids unique; only Id is compared, so the first identity
 * added for an id wins.
 */
using System.Runtime.Serialization;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Capture.Formatting
{
    /// <summary>
    /// Represents a FormatterIdentity collection.
    /// </summary>
    [CollectionDataContract]
    public class FormatterIdentityCollection : BaseCollection<FormatterIdentity>
    {
        /// <summary>
        /// A null collection is ignored.
        /// </summary>
        public void AddUniqueData(FormatterIdentityCollection formatterIdentityCollection)
        {
            if (formatterIdentityCollection != null)
            {
                foreach (FormatterIdentity formatterIdentity in formatterIdentityCollection)
                {
                    AddUniqueFormatter(formatterIdentity);
                }
            }
        }

        /// <summary>
        /// Null identities are skipped rather than added.
        /// </summary>
        public void AddUniqueFormatter(FormatterIdentity formatterIdentity)
        {
            if (formatterIdentity != null && Find(x => x.Id == formatterIdentity.Id) == null)
            {
                Add(formatterIdentity);
            }
        }
    }
}
