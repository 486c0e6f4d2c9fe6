/*
 * Pairs a parent variable summary with a collection of field values; the constructor starts Fields
 * empty rather than null.
 */
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.Variables
{
    public class DataObjectFieldVariableSummary
    {
        public DataObjectFieldVariableSummary()
        {
            Fields = new VariableValueCollection();
        }
        public VariableSummary ParentVariableSummary { get; set; }
        public VariableValueCollection Fields { get; set; }       
    }
}
