/*
 * Declares the wire-level list of LocalisationIdentity entries, named
 * LocalisationIdentityCollection in the service contract; BaseCollection's type arguments pair
 * each entry with its core-model counterpart for conversion.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "LocalisationIdentityCollection")]
    public class LocalisationIdentityCollection : BaseCollection<LocalisationIdentity, DalsaTix.Core.Model.Server.LocalisationIdentity>
    {
    }
}
