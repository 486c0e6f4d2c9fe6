namespace Agility.Sdk.Model.Email
{
    using System;
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Core = DalsaTix.Core.Model.Email;

    /// <summary> 
    /// Collection of <see cref="Recipient"/> objects.
    /// </summary>
    [Serializable]
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RecipientCollection")]
    public class RecipientCollection : BaseCollection<Recipient, Core::Recipient>
    {
    }
}
