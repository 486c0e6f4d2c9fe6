using DalsaTix.Integration.Common.Resources;
using System;
using System.Linq;
using System.Text;

namespace DalsaTix.Integration.Common
{
    public static class EnumStrings
    {
        #region Public Methods
        /// <summary>
        /// Returns string from resx file of the string name sent
        /// </summary>
        /// <param name="name">String name of the resource to retrieve</param>
        public static string GetString(String name)
        {
            // Looks up in the current UI culture; an unknown name returns null, and a null name
            // throws.
            return EnumResources.ResourceManager.GetString(name);
        }
        #endregion
    }      
}
