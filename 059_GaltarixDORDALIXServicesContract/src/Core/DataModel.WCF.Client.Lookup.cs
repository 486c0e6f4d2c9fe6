/*
 * Two implementations of one lookup interface turn a search value into a list of SearchListEntry
 * rows. EmailFaxLookup queries the directory through DirectorySearcher for person objects that
 * have the chosen attribute and whose cn, displayName or that attribute starts with the escaped
 * search value. It emits one row per attribute value. SharePointTermsLookup makes no outside call:
 * it filters the suggested values of the runtime field named by currentFieldName with a
 * case-insensitive substring test. Both build the whole list before returning it.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Client.Lookup
{
    using System;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using System.Linq;
    using Galtarix.Common.Destinations;
    using Galtarix.DORDALIX.DataModel.Helpers;

    /// <summary>
    /// A search of values for a field (lookupType names what is looked up).
    /// </summary>
    public interface ILookup
    {
        IEnumerable<SearchListEntry> PerformLookup(string lookupType, string currentFieldName, string searchValue);
    }

    /// <summary>
    /// Looks up e-mail addresses ("Email") or fax numbers (any other type) of the people of the
    /// directory whose name or address starts with the search value.
    /// </summary>
    public class EmailFaxLookup : ILookup
    {
        /// <summary>
        /// Passed to SizeLimit, so at most 100 directory objects come back. A person with a
        /// multi-valued attribute still yields several rows, so the entry count can exceed 100.
        /// </summary>
        private const int MaximumResults = 100;

        public EmailFaxLookup(IDestination2 destination, string userID)
        {
            Destination = destination;
            UserID = userID;
        }

        public IDestination2 Destination { get; private set; }

        public string UserID { get; private set; }

        public IEnumerable<SearchListEntry> PerformLookup(string lookupType, string currentFieldName, string searchValue)
        {
            // "Email" is matched case-insensitively, so "email" also selects mail; any other
            // lookupType, null included, selects the fax attribute.
            var attribute = string.Equals(lookupType, "Email", StringComparison.OrdinalIgnoreCase) ? "mail" : "facsimileTelephoneNumber";
            // A null search value becomes empty, so the filter clauses read cn=* and similar, and
            // match every person that has the attribute, up to the size limit.
            var value = Escape(searchValue ?? string.Empty);
            using (var searcher = new DirectorySearcher())
            {
                // For lookupType "Email" and search "a(b", the value becomes "a\28b" and the
                // filter is
                // (&(objectCategory=person)(mail=*)(|(cn=a\28b*)(displayName=a\28b*)(mail=a\28b*)));
                // the (mail=*) clause drops people without the attribute.
                searcher.Filter = string.Format("(&(objectCategory=person)({0}=*)(|(cn={1}*)(displayName={1}*)({0}={1}*)))", attribute, value);
                searcher.PropertiesToLoad.Add("displayName");
                searcher.PropertiesToLoad.Add(attribute);
                searcher.SizeLimit = MaximumResults;
                // The result collection is disposed when the block ends, which is why the rows are
                // copied into a list before returning.
                using (var results = searcher.FindAll())
                {
                    var entries = new List<SearchListEntry>();
                    foreach (SearchResult result in results)
                    {
                        // When displayName is missing, the name stays null and the address itself
                        // becomes the row's Name below.
                        var name = result.Properties["displayName"].Count > 0 ? result.Properties["displayName"][0].ToString() : null;
                        foreach (var address in result.Properties[attribute])
                        {
                            entries.Add(new SearchListEntry { Name = name ?? address.ToString(), Description = address.ToString(), Value = address.ToString() });
                        }
                    }
                    return entries;
                }
            }
        }

        /// <summary>
        /// Backslash is replaced first so the backslashes added by the later replacements are not
        /// escaped again; for example "a*b" becomes "a\2ab".
        /// </summary>
        private static string Escape(string value)
        {
            return value.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
        }
    }

    /// <summary>
    /// Looks up the terms of a term-set field: the suggested values of the field that contain the
    /// search value.
    /// </summary>
    public class SharePointTermsLookup : ILookup
    {
        public SharePointTermsLookup(IDestination2 destination, ICollection<DestinationField> runtimeFields)
        {
            Destination = destination;
            RuntimeFields = runtimeFields;
        }

        public IDestination2 Destination { get; private set; }

        public ICollection<DestinationField> RuntimeFields { get; private set; }

        public IEnumerable<SearchListEntry> PerformLookup(string lookupType, string currentFieldName, string searchValue)
        {
            // A null field collection counts as empty. Names are compared ordinally and
            // case-sensitively, and the first match wins when names repeat.
            var field = (RuntimeFields ?? new List<DestinationField>()).FirstOrDefault(f => f.Name == currentFieldName);
            var terms = field == null || field.SuggestedValues == null ? Enumerable.Empty<DestinationFieldValue>() : field.SuggestedValues;
            // An empty or null search returns every term. Otherwise the text tested is
            // DisplayValue, falling back to Value.
            return terms.Where(t => string.IsNullOrEmpty(searchValue) || (t.DisplayValue ?? t.Value ?? string.Empty).IndexOf(searchValue, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(t => new SearchListEntry { Name = t.DisplayValue ?? t.Value, Description = t.DisplayValue, Value = t.Value }).ToList();
        }
    }

    /// <summary>
    /// One lookup row. Name is the display text or else the value, and Value is the value itself;
    /// in the e-mail and fax lookup, Description and Value both hold the address.
    /// </summary>
    public class SearchListEntry
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Value { get; set; }
    }
}
