using System;
using System.Reflection;
using System.Resources;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Class to simplify reading a resource file.
    /// </summary>
    public class ResourceHelper
    {
        /// <summary>
        /// Retrieves the resource from the specified resource assembly
        /// and returns it as a <see cref="System.String"/>.
        /// </summary>
        /// <param name="baseName">The base name of the resource.</param>
        /// <param name="name">The name of the resource to retrieve from the assembly.</param>
        /// <returns>The text loaded from the resource file.</returns>
        public static string GetText(string baseName, string name)
        {
            // A new ResourceManager is built on every call, and lookup uses the current UI
            // thread's culture. The cast yields null when the name is missing, and throws if the
            // resource is not a string.
            return (string) new ResourceManager(baseName, Assembly.GetExecutingAssembly()).GetObject(name, System.Globalization.CultureInfo.CurrentUICulture);
        }
    }
}
