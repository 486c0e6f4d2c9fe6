#region Using directives

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// Base class for all domain objects.
    /// </summary>
    [DataContract]
    public class DomainObject
    {
        /// <summary>
        /// Data-contract base type that declares no members of its own.
        /// </summary>
        public DomainObject() { }
    }
}
