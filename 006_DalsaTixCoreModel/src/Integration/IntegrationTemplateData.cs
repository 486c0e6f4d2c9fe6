/*
 * Serializable integration template entry holding two strings, a template title and a template
 * name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationTemplateData
    {
        [DataMember]
        public string TemplateTitle { get; set; }

        [DataMember]
        public string TemplateName { get; set; }
    }
}
