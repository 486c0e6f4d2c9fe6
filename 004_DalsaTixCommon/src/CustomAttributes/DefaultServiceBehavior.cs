namespace DalsaTix.Common.CustomAttributes;

using System.ServiceModel;

/// <summary>
/// This attribute is used to set the default w.r.t. service behaviors
/// </summary>
[ServiceBehavior(
    ConcurrencyMode = ConcurrencyMode.Multiple,
    AddressFilterMode = AddressFilterMode.Prefix,
    InstanceContextMode = InstanceContextMode.Single)]
public class DefaultServiceBehavior
{
}
