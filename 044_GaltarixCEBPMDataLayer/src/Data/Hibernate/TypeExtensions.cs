using System;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate
{
    /// <summary>
    /// Type names for logging.
    /// </summary>
    internal static class TypeExtensions
    {
        /// <summary>
        /// Gets the name of the type, or of the class it stands for when it is a proxy that NHibernate
        /// generated for it.
        /// </summary>
        public static string GetBaseName(this Type type)
        {
            return type.Name.EndsWith("Proxy", StringComparison.Ordinal) && type.BaseType != null ? type.BaseType.Name : type.Name;
        }
    }
}
