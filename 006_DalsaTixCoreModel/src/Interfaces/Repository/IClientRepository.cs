using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Exposes all methods necessary for perfroming client operations
    /// </summary>
    public interface IClientRepository
    {
        /// <summary>
        /// To test the audit logging
        /// </summary>
        void DoWork();

        /// <summary>
        /// Retrieves modules by applying persona filter
        /// </summary>
        /// <param name="clientType">type of client</param>
        /// <param name="personaInfo">Information of the persona</param>
        /// <returns>Module Information</returns>
        ModuleInfoCollection RetrieveModules(ClientPlatform clientType, PersonaInfo personaInfo);

        /// <summary>
        /// Retrieves modules by applying persona filter
        /// </summary>
        /// <param name="clientType">type of client</param>
        /// <returns>Module Information</returns>
        ModuleInfoCollection RetrieveModules(ClientPlatform clientType);
    }
}
