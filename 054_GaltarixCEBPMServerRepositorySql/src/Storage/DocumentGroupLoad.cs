/*
 * Builds a complete document group in two steps inside one logged activity. It first reads the
 * group shell for the requested identity and version, then loads the group's document types and
 * attaches them.
 */
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class DocumentGroupLoad
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();
        /// <summary>
        /// The private constructor leaves the static Load as the only way to use the class.
        /// </summary>
        private DocumentGroupLoad()
        {}

        public static DocumentGroup Load(
            DocumentGroupIdentity documentGroupIdentity,
            RequestedVersion requestedVersion
        )
        {
            var documentGroupAccessor = new DocumentGroupDatabaseAccessor();
            var documentTypeAccessor = new DocumentTypeAccessor();
            using (Log.StartNewActivity(@"Loading document group {0}/{1:F3}.", documentGroupIdentity.Id, documentGroupIdentity.Version))
            {
                var result = documentGroupAccessor.LoadDocumentGroupShell(
                    documentGroupIdentity,
                    requestedVersion
                );
                // The types are looked up by the shell's own Identity, not by the identity passed
                // in.
                result.DocumentTypes = documentTypeAccessor.LoadDocumentTypes(
                    result.Identity
                );
                return result;
            }
        }
    }
}
