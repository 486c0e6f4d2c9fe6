/*
 * Contract for storing one online learning folder id per project. Mappings can be added, updated,
 * deleted and read for one project, and all folder ids can be listed.
 */
using System.Collections.Generic;
using DalsaTix.Core.Model.Capture.Projects;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces
{
    internal interface IOnlineLearningStore : IDatabaseService
    {
        void AddOnlineLearningMapping(ProjectIdentity identity, string onlineLearningFolderId);
        void UpdateOnlineLearningMapping(ProjectIdentity identity, string onlineLearningFolderId);
        void DeleteOnlineLearningMapping(ProjectIdentity identity);
        string GetOnlineLearningFolderId(ProjectIdentity identity);
        List<string> GetOnlineLearningFolderIds();
    }
}
