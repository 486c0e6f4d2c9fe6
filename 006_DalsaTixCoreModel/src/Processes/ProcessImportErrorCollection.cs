/*
 * Holds process import errors in a list that, unlike the sibling collections, has no data contract
 * attribute.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Processes
{
    public class ProcessImportErrorCollection : BaseCollection<ProcessImportError>
    {
    }
}
