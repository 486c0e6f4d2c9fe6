using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class DynamicsAxAction
    {
        [DataMember]
        public string InstanceId { get; set; }

        [DataMember]
        public string SiteId { get; set; }

        [DataMember]
        public string SiteUrl { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public string EntityGuid { get; set; }

        [DataMember]
        public string EntityServiceName { get; set; }

        [DataMember]
        public string EntityTableName { get; set; }

        [DataMember]
        public string ClassName { get; set; }

        [DataMember]
        public string LogicalEntityName { get; set; }

        [DataMember]
        public DaxFieldCollection DaxFields { get; set; }

        [DataMember]
        public DaxSearchDetails SearchDetails { get; set; }

        /// <summary>
        /// The AX company (data area) of the records, the prefix of their Ax Instance Id.
        /// </summary>
        [DataMember]
        public string CompanyName { get; set; }

        /// <summary>
        /// What the DAX node does with the entity: create, delete, merge or search it.
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.Enumerations.DynamicsAxActionType Action { get; set; }
    }
}
