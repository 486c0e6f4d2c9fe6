/*
 * Plain list of strings on the wire; it derives from List<string> directly instead of
 * BaseCollection and converts in one direction only, into the core StringCollection.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "StringCollection")]
    public class StringCollection : List<string>
    {
        public DalsaTix.Core.Model.StringCollection ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.StringCollection();

            // Items are added in list order, nulls and duplicates included; an empty list gives an
            // empty core collection.
            foreach (var item in this)
            {
                result.Add(item);
            }

            return result;
        }
    }
}
