namespace DalsaTix.Core.Forms.CodeCompilation {
    using Agility.Common.Validation;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.AssemblyGeneration;
    using DalsaTix.Core.DataModel;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Helper methods for compiling code and executing code
    /// </summary>
    public class CompileHelper {
        /// <summary>
        /// This default only applies while the setter has not run; the compile overloads that take
        /// an output file name overwrite it with the executing assembly's folder.
        /// </summary>
        private string agilityRootFolder = @"C:\Code\ProductInnovation\Agility\Code\Server\";
        private List<string> defaultReferencedAgilityAssemblies;

        /// <summary>Initializes a new instance of the <see cref="CompileHelper" /> class.</summary>
        public CompileHelper() {
        }

        /// <summary>
        /// Gets or sets AgilityRootFolder; this is where the Agility DLLs are located
        /// if not explicitly set at runtime.
        /// </summary>
        public string AgilityRootFolder {
            get {
                return this.agilityRootFolder;
            }

            set {
                this.agilityRootFolder = value;
                // Changing the root folder rebuilds the reference list from the new path, so any
                // list produced by the getter's lazy default is replaced rather than reused.
                this.defaultReferencedAgilityAssemblies =
                    new List<string>() {
                        "System.dll",
                        "System.Runtime.Serialization.dll",
                        this.Reference("DalsaTix.Integration.Common.dll"),
                        this.Reference("DalsaTix.Common.dll"),
                        this.Reference("DalsaTix.Core.dll"),
                        this.Reference("DalsaTix.FormsServer.Html.dll"),
                        this.Reference("DalsaTix.Core.Model.dll")
                    };
            }
        }

        /// <summary>
        /// Gets or sets the assemblies that are required by the code being generated.
        /// </summary>
        /// <value>The assemblies that are required.</value>
        public List<string> DefaultReferencedAgilityAssemblies {
            get {
                // The list is built lazily from whatever root folder is current and then cached,
                // so a root folder assigned afterwards only takes effect through the setter.
                if (this.defaultReferencedAgilityAssemblies == null) {
                    this.defaultReferencedAgilityAssemblies =
                        new List<string>() {
                            "System.dll",
                            "System.Runtime.Serialization.dll",
                            this.Reference("DalsaTix.Integration.Common.dll"),
                            this.Reference("DalsaTix.Common.dll"),
                            this.Reference("DalsaTix.Core.dll"),
                            this.Reference("DalsaTix.FormsServer.Html.dll"),
                            this.Reference("DalsaTix.Core.Model.dll")
                        };
                }

                return this.defaultReferencedAgilityAssemblies;
            }
        }

        /// <summary>
        /// Compile the C# code into an assembly
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="errors">The errors.</param>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "Returning several values. This method will not be widely used.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        public Assembly Compile(string text, out List<ErrorInfo> errors) {
            // This overload keeps the current root folder and writes no named output file, unlike
            // the overloads that reset the root to the executing assembly's folder.
            return this.Compile(
                text,
                out errors,
                this.DefaultReferencedAgilityAssemblies,
                null,
                null);
        }

