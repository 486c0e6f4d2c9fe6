using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// A business rule output that fills a column of the decision table's complex (table)
    /// variable; its value is passed as text.
    /// </summary>
    [DataContract]
    public class TableOutput : BusinessRuleOutput
    {
    }
}
