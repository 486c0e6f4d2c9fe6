using System;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Integration.RagAI
{
    /// <summary>
    /// Class RagSearchExecutorFactory. This class cannot be inherited.
    /// </summary>
    public static class RagSearchExecutorFactory
    {
        /// <summary>
        /// Creates the rag search executor.
        /// </summary>
        /// <param name="aIRagSearchType">Rag Search Type</param>
        /// <returns>RagSearchExecutor.</returns>
        /// <exception cref="ExceptionHandler.CreateUserException(ErrorCode.RAGSearchExecutorNotSupported, null, aIRagSearchType)"></exception>
        public static RagSearchExecutor CreateRagSearchExecutor(AIRagSearchType aIRagSearchType)
        {
            // Unlike the chunker factory, an unsupported search type throws instead of falling
            // back to a default.
            switch (aIRagSearchType)
            {
                // If you create or want to use a new RagSearchExecutor service, add a case for it here.    
                case AIRagSearchType.AzureAISearchIndex:
                    return new AzureRagSearchExecutor();
                case AIRagSearchType.AIProxyService:
                    return new AIProxyServiceRagSearchExecutor();
                // If you create or want to use a new RagSearchExecutor service, add a case for it above this comment.    
                default:
                    throw ExceptionHandler.CreateUserException(ErrorCode.RAGSearchExecutorNotSupported, null, aIRagSearchType);
            }
        }
    }
}
