namespace Agility.Sdk.Model.Forms.Controls
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.StaticDataItemCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "StaticDataItemCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StaticDataItemCollection : BaseCollection<Agility.Sdk.Model.Forms.Controls.StaticDataItem, DalsaTix.Core.Model.Forms.Controls.StaticDataItem>
    {
    }
}
