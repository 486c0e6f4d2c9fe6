/*
 * A data contract with no members, so it serializes as an empty element.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class FolderPlan
    {

    }
}
