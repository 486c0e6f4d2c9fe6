namespace Agility.Sdk.Model.DataAccess
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DAS.DASParamCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DASParamCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DASParamCollection : BaseCollection<Agility.Sdk.Model.DAS.DASParam, DalsaTix.Core.Model.DAS.DASParam>
    {
    }
}
