namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.CssClassCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CssClassCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CssClassCollection : BaseCollection<Agility.Sdk.Model.Forms.CssClass, DalsaTix.Core.Model.Forms.CssClass>
    {
    }
}
