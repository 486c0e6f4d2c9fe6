/*
 * Exposes one shared instance that checks its input and passes a compile request to a new
 * AssemblyCompiler, which does the compiling and retrying. Callers reach it only through Instance,
 * because the constructor is private.
 */
using System.CodeDom;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.Assemblies;

namespace DalsaTix.Core.AssemblyGeneration
{
	public class AssemblyGenerator
	{
		#region Constructor

		private AssemblyGenerator()
		{
		}

		#endregion

		#region Singleton

		private static AssemblyGenerator generator;

		public static AssemblyGenerator Instance
		{
			get
			{
				// The instance is created on the first read and reused on every later read.
				if (generator == null)
				{
					generator = new AssemblyGenerator();
				}
				return generator;
			}
		}
		#endregion

		#region Methods

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required")]
		public CompilationResults CompileWithRetries(StringBuilder sourceCode, string outputAssemblyFileName, bool renameAssembly, string temporaryFileName, string[] additionalReferenceAssemblies, bool ignoreFileAccessError = false, CodeCompileUnit codeCompileUnit = null, object provider = null, bool inMemoryAssembly = false, bool throwExceptionOnCompileError = false)
		{
			if (codeCompileUnit == null)
			{
				ArgumentValidator.ValidateForNotNull("sourceCode", sourceCode);
			}

			// Each call builds its own AssemblyCompiler and forwards every argument unchanged and
			// in the same order.
			var assemblyCompiler = new AssemblyCompiler();
			return assemblyCompiler.CompileWithRetries(
				sourceCode, outputAssemblyFileName, renameAssembly, temporaryFileName, additionalReferenceAssemblies, ignoreFileAccessError, codeCompileUnit, provider, inMemoryAssembly, throwExceptionOnCompileError);
		}
		#endregion
	}
}
