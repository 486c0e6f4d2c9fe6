namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// This is the data model class which represents the variable summary
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContractAttribute]
    public class VariableSummaryCollection : BaseCollection<VariableSummary>
    {
    }
}
