/*
 * Declares the serializable list of OAuthClaim items; the class body is empty, so any conversion
 * to and from the core claim collection is inherited from BaseCollection.
 */
using System.Runtime.Serialization;
using CoreModelObject = DalsaTix.Core.Model.OAuthServer.OAuthClaimCollection;
using ItemSdkModelObject = Agility.Sdk.Model.OAuthServer.OAuthClaim;
using ItemCoreModelObject = DalsaTix.Core.Model.OAuthServer.OAuthClaim;

namespace Agility.Sdk.Model.OAuthServer
{
[CollectionDataContract(Name = "OAuthClaimCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
public class OAuthClaimCollection
    : BaseCollection<ItemSdkModelObject, ItemCoreModelObject>
{
}
}
