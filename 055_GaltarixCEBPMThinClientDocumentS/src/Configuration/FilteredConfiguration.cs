using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Configuration
{
    /// <summary>
    /// Which entities and operations a feature such as the performance logger applies to, read
    /// from the application settings "key.EntityOption", "key.ValidateOption" and
    /// "key.BatchEditOption" (flag names, e.g. "Folder, Document").
    /// </summary>
    internal class FilteredConfiguration
    {
        internal EntityOption EntityOption { get; private set; }

        internal ValidateOption ValidateOption { get; private set; }

        internal BatchEditOption BatchEditOption { get; private set; }

        /// <summary>
        /// Returns null when none of the three settings of the key is set.
        /// </summary>
        internal static FilteredConfiguration GetConfiguration(string key)
        {
            var entity = System.Configuration.ConfigurationManager.AppSettings[key + ".EntityOption"];
            var validate = System.Configuration.ConfigurationManager.AppSettings[key + ".ValidateOption"];
            var batchEdit = System.Configuration.ConfigurationManager.AppSettings[key + ".BatchEditOption"];
            if (entity == null && validate == null && batchEdit == null)
            {
                return null;
            }

            return new FilteredConfiguration
            {
                EntityOption = Parse(entity, EntityOption.None),
                ValidateOption = Parse(validate, ValidateOption.None),
                BatchEditOption = Parse(batchEdit, BatchEditOption.None)
            };
        }

        private static T Parse<T>(string value, T defaultValue) where T : struct
        {
            T result;
            return Enum.TryParse(value, true, out result) ? result : defaultValue;
        }
    }
}
