using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.LinkedServers
{
    /// <summary>
    /// Collection class of source binary ids mapped to target binary ids.
    /// </summary>
    [CollectionDataContractAttribute]
    public class BinaryMappingCollection : BaseCollection<BinaryMapping>
    {
        /// <summary>
        /// Convert the collection of binary mapping ids to a dictionary of source binary IDs (key) and target binary IDs (value).
        /// </summary>
        /// <returns>A dictionary of source binary ids that map to target binary ids.</returns>
        public Dictionary<string, string> ConvertCollectionToDictionary()
        {
            // Mappings are copied in collection order into a new dictionary that the caller owns.
            Dictionary<string, string> bDictionary = new Dictionary<string, string>();
            foreach (BinaryMapping item in this)
            {
                // Add throws on a duplicate SourceBinaryId or a null one, so each source may map
                // to only one target; a null TargetBinaryId is accepted.
                bDictionary.Add(item.SourceBinaryId, item.TargetBinaryId);
            }

            return bDictionary;
        }
    }
}
