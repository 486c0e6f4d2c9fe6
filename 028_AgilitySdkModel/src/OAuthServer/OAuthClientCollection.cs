/*
 * Declares the serializable list of OAuthClient items; the class body is empty, so any conversion
 * to and from the core client collection is inherited from BaseCollection.
 */
using System.Runtime.Serialization;
using CoreModelObject = DalsaTix.Core.Model.OAuthServer.OAuthClientCollection;
using ItemSdkModelObject = Agility.Sdk.Model.OAuthServer.OAuthClient;
using ItemCoreModelObject = DalsaTix.Core.Model.OAuthServer.OAuthClient;

namespace Agility.Sdk.Model.OAuthServer
{
[CollectionDataContract(Name = "OAuthClientCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
public class OAuthClientCollection
    : BaseCollection<ItemSdkModelObject, ItemCoreModelObject>
{
}
}
