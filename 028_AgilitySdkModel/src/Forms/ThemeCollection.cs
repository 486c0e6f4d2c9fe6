namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.ThemeCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ThemeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ThemeCollection : BaseCollection<Agility.Sdk.Model.Forms.Theme, DalsaTix.Core.Model.Forms.Theme>
    {
    }
}
