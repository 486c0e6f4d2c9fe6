/*
 * Serializable collection of ProcessImportDuplicateItem entries that can report the distinct names
 * it holds, in the order each name first appears.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Collections.Specialized;

namespace DalsaTix.Core.Model.Processes
{
    [CollectionDataContract]
    public class ProcessImportDuplicateItemCollection : BaseCollection<ProcessImportDuplicateItem>
    {
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="Should not be a Property")]
        public StringCollection GetDuplicateItemNameCollection()
        {
            var names = new StringCollection();

            foreach (var processImportDuplicateItem in this)
            {
                // Skips names already collected, so items named A, B, A yield A, B. The check is
                // case-sensitive and scans the growing list each time.
                if (!names.Contains(processImportDuplicateItem.Name))
                {
                    names.Add(processImportDuplicateItem.Name);
                }
            }

            return names;
        }
    }
}
