namespace Agility.Sdk.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.ControlIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ControlIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ControlIdentityCollection : BaseCollection<Agility.Sdk.Model.Forms.Events.ControlIdentity, DalsaTix.Core.Model.Forms.Events.ControlIdentity>
    {
    }
}
