/*
 * Collection of repository entries keyed by each entry's Id, so entries are matched and looked up
 * by Id.
 */
using System.Configuration;

namespace Galtarix.CEBPM.DataLayer.Configuration
{
    public class DataLayerRepositoryCollection :
        GenericConfigCollection<DataLayerRepository>
    {
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((DataLayerRepository)element).Id;
        }
    }
}
