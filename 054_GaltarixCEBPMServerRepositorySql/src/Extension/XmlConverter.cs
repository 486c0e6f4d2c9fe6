using System;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Extension
{
    internal static class XmlConverter
    {
        /// <summary>
        /// The target type comes from T, so T must be one the shared converter can read.
        /// </summary>
        public static T ConvertFromXml<T>(this string xmlData) where T : class
        {
            return ConvertFromXml<T>(xmlData, typeof(T));
        }

        public static string ConvertToXml(this object data)
        {
            return DalsaTix.Common.Xml.XmlConverter.ConvertToXml(data);
        }

        /// <summary>
        /// Converts xml to an object.
        /// </summary>
        /// <typeparam name="T">elementtype</typeparam>
        /// <param name="xmlData">Xml string.</param>
        /// <param name="type">object type. It must have attribute XmlInclude</param>
        public static T ConvertFromXml<T>(this string xmlData, Type type)
        {
            // The cast throws InvalidCastException if the given type produces an object that is
            // not a T.
            return (T) DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(xmlData, type);
        }
    }
}
