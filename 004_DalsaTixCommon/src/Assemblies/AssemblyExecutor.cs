namespace DalsaTix.Common.Assemblies
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Reflection;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;

    /// <summary>
    /// Executes Compiled assemblies - assumed to be <see cref = "Agility.Process.Runtime.AgilityHelper" /> classes
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public class AssemblyExecutor
    {
        /// <summary>The assembly domain file dependency.</summary>
        public const string AssemblyDomain = "AgilityAssemblies";
        
        /// <summary>The is assembly loaded flag.</summary>
        private bool isAssemblyLoaded;

        /// <summary>The assembly to run.</summary>
        private Assembly assemblyToRun;

        /// <summary>The assembly full path.</summary>
        private string assemblyFullPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyExecutor" /> class.
        /// </summary>
        public AssemblyExecutor()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyExecutor" /> class.
        /// </summary>
        /// <param name="assemblyFullPath">The assembly Full path.</param>
        public AssemblyExecutor(string assemblyFullPath)
        {
            AssemblyFullPath = assemblyFullPath;
        }

        /// <summary>
        /// Gets or sets the assembly full path to execute.
        /// </summary>
        public string AssemblyFullPath
        {
            get
            {
                return this.assemblyFullPath;
            }

            set
            {
                // Setting a new path clears the loaded flag, but the previously loaded assembly
                // stays in place until the next load replaces it.
                this.assemblyFullPath = value;
                
                // change to false so can reload the new assembly
                isAssemblyLoaded = false;
            }
        }

        /// <summary>
        /// Loads the assembly at <see cref="AssemblyFullPath" />
        /// </summary>
        /// <param name="throwExceptionOnFail">true to throw exception on fail.</param>
        /// <returns>If its loaded in memory</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "We dont want to make large scale code changes")]
        public bool Load(bool throwExceptionOnFail = false)
        {
            bool loaded = false;

            // the call to Assert means the custom permissions one has no explicit permissions,
            // but this method should have all the permissions that it creates implicitly and explicitly.
            try
            {
                // Unrestricted permissions are asserted only for the duration of the retried load;
                // the finally block reverts the assert even when loading throws.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                
                // The load is retried up to five times under the assembly-generation retry policy,
                // which covers a file that is still locked by a compile.
                RetryHandler.ExecuteAction(() => { loaded = this.InternalLoadCurrentAssembly(throwExceptionOnFail); }, RetryType.AssemblyGeneration, 5);
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }

            return loaded;
        }

        /// <summary>
        /// Loads the New assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        public void LoadInMemoryAssembly(Assembly assembly)
        {
            this.assemblyToRun = assembly;
        }

        /// <summary>
        /// executes the specified method in the specified class in the loaded assembly
        /// </summary>
        /// <param name="className">Name of the class that contains the method.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns>Object returned by the method that is executed.</returns>
        public object ExecuteMethod(string className, string methodName, params object[] arguments)
        {
            ArgumentValidator.ValidateForNotNull("className", className);
            ArgumentValidator.ValidateForNotNull("methodName", methodName);

            // Returns null rather than throwing when nothing is loaded, when the class is missing
            // or when the method is missing, so callers cannot tell these cases from a method that
            // returned null.
            if (this.assemblyToRun == null)
            {
                return null;
            }

            Type classType = this.assemblyToRun.GetType(className);
            if (classType == null)
            {
                return null;
            }

            // create instance of class that contains the method 
            // (where className is fully qualified type name)
            object classInstance = this.assemblyToRun.CreateInstance(className);

            // GetMethod by name alone throws AmbiguousMatchException when the method is
            // overloaded; the overload is then chosen from the arguments when invoking.
            MethodInfo methodInfo = null;
            bool isOverloaded = false;
            try
            {
                methodInfo = classType.GetMethod(methodName);
            }
            catch (AmbiguousMatchException)
            {
                isOverloaded = true;
            }

            object returnValue = null;

            try
            {
                if (isOverloaded)
                {
                    returnValue = classType.InvokeMember(
                        methodName,
                        BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static,
                        null,
                        classInstance,
                        arguments);
                }
                else if (methodInfo != null)
                {
                    // Execute the method with the given parameters
                    returnValue = methodInfo.Invoke(classInstance, arguments);
                }
            }
            catch (Exception ex)
            {
                // Log Exception with original Exception type
                Exception innerException = ex.InnerException != null ? ex.InnerException : ex;
                // Reflection wraps the thrown exception in a TargetInvocationException, so the
                // inner exception's message and custom data are surfaced instead.
                var userException = new UserException(innerException.Message);
                userException.CustomData = ExceptionHandler.GetCustomData(innerException);
                throw userException;
                 
            }

            return returnValue;
        }
          
        /// <summary>
        /// Internals the load current assembly.
        /// </summary>
        /// <param name="throwExceptionOnFail">true to throw exception on fail.</param>
        /// <returns> true if assembly is loaded, false otherwise.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2001", 
            Justification = "the load call is required")]
        private bool InternalLoadCurrentAssembly(bool throwExceptionOnFail)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.AssemblyFullPath))
                {
                    if (File.Exists(this.AssemblyFullPath))
                    {
                        // determine if file is locked
                        if (FileAccessor.IsAssemblyLocked(this.AssemblyFullPath))
                        {
                            // A locked file is reported by throwing, which lets the retry handler
                            // in Load try again.
                            throw ExceptionHandler.CreateUserException(ErrorCode.PathIsLocked, null);
                        }

                        // LoadFrom keeps the file loaded for the life of the app domain, so each
                        // new build needs a new file name.
                        this.assemblyToRun = Assembly.LoadFrom(this.AssemblyFullPath);
                    }
                    else
                    {
                        this.assemblyToRun = null;
                        this.isAssemblyLoaded = false;

                        if (throwExceptionOnFail)
                        {
                            // A missing file clears the loaded state and is thrown when
                            // throwExceptionOnFail is true.
                            throw ExceptionHandler.CreateUserException(ErrorCode.AssemblyNotFoundByPath, null, this.AssemblyFullPath);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only a vanishing file is tolerated here; every other failure propagates to the
                // retry handler.
                if (e is FileNotFoundException) // the path has changed
                {
                    this.assemblyToRun = null;
                    this.isAssemblyLoaded = false;

                    if (throwExceptionOnFail)
                    {
                        ExceptionHandler.LogException(ExceptionHandler.CreateUserException(ErrorCode.AssemblyNotFoundByPath, null, this.AssemblyFullPath));
                    }
                }
                else
                {
                    throw;
                }
            }

            // The flag is set whenever an assembly is held; a missing file has cleared it above.
            if (this.assemblyToRun != null)
            {
                this.isAssemblyLoaded = true;
            }

            return this.isAssemblyLoaded;
        }
    }
}
