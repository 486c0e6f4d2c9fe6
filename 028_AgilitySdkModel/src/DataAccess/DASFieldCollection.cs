namespace Agility.Sdk.Model.DataAccess
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DAS.DASFieldCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DASFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DASFieldCollection : BaseCollection<Agility.Sdk.Model.DAS.DASField, DalsaTix.Core.Model.DAS.DASField>
    {
    }
}
