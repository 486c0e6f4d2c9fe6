namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Collection of workitem AssignedToDetails
    /// </summary>
    [CollectionDataContract]
    public class AutoAllocationDetailsCollection : BaseCollection<AutoAllocationDetails>
    {
    }
}
