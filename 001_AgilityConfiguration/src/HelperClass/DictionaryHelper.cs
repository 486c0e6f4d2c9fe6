using Agility.Configuration.DataModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Agility.Configuration.HelperClass
{
    /// <summary>
    /// Dictionary helper class
    /// </summary>
    public static class DictionaryHelper
    {
        /// <summary>
        /// Converts to dictionary.
        /// </summary>
        /// <param name="source">Source object.</param>
        /// <returns>Dictionary.</returns>
        public static IDictionary<string, string> ConvertToDictionary(object source)
        {
            // A null source yields an empty dictionary instead of an exception.
            Dictionary<string, string> returnDictionary = new Dictionary<string, string>();
            if (source != null)
            {
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(source))
                {
                    AddPropertyToDictionary(property, source, returnDictionary);
                }
            }

            return returnDictionary;
        }

        /// <summary>
        /// Adds the property to dictionary.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="source">The source.</param>
        /// <param name="dictionary">The dictionary.</param>
        private static void AddPropertyToDictionary(PropertyDescriptor property, object source, Dictionary<string, string> dictionary)
        {
            string returnValue = string.Empty;
            // DatabaseEntity properties are matched by full type name, so renaming or moving that
            // type makes them fall through to plain string conversion.
            if (property.PropertyType.FullName == "Agility.Configuration.DataModel.DatabaseEntity")
            {
                // A null DatabaseEntity property value throws NullReferenceException on the
                // DatabaseName check.
                DatabaseEntity value = (DatabaseEntity)property.GetValue(source);
                // An entity with no database name is written as an empty string, so the key is
                // still present in the dictionary.
                if (!string.IsNullOrEmpty(value.DatabaseName))
                {
                    returnValue = Convert.ToString(value.ToString());
                }
            }
            else
            {
                // Invariant culture keeps numbers and booleans in a culture-neutral form in the
                // config, such as "True" and "1.5"; a null value becomes an empty string.
                returnValue = Convert.ToString(property.GetValue(source), CultureInfo.InvariantCulture);
            }

            // Add throws ArgumentException if two properties map to the same config key, for
            // example a property named "Main" alongside one named "MainDBConnectionString".
            dictionary.Add(GetConfigKeyName(property.Name), returnValue);
        }

        /// <summary>
        /// Gets the config file key name from UI
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Key Name.</returns>
        private static string GetConfigKeyName(string propertyName)
        {
            // Maps UI property names to config keys; for example "FinishedJobs" becomes
            // "ArchiveDBConnectionString", and any name not listed is used unchanged as the key.
            // Names that differ from their key only by case are listed too: Mono's appSettings
            // lookup is case-sensitive.
            switch (propertyName)
            {
                case "BaseAddress":
                    return Constants.BaseAddress;
                case "Main":
                    return Constants.Main;
                case "Audit":
                    return Constants.Audit;
                case "FinishedJobs":
                    return Constants.FinishedJobs;
                case "ProcessIntelligence":
                    return Constants.ProcessIntelligence;
                case "ReportingAnalytics":
                    return Constants.ReportingAnalytics;
                case "ReportingStaging":
                    return Constants.ReportingStaging;
                case "Simulator":
                    return Constants.Simulator;
                case "SendMailUserName":
                    return Constants.SendMailUserName;
                case "CoreworkerIntervalInSeconds":
                    return Constants.CoreWorkerIntervalInSeconds;
                case "CoreworkerWorkQueueSize":
                    return Constants.CoreWorkerWorkQueueSize;
                case "CoreworkerActivityOrder":
                    return Constants.CoreWorkerActivityOrder;
                default:
                    return propertyName;
            }
        }
    }
}
