using Galtarix.CEBPM.Server.Repository.ProjectManager;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    /// <summary>
    /// Used to create instances of abstracted objects in SqlCommonProvider dll.
    /// </summary>
    internal static class Factory
    {
        /// <summary>
        /// A null configSet is passed through unchanged to KttProjectManager.CreateFromXml.
        /// </summary>
        public static IProjectManager CreateProjectManager(string xml, string configSet = null)
        {
            return KttProjectManager.CreateFromXml(xml, configSet);
        }

        public static IGroupSynchronizer CreateGroupSynchronizer()
        {
            return new GroupSynchronizer();
        }
    }
}
