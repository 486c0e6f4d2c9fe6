using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// A field hidden from a document in the current activity variant; with ignored columns, only
    /// those columns of the (table) field are hidden.
    /// </summary>
    [DataContract]
    public class HiddenFieldSelector
    {
        public HiddenFieldSelector(string id, string name)
        {
            Id = id;
            Name = name;
            IgnoredColumns = new List<HiddenFieldSelector>();
        }

        [DataMember(Name = "id")]
        public string Id { get; private set; }

        [DataMember(Name = "name")]
        public string Name { get; private set; }

        [DataMember(Name = "ignoredColumns")]
        public IList<HiddenFieldSelector> IgnoredColumns { get; private set; }

        public void AddIgnoredColumn(string id, string name)
        {
            IgnoredColumns.Add(new HiddenFieldSelector(id, name));
        }
    }
}
