namespace DalsaTix.Common.Xml
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Integration.Common.Xml;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    /// <summary>
    /// JsonConverter api's to convert given data to a specified format
    /// </summary>
    public static class JsonConverter
    {
        /// <summary>
        /// Converts the given data to json format
        /// </summary>
        /// <param name="data">The data to convert to json format.</param>
        /// <returns>Formatted Json data</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "object", Justification = "Need to pass xmldocument")]
        public static string ConvertToJson(string data)
        {
            try
            {
                return JsonConvert.SerializeXmlNode(XmlHelper.GetXmlDocument(data, null));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Converts the given json data to xml format
        /// </summary>
        /// <param name="data">The json data to convert to xml format.</param>
        /// <returns>Formatted Xml data</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "object", Justification = "Need to pass xmldocument")]
        public static string ConvertToXml(string data)
        {
            try
            {
                return JsonConvert.DeserializeXmlNode(data).OuterXml;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Converts json to a explicit class
        /// </summary>
        /// <param name="data">The json data to convert.</param>
        /// <param name="type">type of json</param>
        /// <returns>Deserialized object</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "object", Justification = "Need to pass xmldocument")]
        public static Object ConvertToObject(string data, Type type)
        {
            return JsonConvert.DeserializeObject(data, type);
        }

        /// <summary>
        /// Take an Object, generally containing a complex type such as URS Document Data Table Definition and return a Json structure containing the same data.
        /// </summary>
        /// <param name="value">Object containing complex data to be serialised.</param>
        /// <param name="useIsoDateFormat">if set to <c>true</c> [use iso date format].</param>
        /// <param name="includeDerivedTypes">if set to <c>true</c> [include derived types].</param>
        /// <param name="ignoreNullValue">if set to <c>true</c> [ignore null value].</param>
        /// <returns>JSON string expressing the object</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "this is fine")]
        public static string ConvertToJson(object value, bool useIsoDateFormat = false, bool includeDerivedTypes = false, bool ignoreNullValue = false)
        {
            if (value != null)
            {
                JsonSerializerSettings settings = new JsonSerializerSettings() { DateFormatHandling = DateFormatHandling.MicrosoftDateFormat };
                if (ignoreNullValue)
                {
                    settings.NullValueHandling = NullValueHandling.Ignore;
                }

                if (useIsoDateFormat)
                {
                    settings.DateFormatHandling = DateFormatHandling.IsoDateFormat;
                }

                if (includeDerivedTypes)
                {
                    settings.TypeNameHandling = TypeNameHandling.All;
                }

                return JsonConvert.SerializeObject(value, settings);
            }

            return string.Empty;
        }

        /// <summary>
        /// Take an JSON string, generally containing a complex type such as URS Document Data Table Definition and return an object containing the same data.
        /// </summary>
        /// <param name="jsonValue">JSON string expressing the object.</param>
        /// <param name="useIsoDateFormat">if set to <c>true</c> [use iso date format].</param>
        /// <param name="includeDerivedTypes">if set to <c>true</c> [include derived types].</param>
        /// <param name="ignoreParsingDate">if set to <c>true</c> [ignore parsing date].</param>
        /// <typeparam name="T">Object containing complex data to be serialised.</typeparam>
        /// <returns>deserilaized object</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reusable method, required")]
        public static T ConvertFromJson<T>(string jsonValue, bool useIsoDateFormat = false, bool includeDerivedTypes = false, bool ignoreParsingDate = false)
        {
            if (!string.IsNullOrEmpty(jsonValue))
            {
                JsonSerializerSettings settings = new JsonSerializerSettings() { DateFormatHandling = DateFormatHandling.MicrosoftDateFormat };

                if (useIsoDateFormat)
                {
                    settings.DateFormatHandling = DateFormatHandling.IsoDateFormat;
                }

                if (includeDerivedTypes)
                {
                    settings.TypeNameHandling = TypeNameHandling.All;
                }

                if (ignoreParsingDate)
                {
                    settings.DateParseHandling = DateParseHandling.None;
                }

                return JsonConvert.DeserializeObject<T>(jsonValue, settings);
            }

            return default(T);
        }

        /// <summary>
        /// Check if the reference data is single dimensional, 2 dimensional or not an array
        /// </summary>
        public static short IsMultidimensionalArray(object data)
        {
            //returns:
            //  0 - Not an array
            //  1 - 1 dimensional array
            //  2 - Jagged array
            if (data != null)
            {
                if (data.GetType() == typeof(string))
                {
                    string strData = Convert.ToString(data, System.Globalization.CultureInfo.InvariantCulture);
                    if (!string.IsNullOrEmpty(strData) && IsJsonFormat(strData))
                    {
                        var dataDef = JsonConvert.DeserializeObject(strData);
                        if (dataDef != null)
                        {
                            if (dataDef.GetType() == typeof(Newtonsoft.Json.Linq.JArray))
                            {
                                var firstElement = (dataDef as Newtonsoft.Json.Linq.JArray).First;
                                if (firstElement != null && firstElement.Type == Newtonsoft.Json.Linq.JTokenType.Array && firstElement.HasValues)
                                {
                                    // if the first element in json array itself has array values, means it is multidimensional array
                                    return 2;
                                }
                                else
                                    return 1;
                            }
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Converts string to multidimensional array (jagged array)
        /// </summary>
        public static object ConvertToJaggedArray(string data)
        {
            return JsonConvert.DeserializeObject<object[][]>(data, new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.IsoDateFormat });
        }

        /// <summary>
        /// Converts given string to one dimensional array of objects
        /// </summary>
        public static object ConvertToOneDimensionalArray(string data)
        {
            return JsonConvert.DeserializeObject<object[]>(data, new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.IsoDateFormat });
        }

        /// <summary>
        /// Does the given string contain valid JSON?
        /// </summary>
        /// <param name="data">json to be checked.</param>
        /// <returns>true if the string is in json format.</returns>
        public static bool IsJsonFormat(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                return false;
            }
            //-and -parse strings that look like they could be JSON -otherwise would throw errors
            if (data.TrimStart().IndexOfAny(new[] { '[', '{' }) == 0)
            {
                try
                {
                    JToken.Parse(data);
                    return true;
                }
                catch (JsonReaderException)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Selects a value from json data with a JSONPath expression.
        /// </summary>
        /// <param name="data">The json data.</param>
        /// <param name="path">The JSONPath expression.</param>
        /// <returns>The value of the last token matched, as a string (json text for an object or array); null when nothing matches.</returns>
        public static string Select(string data, string path)
        {
            string toReturn = null;
            foreach (JToken token in JToken.Parse(data).SelectTokens(path))
            {
                toReturn = token is JValue ? Convert.ToString(((JValue)token).Value, System.Globalization.CultureInfo.InvariantCulture) : token.ToString(Formatting.None);
            }

            return toReturn;
        }

        /// <summary>
        /// Compare leftsideValue and rightsideValue. If both have a value then compare their json values to assure both are equals or not.
        /// </summary>
        /// <param name="leftsideValue">The leftsideValue.</param>
        /// <param name="rightsideValue">The rightsideValue.</param>
        /// <returns>
        /// true, if equals
        /// otherwise, false.
        ///  </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public static bool CompareComplexValues(dynamic leftsideValue, dynamic rightsideValue)
        {
            if (leftsideValue != null && rightsideValue != null)
            {
                var leftsideJsonValue = JsonConverter.ConvertToJson(leftsideValue);
                var rightsideJsonValue = JsonConverter.ConvertToJson(rightsideValue);
                return leftsideJsonValue.Equals(rightsideJsonValue);
            }
            return leftsideValue == rightsideValue;
        }
    }
}
