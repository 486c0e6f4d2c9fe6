/*
 * Collection data contract holding capture profile identities, with the list behaviour of
 * BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    [CollectionDataContract]
    public class CaptureProfileIdentityCollection : BaseCollection<CaptureProfileIdentity>
    {
    }
}
