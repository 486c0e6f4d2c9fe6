using System;
using System.Xml.Serialization;
using Agility.Sdk.Model.Categories;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Agility ResourceActivityFilter
    /// </summary>
    [DataContract(Name = "ResourceActivityFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceActivityFilter
    {
        /// <summary> The Resource identity </summary> 
        [DataMember(Name = "ResourceIdentity", Order = 1, IsRequired = false)]
        public ResourceIdentity ResourceIdentity { get; set; }

        /// <summary> Boolean to indicate whether to use activity name</summary> 
        [DataMember(Name = "UseActivityName", Order = 2, IsRequired = false)]
        public Boolean UseActivityName { get; set; }

        /// <summary> The activity name. Null to get sessions for all activities.</summary> 
        [DataMember(Name = "ActivityName", Order = 3, IsRequired = false)]
        public String ActivityName { get; set; }

        /// <summary> Boolean to indicate whether to use Processid</summary> 
        [DataMember(Name = "UseProcessId", Order = 4, IsRequired = false)]
        public Boolean UseProcessId { get; set; }

        /// <summary> Id of the process this resource activity relates to</summary> 
        [DataMember(Name = "ProcessIdentity", Order = 5, IsRequired = false)]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>The values for the resources to be returned</summary>
        [DataMember(Name = "ResourcesIncluded", Order = 6, IsRequired = false)]
        public Int16 ResourcesIncluded { get; set; }
    }
}
