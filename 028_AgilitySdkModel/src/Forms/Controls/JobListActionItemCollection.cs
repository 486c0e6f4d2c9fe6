namespace Agility.Sdk.Model.Forms.Controls
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.JobListActionItemCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "JobListActionItemCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobListActionItemCollection : BaseCollection<Agility.Sdk.Model.Forms.Controls.JobListActionItem, DalsaTix.Core.Model.Forms.Controls.JobListActionItem>
    {
    }
}
