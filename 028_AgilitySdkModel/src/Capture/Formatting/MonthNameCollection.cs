namespace Agility.Sdk.Model.Capture.Formatting
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Formatting.MonthNameCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "MonthNameCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MonthNameCollection : BaseCollection<Agility.Sdk.Model.Capture.Formatting.MonthName, DalsaTix.Core.Model.Capture.Formatting.MonthName>
    {
    }
}
