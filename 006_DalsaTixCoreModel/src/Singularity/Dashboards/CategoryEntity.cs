using System;
using System.Runtime.Serialization;

namespace Singularity.Dashboards
{
    /// <summary>
    /// A category of an exported legacy dashboard.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CategoryEntity
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
