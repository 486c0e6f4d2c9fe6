using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [CollectionDataContract]
    public class IntegrationSiteSettingCollection : BaseCollection<IntegrationSiteSetting>
    {
        /// <summary>
        /// Sets the value of the setting of the given name (ignoring case); adds the setting when
        /// the collection has none of that name.
        /// </summary>
        public void UpdateSettingValue(string name, string value)
        {
            IntegrationSiteSetting setting = this.Find(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase));
            if (setting == null)
            {
                this.Add(new IntegrationSiteSetting { Name = name, Value = value });
            }
            else
            {
                setting.Value = value;
            }
        }
    }
}
