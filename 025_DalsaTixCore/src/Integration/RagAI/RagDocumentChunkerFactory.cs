using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Integration.RagAI
{
    /// <summary>
    /// Factory class for creating RagDocumentChunker instances based on the type specified.
    /// </summary>
    public static class RagDocumentChunkerFactory
    {
        /// <summary>
        /// Factory method to create the appropriate RagDocumentChunker instance.
        /// </summary>
        /// <param name="aIRagDocumentChunkerType">AIRagDocumentChunkerType</param>
        /// <returns>RagDocumentChunker</returns>
        public static RagDocumentChunker CreateRagDocumentChunker(AIRagDocumentChunkerType aIRagDocumentChunkerType)
        {
            //If you create or want to use a new document chunker, add a case for it here.    
            switch (aIRagDocumentChunkerType)
            {
                // Each call returns a fresh instance; callers never share chunker state between
                // documents.
                case AIRagDocumentChunkerType.AzureRagDocumentChunker:
                    return new AzureRagDocumentChunker();
                case AIRagDocumentChunkerType.AIProxyServiceRagDocumentChunker:
                    return new AIProxyServiceRagDocumentChunker();
                // If you create or want to use a new document chunker, add a case for it above this comment.    
                default:
                    // Any unlisted chunker type, including new enum members without a case, falls
                    // back to the base RagDocumentChunker rather than failing, so a missing case
                    // goes unnoticed at runtime.
                    return new RagDocumentChunker();
            }
        }
    }
}
