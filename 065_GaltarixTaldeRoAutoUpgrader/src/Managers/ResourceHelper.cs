namespace Galtarix.TaldeRo.AutoUpgrader.Managers
{
    using System.Linq;
    using System.Resources;
    using System.Reflection;
    using System.Globalization;

    /// <summary>
    /// Contains helpers to fetch objects from resources.
    /// </summary>
    public class ResourceHelper
    {
        /// <summary>
        /// Gets text from the resource
        /// </summary>
        /// <param name="baseName">Resource file name</param>
        /// <param name="name">Message text</param>
        /// <returns>Resource message</returns>
        public static string GetText(string baseName, string name)
        {
            ResourceManager resourceManager = new ResourceManager(baseName, Assembly.GetExecutingAssembly());
            return (string)resourceManager.GetObject(name, CultureInfo.CurrentUICulture);
        }
    }
}
