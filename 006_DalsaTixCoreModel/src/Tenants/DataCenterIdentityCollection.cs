namespace DalsaTix.Core.Model.Tenants
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a collection of data center identity
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
    [CollectionDataContract]
    public class DataCenterIdentityCollection : BaseCollection<DataCenterIdentity>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataCenterIdentityCollection"/> class.
        /// </summary>
        public DataCenterIdentityCollection()
            : base()
        {
        }
    }
}
