/*
 * Contract for loading project data: a definition under a version rule, stored sizes for several
 * projects, and the project folder stream.
 */
using System.Collections.ObjectModel;
using System.IO;
using DalsaTix.Core.Model.Capture.Projects;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces
{
    internal interface IProjectDatabaseAccessor : IDatabaseService
    {
        /// <summary>
        /// getProjectFile states whether the project file is loaded with the definition.
        /// </summary>
        ProjectDefinition LoadProjectDefinition(DalsaTix.Core.Model.Resources.ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity, bool getProjectFile, RequestedVersion requestedVersion);
        Collection<long> GetProjectSizes(System.Collections.Generic.List<ProjectIdentity> projectIdsList);
        Stream LoadProjectFolder(ProjectIdentity projectIdentity);
    }
}
