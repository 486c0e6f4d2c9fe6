using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Validations
{
    /// <summary>
    /// Validator of this node type; it runs the checks common to all custom nodes.
    /// </summary>
    public class CMISUpdateDocumentNodeValidator : CustomNodeValidator
    {
        public CMISUpdateDocumentNodeValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {
        }
    }
}
