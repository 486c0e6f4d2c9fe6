namespace Agility.Sdk.Model.DataAccess
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Core = DalsaTix.Core;

    /// <summary>
    /// Stores an array of DataAccessObjects.
    /// </summary>
    [CollectionDataContract(Name = "DASObjectCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
    public class DASObjectCollection : BaseCollection<DASObject, DalsaTix.Core.Model.DAS.DASObject>
    {
    }
}
