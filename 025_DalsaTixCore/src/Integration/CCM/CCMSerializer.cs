namespace DalsaTix.Core.Integration.CCM
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml.Serialization;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Xml;

    /// <summary>
    /// Implementation of CCM serializer.
    /// </summary>
    public static class CCMSerializer
    {
        /// <summary>
        /// Deserializes the response.
        /// </summary>
        /// <typeparam name="T">The generic type to store the data.</typeparam>
        /// <param name="responseData">The response data.</param>
        /// <returns>The response object of the specified type.</returns>
        public static T DeserializeResponse<T>(byte[] responseData)
        {
            // A default instance is created first, so T needs a public parameterless constructor
            // and a null input returns an empty object.
            T result = (T)Activator.CreateInstance(typeof(T));
            if (responseData != null)
            {
                using (TextReader reader = new StringReader(Encoding.UTF8.GetString(responseData)))
                {
                    try
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        // Deserialize wraps XML errors in InvalidOperationException, so a response
                        // that cannot be parsed raises that error to the caller.
                        result = (T)serializer.Deserialize(reader);
                    }
                    catch (InvalidOperationException)
                    {
                        throw;
                    }
                }                        
            }

            return result;
        }
        
        /// <summary>
        /// Serializes to byte.
        /// </summary>
        /// <typeparam name="T">The generic object type.</typeparam>
        /// <param name="objectToSerialize">The object to serialize.</param>
        /// <returns>The byte array.</returns>
        public static byte[] SerializeToByteArray<T>(T objectToSerialize)
        { 
            byte[] result = null; 
            // A null object gives a null array, not an empty one.
            if (objectToSerialize != null)
            {
                string xml = XmlConverter.ConvertToUTF8Xml(objectToSerialize);
                result = Encoding.UTF8.GetBytes(xml);
            }

            return result;
        }
    }
}
