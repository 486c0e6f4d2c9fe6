/*
 * Serializable record of one configurable capture setting: item type, configurable item, property
 * name and string value, plus a short index.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class CaptureProjectSetting
    {
        [DataMember]
        public string ItemType { get; set; }

        [DataMember]
        public string ConfigurableItem { get; set; }

        [DataMember]
        public string Property { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public short Index { get; set; }
    }
}
