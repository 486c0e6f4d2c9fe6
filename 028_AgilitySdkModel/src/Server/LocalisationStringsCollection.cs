/*
 * Service-contract list of LocalisationStrings objects, each carrying a language code and its
 * strings; BaseCollection's type arguments pair the list with the core-model LocalisationStrings
 * so it can be converted alongside.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "Valid Data")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "LocalisationStringsCollection")]
    public class LocalisationStringsCollection : BaseCollection<LocalisationStrings, DalsaTix.Core.Model.Server.LocalisationStrings>
    {
    }
}
