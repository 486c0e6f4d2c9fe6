namespace DalsaTix.Core.OpenAPI
{
    using Agility.Common.Validation;
    using NSwag;
    using NSwag.CodeGeneration.OperationNameGenerators;

    /// <summary>
    /// Class to generate method names from operation id.
    /// </summary>
    public class OperationIdMethodNameGenerator : IOperationNameGenerator
    {
        /// <summary>
        /// Gets a value indicating whether supports multiple clients, NotSupported.
        /// </summary>
        public bool SupportsMultipleClients { get; }

        /// <summary>
        /// Gets client name.
        /// </summary>
        /// <param name="document">Open Api document.</param>
        /// <param name="path">Path to operation.</param>
        /// <param name="httpMethod">Http method of operation.</param>
        /// <param name="operation">Open Api operation.</param>
        /// <returns>Client name.</returns>
        public virtual string GetClientName(OpenApiDocument document, string path, string httpMethod, OpenApiOperation operation)
        {
            // Every operation gets the same empty client name, so all operations go into one
            // generated client. SupportsMultipleClients is never set and stays false.
            return string.Empty;
        }

        /// <summary>
        /// Gets operation name.
        /// </summary>
        /// <param name="document">Open Api document.</param>
        /// <param name="path">Path to operation.</param>
        /// <param name="httpMethod">Http method of operation.</param>
        /// <param name="operation">Open Api operation.</param>
        /// <returns>Client name.</returns>
        public virtual string GetOperationName(OpenApiDocument document, string path, string httpMethod, OpenApiOperation operation)
        {
            // A null operation is rejected here rather than failing later while the name is read.
            ArgumentValidator.ValidateForNotNull("operation", operation);
            // The operationId is used as the method name without changes. The spec must give every
            // operation a distinct operationId, or generated method names are missing or clash.
            return operation.OperationId;
        }
    }
}
