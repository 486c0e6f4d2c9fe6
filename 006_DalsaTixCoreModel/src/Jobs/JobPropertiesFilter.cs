/*
 * Three boolean data members, each false unless set, that say which extra groups of job properties
 * are requested: internal properties, variables and milestones.
 */
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using System.Runtime.Serialization;
using System.Xml.Serialization;



namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobPropertiesFilter
    {
        [DataMember]
        public bool GetJobInternalProperties { get; set; }

        [DataMember]
        public bool GetVariables { get; set; }

        [DataMember]
        public bool GetMilestones { get; set; }
    }
}
