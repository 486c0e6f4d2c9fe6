/*
 * Serializable collection of RagFilter items built on BaseCollection. It can be created empty or
 * filled from any sequence.
 */
using DalsaTix.Core.Model.Enumerations;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [CollectionDataContract]
    public class RagFilterCollection : BaseCollection<RagFilter>
    {
        #region Constructors

        public RagFilterCollection() : base() { }

        /// <summary>
        /// Fills the new collection from the given sequence through the base constructor.
        /// </summary>
        public RagFilterCollection(System.Collections.Generic.IEnumerable<RagFilter> collection) : base(collection) { }

        #endregion
    }
}
