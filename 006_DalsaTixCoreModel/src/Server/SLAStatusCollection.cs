namespace DalsaTix.Core.Model.Server
{
    using System.Diagnostics.CodeAnalysis;

    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a collection of SLA status.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "valid term for us")]
    [CollectionDataContract()]
    public class SLAStatusCollection : BaseCollection<SLAStatus>
    {
        #region Constructors

        #endregion
    }
}
