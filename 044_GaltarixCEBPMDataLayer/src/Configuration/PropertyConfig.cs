/*
 * Declares a configuration element holding one name and value pair, where the name is required and
 * serves as the element's key.
 */
using System.Configuration;

namespace Galtarix.CEBPM.DataLayer.Configuration
{
    /// <summary>
    /// A free-form Property entry (name and value) of a blob storage configuration.
    /// </summary>
    public class PropertyConfig : ConfigurationElement
    {
        private const string NameAttribute = "Name";
        private const string ValueAttribute = "Value";

        [ConfigurationProperty(NameAttribute, IsKey = true, IsRequired = true)]
        public string Name
        {
            get { return (string)base[NameAttribute]; }
            set { base[NameAttribute] = value; }
        }

        [ConfigurationProperty(ValueAttribute)]
        public string Value
        {
            get { return (string)base[ValueAttribute]; }
            set { base[ValueAttribute] = value; }
        }
    }
}
