/*
 * A strongly typed collection of TemplateColumn objects, with no members of its own.
 */
using DalsaTix.Core.Model.Checklists.RuntimeChecklists;

namespace DalsaTix.Core.Model.Checklists.RuntimeChecklists
{
    public class TemplateColumnCollection : BaseCollection<TemplateColumn>
    {
    }
}
