/*
 * Service-contract list of LocalisedString entries, used as the LocalisedStrings member of
 * LocalisationStrings; BaseCollection's type arguments link it to the core-model LocalisedString.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "Valid Data")]
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "LocalisedStringCollection")]
    public class LocalisedStringCollection : BaseCollection<LocalisedString, DalsaTix.Core.Model.Server.LocalisedString>
    {
    }
}
