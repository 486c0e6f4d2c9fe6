/*
 * Data contract describing one language entry for an export connector: a name, display name,
 * description and culture name string. It has no behaviour beyond its properties.
 */
using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Common.Xml;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Capture.Export
{
    [DataContract]
    public class ExportConnectorLanguageInfo
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public string CultureInfoName { get; set; }
        [DataMember]
        public string Description { get; set; }        
        public ExportConnectorLanguageInfo()
        { }
    }        
}
