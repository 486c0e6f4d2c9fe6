namespace DalsaTix.Core.Model.Tenants
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a collection of data centers.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
    [CollectionDataContract]
    public class DataCenterCollection : BaseCollection<DataCenter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataCenterCollection"/> class.
        /// </summary>
        public DataCenterCollection()
            : base()
        {
        }
    }
}
