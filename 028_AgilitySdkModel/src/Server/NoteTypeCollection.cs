/*
 * Service-contract list of NoteType entries, tied by BaseCollection's type arguments to the
 * core-model NoteType.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "NoteTypeCollection")]
    public class NoteTypeCollection : BaseCollection<NoteType, DalsaTix.Core.Model.Server.NoteType>
    {
    }
}
