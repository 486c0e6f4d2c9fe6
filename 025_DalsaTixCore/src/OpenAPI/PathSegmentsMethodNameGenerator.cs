namespace DalsaTix.Core.OpenAPI
{
    using NSwag;
    using NSwag.CodeGeneration.OperationNameGenerators;

    /// <summary>
    /// Class to generate method names from the path segments and the HTTP verb of an operation, all in one client.
    /// </summary>
    public class PathSegmentsMethodNameGenerator : SingleClientFromPathSegmentsOperationNameGenerator
    {
        /// <summary>
        /// Gets client name: every operation goes into the one generated client.
        /// </summary>
        /// <param name="document">Open Api document.</param>
        /// <param name="path">Path to operation.</param>
        /// <param name="httpMethod">Http method of operation.</param>
        /// <param name="operation">Open Api operation.</param>
        /// <returns>Client name.</returns>
        public override string GetClientName(OpenApiDocument document, string path, string httpMethod, OpenApiOperation operation)
        {
            return string.Empty;
        }
    }
}
