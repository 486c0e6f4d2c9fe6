namespace DalsaTix.Core.OpenAPI
{
    using System.Collections.Generic;
    using System.IO;

    using Microsoft.CodeDom.Providers.DotNetCompilerPlatform;

    /// <summary>
    /// Represents pre-set compilation provider options.
    /// </summary>
    public class ProviderOptions : IProviderOptions, ICompilerSettings
    {
        private readonly string rootDirectory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProviderOptions"/> class.
        /// </summary>
        /// <param name="rootDirectoryPath">Path to .NET folder.</param>
        public ProviderOptions(string rootDirectoryPath)
        {
            this.rootDirectory = rootDirectoryPath;
        }

        /// <summary>
        /// Gets the full path of the compiler used by the provider.
        /// </summary>
        public string CompilerFullPath
        {
           get
            {
                // The root folder must contain the Roslyn compiler in a roslyn subfolder, e.g.
                // root\roslyn\csc.exe.
                return Path.Combine(this.rootDirectory, @"roslyn\csc.exe");
            }
        }

        /// <summary>
        /// Gets the time the compiler server stays alive.
        /// </summary>
        public int CompilerServerTimeToLive
        {
            get
            {
                return 0;
            }
        }

        string IProviderOptions.CompilerVersion
        {
            get
            {
                return string.Empty;
            }
        }

        bool IProviderOptions.WarnAsError
        {
            get
            {
                return false;
            }
        }

        bool IProviderOptions.UseAspNetSettings
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets all other compiler options.
        /// </summary>
        IDictionary<string, string> IProviderOptions.AllOptions
        {
            get
            {
                return null;
            }
        }
    }
}
