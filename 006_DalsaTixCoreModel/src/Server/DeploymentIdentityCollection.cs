/*
 * Serializable list of DeploymentIdentity items that adds no members to BaseCollection.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Server
{   
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Server;
	
	[CollectionDataContract]
    public class DeploymentIdentityCollection : BaseCollection<DeploymentIdentity>
    {
    }
}
