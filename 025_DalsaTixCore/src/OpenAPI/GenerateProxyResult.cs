namespace DalsaTix.Core.OpenAPI
{
    using System.Text;

    /// <summary>
    /// Representation of proxy generation result.
    /// </summary>
    public class GenerateProxyResult
    {
        /// <summary>
        /// Gets or sets compilation results.
        /// </summary>
        public StringBuilder CompilerResults { get; set; }

        /// <summary>
        /// Gets or sets validation result.
        /// </summary>
        public OpenAPISpecValidator ValidationResult { get; set; }

        /// <summary>
        /// Gets or sets proxy dll name.
        /// </summary>
        public string ProxyDllName { get; set; }
    }
}