        /// <summary>
        /// Compile the C# code into an assembly
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="errors">The errors.</param>
        /// <param name="outputAssemblyFileName">Name of the output assembly file.</param>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "Returning several values. This method will not be widely used.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        public Assembly Compile(string text, out List<ErrorInfo> errors, string outputAssemblyFileName) {
            // The root folder is reset before compiling so the Agility references resolve next to
            // the running assembly rather than at the default path.
            AgilityRootFolder = GetReferencedAssembliesPath();
            return Compile(text, out errors, this.DefaultReferencedAgilityAssemblies, outputAssemblyFileName, null);
        }

        /// <summary>
        /// Compile the C# code into an assembly
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="outputAssemblyFileName">Name of the output assembly file.</param>
        /// <param name="temporaryFileName">Temporary file name to be created for intermediate compilation outputs.</param>
        /// <returns>Compiler errors.</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        public List<ErrorInfo> Compile(string text, string outputAssemblyFileName, string temporaryFileName) {
            // This list is only a placeholder; the out parameter of the inner call replaces it.
            List<ErrorInfo> errors = new List<ErrorInfo>();           

            AgilityRootFolder = GetReferencedAssembliesPath();

            // The compiled assembly is discarded here; callers of this overload receive only the
            // errors and rely on the output file.
            Compile(
                    text,
                    out errors,
                    this.DefaultReferencedAgilityAssemblies,
                    outputAssemblyFileName,
                    temporaryFileName);

            return errors;
        }

        /// <summary>
        /// Compile the C# code into an assembly
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="errors">The errors.</param>
        /// <param name="referencedAssemblies">the list of assemblies to be referenced in the code (eg. System.dll)</param>
        /// <param name="outputAssemblyFileName">Name of the output assembly file.</param>
        /// <param name="temporaryFileName">Temporary file name to be created for intermediate compilation outputs.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Dont need to validate errors; it is being new'ed.")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "Returning several values. This method will not be widely used.")]
        public Assembly Compile(string text, out List<ErrorInfo> errors, List<string> referencedAssemblies, string outputAssemblyFileName, string temporaryFileName) {
            // A null list is rejected; an empty list is passed on as no references.
            ArgumentValidator.ValidateForNotNull("referencedAssemblies", referencedAssemblies);

            // Without a temporary file the assembly is compiled straight into its output file.
            var results = AssemblyGenerator.Instance.CompileWithRetries(new System.Text.StringBuilder(text), outputAssemblyFileName, !string.IsNullOrEmpty(temporaryFileName), temporaryFileName,
                referencedAssemblies.ToArray());

            // Capacity matches the raw compiler error count, which is an upper bound, since
            // file-access errors are dropped below.
            errors = new List<ErrorInfo>(results.Errors.Count);

            if (results.Errors.Count > 0) {

                foreach (var error in results.Errors)
                {
                    // Error numbers listed in GeneralConstants.FileAccessError are dropped, so
                    // they neither reach the caller nor stop the assembly being returned.
                    if(!Array.Exists(GeneralConstants.FileAccessError, x => x == error.ErrorNumber))
                    {
                        var errorInfo = new ErrorInfo();
                        errorInfo.Column = error.Column;
                        errorInfo.ErrorNumber = error.ErrorNumber;
                        errorInfo.ErrorText = error.ErrorText;
                        errorInfo.FileName = error.FileName;
                        errorInfo.IsWarning = error.IsWarning;
                        errorInfo.Line = error.Line;
                        errors.Add(errorInfo);
                    }                    
                }
            }

            // Warnings are copied into the list too, so any remaining warning also makes this
            // method return null.
            if (errors.Count == 0) {
                return results.CompilerResults.CompiledAssembly;
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Runs the instance method.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="classShortName">Short name of the class.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="args">The args.</param>
        public object RunInstanceMethod(Assembly assembly, string classShortName, string methodName, params object[] args) {
            ArgumentValidator.ValidateForNotNull("assembly", assembly);
            ArgumentValidator.ValidateForNotNull("classShortName", classShortName);
            ArgumentValidator.ValidateForNotNull("methodName", methodName);

            // The name is passed as given, so it must be the full type name including namespace;
            // otherwise GetType returns null and the InvokeMember call below throws.
            Type type = assembly.GetType(classShortName);
            // CreateInstance requires a public parameterless constructor.
            object instance = assembly.CreateInstance(classShortName);

            return type.InvokeMember(
                    methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod,
                    null,
                    instance,
                    args,
                    CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The assembly of that name in the root folder; the parts' own assemblies are built into
        /// one library, which FileAccessor gives where the folder has none.
        /// </summary>
        private string Reference(string assemblyFileName) {
            return FileAccessor.GetAssemblyReferencePath(Path.Combine(this.agilityRootFolder, assemblyFileName));
        }

        private string GetReferencedAssembliesPath() {
            // CodeBase is a URI, so it goes through Uri.LocalPath to get a file system path before
            // the directory is taken.
            return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
        }
    }
}
