/*
 * Wraps a single identity object as the serialized form of a development environment. The identity
 * stays null until assigned, because no constructor sets it.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System.ServiceModel;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using System.Data.SqlClient;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Management;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Security;

     [DataContract]
    public class DevEnvironment
    {
         [DataMember]
         public DevEnvironmentIdentity Identity { get; set; }
    }
}
