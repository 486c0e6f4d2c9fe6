namespace DalsaTix.Core.Model.Capture.Import
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using System.Linq;

    /// <summary>
    /// This represents the ImportConnectionCollection extension
    /// class of the ImportConnection Data Contract definition.
    /// </summary>
    [CollectionDataContract]
    public class ImportConnectionCollection : BaseCollection<ImportConnection>
    {
        /// <summary>
        /// Finds Active connectors for the import connection collection object
        /// </summary>
        /// <returns>Returns active ImportConnectionCollection object</returns>
        public ImportConnectionCollection FindActiveConnectors()
        {
            // A connector is returned only when it is valid and has at least one active source; a
            // connection with no active sources is skipped.
            ImportConnectionCollection connectorCollection = new ImportConnectionCollection();
            foreach (ImportConnection connection in this)
            {
                if (connection.IsValidConnector())
                {
                    ImportSourceCollection sources = connection.FindActiveSources();
                    if (sources != null && sources.Count > 0)
                    {
                        connectorCollection.Add(connection);
                    }
                }
            }

            return connectorCollection;
        }

        /// <summary>
        /// Adds import connections data from a cloned collection but ignore those
        /// already in the existing collection
        /// </summary>
        /// <param name="importConnections">List of import connections to be added in collection</param>
        public void AddUniqueData(ImportConnectionCollection importConnections)
        {
            // Identities are matched on Id, so an incoming connection with an Id already present
            // is skipped, including a duplicate inside importConnections itself.
            ArgumentValidator.ValidateForNotNull("importConnections", importConnections);

            foreach (var connection in importConnections)
            {
                if (!this.Any(item => item.Identity.Id == connection.Identity.Id))
                {
                    this.Add(connection);
                }
            }
        }
    }
}
