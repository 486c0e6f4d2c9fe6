/*
 * Defines a fixed project id and version value, and an extension that tells whether a project
 * identity's id is exactly that fixed id.
 */
namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    static class Common
    {
        public const string DefaultProjectId = "866731FB0855416F8791BFE69057E3DD";
        public const double DefaultProjectVersion = -1;

        public static bool IsDefaultProject(this DalsaTix.Core.Model.Capture.Projects.ProjectIdentity projectIdentity)
        {
            return projectIdentity.Id == DefaultProjectId;
        }
    }
}
