namespace DalsaTix.Common.Assemblies
{
    using System;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;

    using Microsoft.CSharp;
    using Microsoft.VisualBasic;
    using System.Globalization;
    using DalsaTix.Common.Properties;
    using CodeDomProvider = System.CodeDom.Compiler.CodeDomProvider;

    /// <summary>
    /// Handles the compilation of a collection of <see cref="CompilationUnit"/> into
    /// a stream or an .dll on disk
    /// </summary>
    [System.Security.SecurityCritical]
    public class AssemblyCompiler
    {
        /// <summary>
        /// One lock object per sign file; the index of a lock matches sign file number minus one,
        /// for example lock 0 guards sign file 1.
        /// </summary>
        private static List<object> signFileLocks = new List<object>();
        private static object initialiseSignFilesLock = new object();
        /// <summary>
        /// The default referenced assemblies
        /// </summary>
        private string[] defaultReferencedAssemblies = new string[] { "System.dll" };

        /// <summary>
        /// The additional referenced assemblies
        /// </summary>
        private string[] additionalReferencedAssemblies;

        /// <summary>
        /// The silverlight root folder
        /// </summary>
        private string silverlightRootFolder = "C:\\Program Files (x86)\\Microsoft Silverlight\\2.0.30523.8\\";

        /// <summary>
        /// Default silverlight assmeblies
        /// </summary>
        private string[] defaultReferencedAssembliesSilverlight = null;

