using System;
using System.Runtime.Serialization;

namespace SPPBusinessProcess
{
    /// <summary>
    /// Reference to the server a resource belongs to, as held in legacy exported data.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ServerRefEntity
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// Reference to the category of a resource, as held in legacy exported data.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CategoryRefEntity
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// The summary of a worker resource, as held in legacy exported data.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ResourceSummaryEntity
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// A value of a resource extension field, as held in legacy exported data.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ResourceExtensionField
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// Enumerations of the legacy business process data.
    /// </summary>
    public static class SPPEnumerations
    {
        /// <summary>
        /// The period a worker's working time is given for.
        /// </summary>
        [DataContract]
        public enum ePeriodType
        {
            [EnumMember]
            Daily = 0,

            [EnumMember]
            Weekly = 1,

            [EnumMember]
            Monthly = 2
        }
    }
}
