/*
 * A data-contract-serializable collection of KapowProjectIdentity items that inherits all its
 * behaviour from BaseCollection; the attribute silences the spelling warning for "Kapow".
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.Integration.Kapow
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kapow", Justification = "OK")]
    [CollectionDataContract]
    public class KapowProjectIdentityCollection : BaseCollection<KapowProjectIdentity>
    {
    }
}