        /// <summary>
        /// The target framework.
        /// </summary>
        private TargetFramework targetFramework;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyCompiler" /> class.
        /// </summary>
        public AssemblyCompiler()
        {
            this.targetFramework = TargetFramework.Default;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyCompiler" /> class.
        /// </summary>
        /// <param name="targetFramework">The target framework.</param>
        public AssemblyCompiler(TargetFramework targetFramework)
        {
            this.targetFramework = targetFramework;
        }

        /// <summary>
        /// Gets or sets the default referenced assemblies.
        /// </summary>
        /// <value>The default referenced assemblies.</value>
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1819",
            Justification = @"To maintain compatibility with old ported code,
            using properties")]
        public string[] DefaultReferencedAssemblies
        {
            get
            {
                return this.defaultReferencedAssemblies;
            }

            set
            {
                this.defaultReferencedAssemblies = value;
            }
        }

        /// <summary>
        /// Gets or sets the additional referenced assemblies.
        /// </summary>
        /// <value>The additional referenced assemblies.</value>
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1819",
            Justification = @"To maintain compatibility with old ported code,
            using properties")]
        public string[] AdditionalReferencedAssemblies
        {
            get
            {
                return this.additionalReferencedAssemblies;
            }

            set
            {
                this.additionalReferencedAssemblies = value;
            }
        }

        /// <summary>
        /// Gets or sets the target framework.
        /// </summary>
        /// <value>The target framework.</value>
        public TargetFramework TargetFramework
        {
            get
            {
                return this.targetFramework;
            }

            set
            {
                this.targetFramework = value;
            }
        }

        /// <summary>
        /// Gets or sets the silverlight root folder.
        /// </summary>
        /// <value>The silverlight root folder.</value>
        public string SilverlightRootFolder
        {
            get
            {
                return this.silverlightRootFolder;
            }

            set
            {
                this.silverlightRootFolder = value;

                this.defaultReferencedAssembliesSilverlight = new string[]
                {
                    silverlightRootFolder + "mscorlib.dll",
                    silverlightRootFolder + "system.dll",
                    silverlightRootFolder + "System.Core.dll",
                    silverlightRootFolder + "System.Net.dll",
                    silverlightRootFolder + "System.Windows.dll",
                    silverlightRootFolder + "System.Windows.Controls.dll",
                    silverlightRootFolder + "System.Windows.Controls.Data.dll",
                    silverlightRootFolder + "System.Windows.Browser.dll",
                    silverlightRootFolder + "System.Xml.dll"
                };
            }
        }

        /// <summary>
        /// Writes the out key value sign files.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We dont want exception during startup")]
        public static void WriteOutKeyValueSignFiles()
        {
            try
            {
                int numberOfAssemblyCompilationsIntoBinFolderAtOnce = ApplicationSettings.MaxGeneratedAssemblyParallelCompilations;
                
                // Sign files are numbered from 1 to the configured parallel count, for example 1
                // to 4 when the setting is 4, and one lock is added per file in the same order.
                for (int i = 1; i <= numberOfAssemblyCompilationsIntoBinFolderAtOnce; i++)
                {
                    FileAccessor.WriteAssemblySignFileToReferencePath(GeneralConstants.KeyValueSignFileName + i.ToString(CultureInfo.InvariantCulture) + GeneralConstants.KeyValueSignFileExtension,
                        Resources.GenerateAssembly);
                    signFileLocks.Add(new object());
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged so startup goes on; the locks list may then be shorter
                // than the configured count, or empty.
                ExceptionHandler.LogException(ex);
            }
        }
         

        /// <summary>
        /// Compile the specified sourceCode.
        /// Try to recompile 2 extra times in case there is a locking failure
        /// When roll of from bulk updates we get access file errors intermittently 
        /// </summary>
        /// <param name="sourceCode">The source code.</param>
        /// <param name="outputAssemblyFileName">Name of the output assembly file.</param>
        /// <param name="renameAssembly">if set to <c>true</c> [rename assembly].</param>
        /// <param name="temporaryFileName">Name of the temporary file.</param>
        /// <param name="additionalReferenceAssemblies">The additional reference assemblies.</param>
        /// <param name="ignoreFileAccessError">if set to <c>true</c> [ignore file access error].</param>
        /// <param name="codeCompileUnit">The code compile unit to be compiled</param>
        /// <param name="provider">The code provider to compile with.</param>
        /// <param name="inMemoryAssembly">If set to <c>true</c> generates an assembly in memory rather then in a file.</param>
        /// <param name="throwExceptionOnCompileError">if set to <c>true</c> [throw exception on compile error].</param>
        /// <returns>The results from the compilation.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            Justification = @"Dont want to change upstream callers now")]
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1026:DefaultParametersShouldNotBeUsed", 
            Justification = "This is required")]
        public CompilationResults CompileWithRetries(
            StringBuilder sourceCode,
            string outputAssemblyFileName,
            bool renameAssembly,
            string temporaryFileName,
            string[] additionalReferenceAssemblies,
            bool ignoreFileAccessError = false,
            CodeCompileUnit codeCompileUnit = null,
            object provider = null,
            bool inMemoryAssembly = false,
            bool throwExceptionOnCompileError = false)
        {
            if (codeCompileUnit == null)
            {
                ArgumentValidator.ValidateForNotNull("sourceCode", sourceCode);
            }

            CompilationResults compilationResults = new CompilationResults();
            // The additional references are stored on the instance, so concurrent compiles on one
            // instance share them.
            this.AdditionalReferencedAssemblies = additionalReferenceAssemblies;

            bool fileAccessFlag = false;
            int compileRetryCount = 0;

            do
            {
                compileRetryCount ++;
                // In-memory builds always ignore file access errors, since no output file is
                // shared.
                compilationResults = this.Compile(provider, sourceCode, this.GetReferencedAssemblies(), renameAssembly ? temporaryFileName : outputAssemblyFileName, inMemoryAssembly ? true : ignoreFileAccessError, codeCompileUnit);

                if (compilationResults.Errors.Count > 0)
                {
                    if (codeCompileUnit == null && sourceCode != null)
                    {
                        List<string> codeLines = sourceCode.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList();

                        // Environment.NewLine will not work in all cases, so split on "\r\n" explicitly
                        if (codeLines.Count == 1)
                        {
                            codeLines = sourceCode.ToString().Split(new string[] { "\r\n" }, StringSplitOptions.None).ToList();
                        }

                        fileAccessFlag = ProcessCompilationErrors(codeLines, compilationResults.Errors, throwExceptionOnCompileError);
                    }
                    else
                    {
                        fileAccessFlag = this.WebServiceCompilationErrors(compilationResults.Errors, ignoreFileAccessError);
                    }

                    if (fileAccessFlag)
                    {
                        // The partial output is removed before the next attempt so the compiler
                        // can write the file again.
                        this.TryDelete(renameAssembly ? temporaryFileName : outputAssemblyFileName);
                    }
                }
                else if (renameAssembly && !inMemoryAssembly && !string.IsNullOrWhiteSpace(outputAssemblyFileName))
                {
                    FileAccessor.RenameFile(temporaryFileName, outputAssemblyFileName, true);
                    compilationResults.CompilerResults.PathToAssembly = outputAssemblyFileName;
                }
            }
            while (fileAccessFlag == true && compileRetryCount < 3);

            return compilationResults;
        }

