using System.Reflection;
using System.Resources;

namespace Agility.Configuration.HelperClass
{
    /// <summary>
    /// Resource helper class
    /// </summary>
    public class ResourceHelper
    {
        /// <summary>
        /// Gets the resource text 
        /// </summary>
        /// <param name="baseName">Resource File Path (example: Agility.Configuration.Resources.ClientUIResource.resources)</param>
        /// <param name="name">Resource name to be testrieved</param>
        /// <returns>resource value</returns>
        public static string GetText(string baseName, string name)
        {
            // Resources are looked up in this assembly only. The cast returns null for a missing
            // name and throws if the resource is not a string.
            ResourceManager resourceManger = new ResourceManager(baseName, Assembly.GetExecutingAssembly());

            return (string)resourceManger.GetObject(name);
        }
    }
}
