
/*
 * Typed BaseCollection of PredefinedField items, with no members of its own.
 */
namespace DalsaTix.Core.Model.CaptureSolutions
{
    public class PredefinedFieldCollection : BaseCollection<PredefinedField>
    {
    }
}