        /// <summary>
        /// Gets the default references assemblies based on the silverlight root folder containing
        /// silverlight assemblies
        /// </summary>
        /// <returns>returns referenced sl assmeblies</returns>
        public string[] GetDefaultReferencedAssembliesSilverlight()
        {
            // The list is built lazily from the default root when the folder setter was never
            // called.
            if (this.defaultReferencedAssembliesSilverlight == null)
            {
                this.defaultReferencedAssembliesSilverlight = new string[]
                {
                    silverlightRootFolder + "mscorlib.dll",
                    silverlightRootFolder + "system.dll",
                    silverlightRootFolder + "System.Core.dll",
                    silverlightRootFolder + "System.Net.dll",
                    silverlightRootFolder + "System.Windows.dll",
                    silverlightRootFolder + "System.Windows.Controls.dll",
                    silverlightRootFolder + "System.Windows.Controls.Data.dll",
                    silverlightRootFolder + "System.Windows.Browser.dll",
                    silverlightRootFolder + "System.Xml.dll"
                };
            }

            return this.defaultReferencedAssembliesSilverlight;
        }

        /// <summary>
        /// Gets the referenced assemblies based on the target platform
        /// specified for the assembly
        /// </summary>
        /// <returns>The referenced assemblies</returns>
        public string[] GetReferencedAssemblies()
        {
            if (this.TargetFramework == TargetFramework.Silverlight)
            {
                // This returns the field directly, so it is null unless the folder setter or
                // GetDefaultReferencedAssembliesSilverlight ran first.
                return this.defaultReferencedAssembliesSilverlight;
            }

            return this.defaultReferencedAssemblies;
        }

        /// <summary>
        /// Print web service compilation error
        /// </summary>
        /// <param name="compilerResults">The compiler results.</param>
        /// <param name="ignoreFileAccessError">if set to <c>true</c> [ignore file access error].</param>
        /// <returns>Boolean indicating if there was file access errors</returns>
        private bool WebServiceCompilationErrors(CompilationErrorInfoCollection compilerResults, bool ignoreFileAccessError)
        {
            ArgumentValidator.ValidateForNotNull("compilerResults", compilerResults);
            bool accessErr = false;

            // Assumes at least one error; only the first three texts are joined into the message.
            string errors = compilerResults[0].ErrorText;
            if (compilerResults.Count > 1)
            {
                errors += ", " + compilerResults[1].ErrorText;
            }

            if (compilerResults.Count > 2)
            {
                errors += ", " + compilerResults[2].ErrorText;
            }

            string exceptionMessage = string.Format(CultureInfo.InvariantCulture, "A compilation error occurred creating web service reference, errors were: \n{0}", errors);
            string fileInUseError = "CS0016";
            // Only the first error's code decides whether this counts as a locked proxy file;
            // every other code throws.
            if (compilerResults[0].ErrorNumber == fileInUseError)
            {
                if (!ignoreFileAccessError)
                {
                    exceptionMessage += "\nWeb Service Proxy file may no longer exist or may be being used by another process. Retry after doing the following: Shutdown TaldeRo package, restart TaldeRo ProcessWork service and restart TaldeRo Development Environment and Client";

                    throw ExceptionHandler.CreateUserException(ErrorCode.WebserviceCompilationFailure, null, exceptionMessage);
                }
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.WebserviceCompilationFailure, null, exceptionMessage);
            }

