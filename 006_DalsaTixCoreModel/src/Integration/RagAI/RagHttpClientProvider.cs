/*
 * A plain holder, not a data contract, that bundles an HttpClient with the RAG configuration name,
 * storage API key and operation type it serves.
 */
using System;
using System.Net.Http;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    public class RagHttpClientProvider
    {
        #region Properties

        public HttpClient HttpClient { get; set; }

        public String RagConfigurationName { get; set; }

        public string RagDocumentStorageApiKey { get; set; }

        public string RagOperationType { get; set; }

        #endregion
    }
}
