namespace DalsaTix.Common.Assemblies
{
    using System.CodeDom.Compiler;

    /// <summary>
    /// Wrapper class for Compiler errors from CompilerResults
    /// </summary>
    public class CompilationResults
    {
        /// <summary>
        /// Gets or sets the errors.
        /// </summary>
        /// <value>The errors.</value>
        public CompilationErrorInfoCollection Errors { get; set; }

        /// <summary>
        /// Gets or sets the compiler results.
        /// </summary>
        /// <value>The compiler results.</value>
        public CompilerResults CompilerResults { get; set; }
    }
}
