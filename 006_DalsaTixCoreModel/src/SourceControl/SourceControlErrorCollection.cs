/*
 * Serializable collection of SourceControlError entries with no members of its own.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SourceControl
{
    [CollectionDataContract]
    public class SourceControlErrorCollection : BaseCollection<SourceControlError>
    {
    }
}
