/*
 * A serializable list of AIRagDocumentChunk items; marking it as a collection data contract makes
 * it serialize as a plain list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [CollectionDataContract]
    public class AIRagDocumentChunkCollection : List<AIRagDocumentChunk>
    {
        #region Constructors

        public AIRagDocumentChunkCollection() : base() { }

        #endregion
    }
}
