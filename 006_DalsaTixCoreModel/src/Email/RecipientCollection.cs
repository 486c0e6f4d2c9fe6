using System.Runtime.Serialization;
using System;

namespace DalsaTix.Core.Model.Email
{
    /// <summary>
    /// Defines a collection of <see cref="Recipient"/> instances.
    /// </summary>
    [CollectionDataContract]
    [Serializable]
    public class RecipientCollection : BaseCollection<Recipient>
    {
    }
}
