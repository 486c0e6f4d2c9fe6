namespace DalsaTix.Common.Assemblies
{
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.Utilities;

    /// <summary>
    /// Holds no state and no members besides the constructor.
    /// </summary>
    public class AssemblyInterrogator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyInterrogator" /> class.
        /// </summary>
        public AssemblyInterrogator()
        {
        }
    }
}
