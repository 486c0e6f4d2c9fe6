/*
 * Typed collection of SDK Action items that BaseCollection pairs with the core Action, serialized
 * as the Actions collection contract; the analysis suppression keeps its plural name.
 */
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    [CollectionDataContract(Name = "Actions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "ok as per PAD")]
    public class Actions : BaseCollection<Action, DalsaTix.Core.Model.Capture.Action>
    {
        public Actions()
        {
        }
    }
}
