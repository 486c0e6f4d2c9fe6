using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Validations
{
    /// <summary>
    /// Validator of this node type; it runs the checks common to all custom nodes.
    /// </summary>
    public class CCMDistributeNodeValidator : CustomNodeValidator
    {
        public CCMDistributeNodeValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {
        }
    }
}
