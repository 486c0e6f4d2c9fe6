/*
 * Defines the DataLayer configuration section, whose Repositories element holds one Repository
 * entry per configured repository, exposed as a keyed collection.
 */
using System.Configuration;


namespace Galtarix.CEBPM.DataLayer.Configuration
{
    public class DataLayerConfiguration : ConfigurationSection
    {
        /// <summary>
        /// Public name of the section element.
        /// </summary>
        public const string SectionName = "DataLayer";

        private const string RepositoryElement = "Repository";
        private const string RepositoriesElement = "Repositories";

        [ConfigurationProperty(RepositoriesElement)]
        [ConfigurationCollection(typeof(DataLayerRepositoryCollection), AddItemName = RepositoryElement)]
        public DataLayerRepositoryCollection RepositoryCollection
        {
            get { return (DataLayerRepositoryCollection)base[RepositoriesElement]; }
        }

    }
}
