using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Maps a table column, by name and id, to its position in the table.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ColumnMapping
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public int Index { get; set; }
    }
}
