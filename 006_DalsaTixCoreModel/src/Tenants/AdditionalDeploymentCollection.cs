/*
 * Provides a base collection of additional deployments and a serialized id and name pair that
 * identifies one additional deployment.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using System.Data.SqlClient;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Management;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Security;

    public class AdditionalDeploymentCollection : BaseCollection<AdditionalDeployment>
    {
        public AdditionalDeploymentCollection()
            : base()
        {
        }
    }

    /// <summary>
    /// Carries only two strings rather than a whole deployment, and both stay null until they are
    /// set.
    /// </summary>
    [DataContract]
    public class AdditionalDeploymentIdentity
    {
        [DataMember]
        public String Id { get; set; }

        [DataMember]
        public String Name { get; set; }
    }
}
