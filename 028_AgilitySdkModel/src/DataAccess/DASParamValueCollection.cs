namespace Agility.Sdk.Model.DataAccess
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Core = DalsaTix.Core;

    /// <summary>
    /// Stores an array of DASParam.
    /// </summary>
    [CollectionDataContract(Name = "DASParamValueCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Param", Justification = "This is valid.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
    public class DASParamValueCollection : BaseCollection<DASParamValue, DalsaTix.Core.Model.DAS.DASParamValue>
    {
    }
}
