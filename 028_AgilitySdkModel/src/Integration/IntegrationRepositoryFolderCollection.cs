namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    using Cor = DalsaTix.Core.Model.Integration;

    /// <summary>
    /// Defines a collection of IntegrationRepositoryFolder Model objects.
    /// </summary>
    [CollectionDataContract(Name = "IntegrationRepositoryFolderCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationRepositoryFolderCollection : BaseCollection<IntegrationRepositoryFolder, Cor.IntegrationRepositoryFolder>
    {
        /// <summary>
        /// IntegrationRepositoryFolderCollection constructor.
        /// </summary>
        public IntegrationRepositoryFolderCollection()
        {
        }
    }
}
