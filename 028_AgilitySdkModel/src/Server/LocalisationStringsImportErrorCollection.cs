/*
 * Service-contract list of LocalisationStringsImportError entries, so several import failures can
 * travel in one message; BaseCollection's type arguments tie it to the core-model error type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "LocalisationStringsImportErrorCollection")]
    public class LocalisationStringsImportErrorCollection : BaseCollection<LocalisationStringsImportError, DalsaTix.Core.Model.Server.LocalisationStringsImportError>
    {
    }
}
