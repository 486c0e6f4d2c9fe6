using System;
using System.Runtime.Serialization;

namespace Singularity.Spp
{
    /// <summary>
    /// A skin as stored before 7.1; its property data is itself XML text (SPPBusinessProcess.SkinPropertyDataEntity).
    /// </summary>
    [Serializable]
    [DataContract]
    public class SkinEntity
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string PropertyData { get; set; }
    }
}
