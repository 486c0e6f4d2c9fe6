namespace Agility.Sdk.Model.Forms.Controls
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.WorkQueueColumnIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "WorkQueueColumnIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueColumnIdentityCollection : BaseCollection<Agility.Sdk.Model.Forms.Controls.WorkQueueColumnIdentity, DalsaTix.Core.Model.Forms.Controls.WorkQueueColumnIdentity>
    {
    }
}
