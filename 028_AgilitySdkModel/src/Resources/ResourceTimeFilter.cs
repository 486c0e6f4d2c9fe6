using System;
using System.Xml.Serialization;
using Agility.Sdk.Model.Categories;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Agility ResourceTimeFilter
    /// </summary>
    [DataContract(Name = "ResourceTimeFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceTimeFilter
    {
        /// <summary> The Resource identity </summary> 
        [DataMember(Name = "ResourceIdentity", Order = 1, IsRequired = false)]
        public ResourceIdentity ResourceIdentity { get; set; }

        /// <summary> The FromDate </summary> 
        [DataMember(Name = "FromDate", Order = 2, IsRequired = false)]
        public DateTime FromDate { get; set; }

        /// <summary> The ToDate </summary> 
        [DataMember(Name = "ToDate", Order = 3, IsRequired = false)]
        public DateTime ToDate { get; set; }

        /// <summary> The OnLoan group </summary> 
        [DataMember(Name = "OnLoanGroupResourceIdentity", Order = 5, IsRequired = false)]
        public ResourceIdentity OnLoanGroupResourceIdentity { get; set; }

        /// <summary> whether to include OnLoan Group</summary> 
        [DataMember(Name = "UseOnLoanGroupResourceId", Order = 4, IsRequired = false)]
        public Boolean UseOnLoanGroupResourceId { get; set; }
    }
}
