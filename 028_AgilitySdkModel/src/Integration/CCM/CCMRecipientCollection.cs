using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Integration.CCM
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Core = DalsaTix.Core.Model.Integration.CCM;

    /// <summary>
    /// Defines a collection of <see cref="CCMRecipient"/> objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMRecipientCollection : BaseCollection<CCMRecipient, Core.CCMRecipient>
    {
    }
}
