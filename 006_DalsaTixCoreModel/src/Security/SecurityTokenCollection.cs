/*
 * Serializable collection data contract of security tokens, adding nothing to the base collection.
 */
namespace DalsaTix.Core.Model.Security
{
    using System.Runtime.Serialization;
    using Enumerations;
    using DalsaTix.Common.ErrorHandling;

    [CollectionDataContract]
    public class SecurityTokenCollection : BaseCollection<SecurityToken>
    {
    }
}
