/*
 * Serializable list of fax users with no members of its own.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [CollectionDataContract]
    public class FaxUserCollection : BaseCollection<FaxUser>
    {
    }
}