            // Always false, so web service compiles are never retried by the caller.
            return accessErr;
        }

        /// <summary>
        /// Tries the delete.
        /// </summary>
        /// <param name="assemblyPath">The assembly path.</param>
        private void TryDelete(string assemblyPath)
        {
            try
            {
                // Only IOException is swallowed, so an access-denied error still propagates.
                File.Delete(assemblyPath);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// Processes the compilation errors.
        /// Identifies the Object Model nodes associated with compilation error
        /// and tries to generate the exact source script details like what properties
        /// are responsible for generating the error.
        /// </summary>
        /// <param name="codeLines">The code lines Generated Source code .</param>        
        /// <param name="compilerErrors">The compiler errors.</param>
        /// <param name="throwExceptionOnCompileError">if set to <c>true</c> [throw exception on compile error].</param>
        /// <returns>
        /// Returns Boolean indicating if there was file access errors
        /// </returns>
        private bool ProcessCompilationErrors(List<string> codeLines, CompilationErrorInfoCollection compilerErrors, bool throwExceptionOnCompileError = false)
        {
            ArgumentValidator.ValidateForNotNull("compilerErrors", compilerErrors);
            bool coercionRequired = false;
            StringBuilder compileErrorMessage = new StringBuilder();
            int nodeID = -1;
            string nodeName = string.Empty;
            List<int> nodeCollection = new List<int>();

            foreach (CompilationErrorInfo error in compilerErrors)
            {
                // Errors whose line lies beyond the generated code are skipped; Line is 1-based,
                // so Line - 1 is the index of the error line.
                if (codeLines.Count >= error.Line - 1)
                {
                    int nodeCopiledErrorLine;
                    string errorLineText;

                    // The search walks upward to find the enclosing Evaluate_ method, stopping
                    // before index 0, which is never examined.
                    for (nodeCopiledErrorLine = error.Line - 1; nodeCopiledErrorLine > 0; nodeCopiledErrorLine--)
                    {
                        errorLineText = codeLines[nodeCopiledErrorLine];

                        // Search for the Evaluate_ ID
                        if (errorLineText.Contains("Evaluate_"))
                        {
                            int tempIndex = 0;
                            // The node id is taken between the first two underscores, for example
                            // "Evaluate_12_x" gives 12; Convert.ToInt16 throws for text that is
                            // not a number.
                            nodeID = Convert.ToInt16(
                                this.GetText(errorLineText, "_", "_", ref tempIndex), CultureInfo.InvariantCulture);

                            // Title of the Node may be on second line
                            if (nodeCopiledErrorLine - 1 <= 0)
                            {
                                break;
                            }

                            // The node name comment is expected on the line directly above the
                            // Evaluate_ line.
                            errorLineText = codeLines[nodeCopiledErrorLine - 1];
                            if (!errorLineText.Contains("Node Name:"))
                            {
                                break;
                            }

                            nodeName = errorLineText.Replace("//", string.Empty).Trim();
                            break;
                        }
                    }

                    // nodeID and nodeName carry over from earlier errors, so an error with no
                    // Evaluate_ line is listed under the previous node.
                    if (!nodeCollection.Contains(nodeID) && nodeID > 0)
                    {
                        nodeCollection.Add(nodeID);
                        compileErrorMessage.Append(Environment.NewLine);
                        compileErrorMessage.Append(nodeName);
                        compileErrorMessage.Append(Environment.NewLine);
                    }
                    string sourceCompileError = string.Format(
                        CultureInfo.InvariantCulture,
                        Agility.Common.Strings.GetString(StringName.CompileErrorLine),
                        error.ErrorNumber,
                        error.ErrorText,
                        error.Line);

                    compileErrorMessage.Append(sourceCompileError);
                    compileErrorMessage.Append(Environment.NewLine);

                    // If the number of arguments for a method or function don't match, then coerce will be required
                    if (error.ErrorNumber == "CS1606")
                    {
                        coercionRequired = true;
                        break;
                    }

                    // A file access error returns false before any throw, so the partial message
                    // is dropped and the caller does not retry.
                    if (GeneralConstants.FileAccessError.Contains(error.ErrorNumber))
                    {
                        // this is happeneing most of the time, don't throw exception, leave it to the above code to do the retries
                        // rather than throwing an exception that leads to a yellow screen of death
                        return false;
                    }
                }
            }

            if (!coercionRequired)
            {
                if (!throwExceptionOnCompileError)
                {
                    // The exception is thrown only when throwExceptionOnCompileError is false;
                    // when it is true the errors are left for the caller to read from the results.
                    throw ExceptionHandler.CreateUserException(ErrorCode.CodeCompilation, null, compileErrorMessage);
                }
            }

            return coercionRequired;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="lineText">The line text.</param>
        /// <param name="delimeter1">The delimiter1.</param>
        /// <param name="delimeter2">The delimiter2.</param>
        /// <param name="currentIndex">Index of the current.</param>
        /// <returns>Substring from the text based on the delimiters</returns>
        private string GetText(string lineText, string delimeter1, string delimeter2, ref int currentIndex)
        {
            // Because of the +1, a missing delimiter gives 0, never a negative value, so the
            // search starts from the beginning of the line.
            int nodeStartIndex = lineText.IndexOf(delimeter1, currentIndex, StringComparison.OrdinalIgnoreCase) + 1;
            if (nodeStartIndex < 0)
            {
                return "0";
            }

            int nodeIDEndIndex = lineText.IndexOf(delimeter2, nodeStartIndex, StringComparison.OrdinalIgnoreCase);
            // A closing delimiter at index 0 is treated as not found.
            if (nodeIDEndIndex <= 0)
            {
                return "0";
            }

            currentIndex = nodeIDEndIndex;
            return lineText.Substring(nodeStartIndex, nodeIDEndIndex - nodeStartIndex);
        }

        /// <summary>
        /// Initialize the key sign files during this if the key sign file does not exist.
        /// </summary>
        private void InitaliseSignFilesIfNeeded()
        {
            // Double-checked so the sign files are written once even when several compiles start
            // together.
            if (signFileLocks.Count == 0)
            {
                lock (initialiseSignFilesLock)
                {
                    if (signFileLocks.Count == 0)
                    {
                        WriteOutKeyValueSignFiles();
                    }
                }
            }
        }

        /// <summary>
        /// We compile assemblies one at a time into each tenants bin folder.
        /// We compile into differenly named file, then rename, so there is no lock on the whole sign file
        /// as we could be using multiple for the same tenant for differenly named dlls.
        /// When trying to compile into the same file we get compile errors as the source key sign file cannot
        /// be accessed due to other compilation process sharing it while compiling.
        /// This lock locks each sign file, in a way that should be much faster as most of the time every compilation will just take the first lock.
        /// However when there is a bulk compile happening we will compile up to X assemblies at once and thus, will use a different sign file and get its lock.
        /// The number of sign folders created for bulk compiles is equal to the DalsaTix.UI web.config MaxGeneratedAssemblyParallelCompilation value.
        /// </summary>
        /// <returns>The locked lock number</returns>
        private int AcquireSignLock()
        {
            int signLockNumber = 0;

            InitaliseSignFilesIfNeeded();
            signLockNumber = 0;
            // Every lock is tried without blocking; if all are busy the scan sleeps 100 ms and
            // starts again from 0, so this waits until a lock is free.
            for (; signLockNumber < signFileLocks.Count; signLockNumber++)
            {
                if (Monitor.TryEnter(signFileLocks[signLockNumber]))
                {
                    break;
                }

                // If we looped through all the locks without getting a lock, start again at 0    
                if (signLockNumber == signFileLocks.Count - 1) // So if this is the last lock and we checked all the earier ones
                {
                    signLockNumber = -1; // need to check from 0 again
                    Thread.Sleep(100);
                }
            }

            // With an empty lock list the loop never runs and returns 0, and the later
            // Monitor.Exit on that index throws.
            return signLockNumber;
        }

        /// <summary>
        /// Compiles the assembly.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="sourceCode">The source code.</param>
        /// <param name="referencedAssemblies">The referenced assemblies.</param>
        /// <param name="outputAssemblyFileName">Name of the output assembly file.</param>
        /// <param name="generateInMemory">If set to <c>true</c> generates an assembly in memory rather then in a file.</param>
        /// <param name="codeCompileUnit">The code compile unit.</param>
        /// <returns>Compilation results from the compiler</returns>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "No changes to time tested code, this warning didnt appear before.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needs refactoring but not now")]
        [SuppressMessage("Microsoft.Design", "CA1021", 
            Justification = "To maintain compatibility with existing code, using out params")]
        [SuppressMessage("Microsoft.Design", "CA1031", Justification = "We just return null on failure instead of throwing exception")]
        [SuppressMessage("Microsoft.Reliability", "CA2000", 
            Justification = "http://connect.microsoft.com/VisualStudio/feedback/details/518732/possibly-unjustified-ca2000-code-analysis-warning")]
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "errors is an out param that is instantiated within this method")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "To maintain compatibility")]
        private CompilationResults Compile(object provider, StringBuilder sourceCode, string[] referencedAssemblies, string outputAssemblyFileName, bool generateInMemory = false, CodeCompileUnit codeCompileUnit = null)
        {
            if (sourceCode != null)
            {
                ArgumentValidator.ValidateForNotNull("sourceCode", sourceCode);
            }

            CompilationResults returnObject = new CompilationResults();
            returnObject.Errors = new CompilationErrorInfoCollection();

            // Code is compiled per tenant into an output assembly folder which allows the tenant to access the dll, as it is in its own folder.
            // If we compiled with the tenant code in the dll name then it would just be *.dll which would be locked, as multiple compiles would be happening at once.
            // Therefore compiling into unique dll name, then renaming. 
            // Then we can claim a stong name key from any available one locked for it.
            int signLockNumber = this.AcquireSignLock();

            try
            {
                returnObject.CompilerResults = null;

                CompilerParameters param = null;
                param = new CompilerParameters();

                // Build the parameters for source compilation. 
                param.GenerateInMemory = generateInMemory;
                param.OutputAssembly = outputAssemblyFileName;
                param.TreatWarningsAsErrors = false;
                param.WarningLevel = 4;
                param.TempFiles.KeepFiles = false;
                param.IncludeDebugInformation = false;

                string paramCompilerOptions = param.CompilerOptions;

                if (this.targetFramework == TargetFramework.Silverlight)
                {
                    // silverlight
                    paramCompilerOptions += " /nostdlib";
                }
                // Claim the available strong name key for this compile.
                // Two options - 1. Generate the assembly in memory, or 2. Generate the assembly but then rename so the file can be accessed by the tenant.
                // Both are issued a strong name for the entire sign folder.
                // The strong name is the first one available from the sign files written out at startup.
                string outputRootFolder = FileAccessor.GetAssemblySnkOutputFolder;
                
                string keySignFileName = GeneralConstants.KeyValueSignFileName;
                // The lock index is zero-based and the file number one-based, so lock 0 uses sign
                // file 1.
                string keySignFilePath = outputRootFolder + keySignFileName + (signLockNumber + 1).ToString(CultureInfo.InvariantCulture) + GeneralConstants.KeyValueSignFileExtension;

                StringBuilder keySignFilePathWithQuotes = new StringBuilder();
                keySignFilePathWithQuotes.Append("\"");  // adding the flag "/keyfile:" to source code keys before and after to ensure it read the key path correctly.
                keySignFilePathWithQuotes.Append(keySignFilePath);
                keySignFilePathWithQuotes.Append("\"");
                // Quotes keep a key path that contains spaces as a single compiler argument.
                paramCompilerOptions = paramCompilerOptions + " /keyfile:" + keySignFilePathWithQuotes.ToString();

                param.CompilerOptions = paramCompilerOptions;

                param.ReferencedAssemblies.AddRange(referencedAssemblies);

                // Throws NullReferenceException if no additional references were set.
                foreach (string s in this.additionalReferencedAssemblies)
                {
                    // The parts' own assemblies all name this library, which is referenced once.
                    if (!param.ReferencedAssemblies.Contains(s))
                    {
                        param.ReferencedAssemblies.Add(s);
                    }
                }

                try
                {
                    if (sourceCode != null)
                    {
                        // Only the exact CSharpCodeProvider and VBCodeProvider types are used; any
                        // other provider, including subclasses, falls back to C#.
                        if (provider != null && (provider.GetType() == typeof(CSharpCodeProvider) || provider.GetType() == typeof(VBCodeProvider)))
                        {
                            returnObject.CompilerResults = ((CodeDomProvider)provider).CompileAssemblyFromSource(param, sourceCode.ToString());
                        }
                        else
                        {
                            CSharpCodeProvider codeProvider = new CSharpCodeProvider();
                            returnObject.CompilerResults = codeProvider.CompileAssemblyFromSource(param, sourceCode.ToString());
                        }
                    }
                    else
                    {
                        if (provider != null && (provider.GetType() == typeof(CSharpCodeProvider) || provider.GetType() == typeof(VBCodeProvider)))
                        {
                            returnObject.CompilerResults = ((CodeDomProvider)provider).CompileAssemblyFromDom(param, codeCompileUnit);
                        }
                        else
                        {
                            CSharpCodeProvider codeProvider = new CSharpCodeProvider();
                            returnObject.CompilerResults = codeProvider.CompileAssemblyFromDom(param, codeCompileUnit);
                        }
                    }

                    // Warnings are copied only when there is at least one error, so a build with
                    // only warnings reports an empty list.
                    returnObject.Errors = new CompilationErrorInfoCollection(returnObject.CompilerResults.Errors.Count);
                    if (returnObject.CompilerResults.Errors.HasErrors)
                    {
                        foreach (CompilerError error in returnObject.CompilerResults.Errors)
                        {
                            CompilationErrorInfo info = new CompilationErrorInfo();
                            info.Column = error.Column;
                            info.ErrorNumber = error.ErrorNumber;
                            info.ErrorText = error.ErrorText;
                            info.FileName = error.FileName;
                            info.IsWarning = error.IsWarning;
                            info.Line = error.Line;
                            returnObject.Errors.Add(info);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A compiler crash is turned into a single error carrying only text, with no
                    // error number, and CompilerResults stays null.
                    returnObject.Errors = new CompilationErrorInfoCollection();
                    CompilationErrorInfo info = new CompilationErrorInfo();
                    info.ErrorText = ex.Message;
                    returnObject.Errors.Add(info);
                }
                finally
                {
                    if (provider != null) 
                    {
                        provider = null;
                    } 
                }
            }
            finally
            {
                // Released in finally, so a failed compile never leaves a sign file reserved.
                Monitor.Exit(signFileLocks[signLockNumber]);
            }

            return returnObject;
        }
    }
}
