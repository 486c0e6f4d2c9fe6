/*
 * Describes one CRM operation: the instance and site it belongs to, the business unit, the logical
 * entity it targets, the action type, and the fields to send.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class CrmAction
    {
        [DataMember]
        public string InstanceId { get; set; }

        [DataMember]
        public string SiteId { get; set; }

        [DataMember]
        public string SiteName { get; set; }

        [DataMember]
        public CrmBusinessUnit BusinessUnit { get; set; }

        [DataMember]
        public string LogicalEntityName { get; set; }

        [DataMember]
        public CrmActionType Action { get; set; }

        [DataMember]
        public CrmFieldCollection CrmFields { get; set; }
    }
}
