/*
 * Carries WCF service defaults: one shared instance, concurrent calls allowed, and a fixed
 * namespace.
 */
namespace DalsaTix.Common.CustomAttributes;

using System.ServiceModel;

[ServiceBehavior(
ConcurrencyMode = ConcurrencyMode.Multiple,
InstanceContextMode = InstanceContextMode.Single,
Namespace = "http://www.galtarix.com/agility/services/sdk")]
public class DefaultSdkServiceBehavior
{
}
