/*
 * Configuration collection of PropertyConfig elements, keyed by each element's Name.
 */
using System;
using System.Configuration;

namespace Galtarix.CEBPM.DataLayer.Configuration
{
   public class PropertiesCollection: GenericConfigCollection<PropertyConfig>
   {
      protected override Object GetElementKey(ConfigurationElement element)
      {
         return ((PropertyConfig)element).Name;
      }
   }
}
