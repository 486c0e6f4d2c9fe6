/*
 * Each method captures its argument and returns a Func that builds the text only when called.
 * Listing costs are therefore paid only if a verbose message is actually written, and a deferred
 * sequence is enumerated at that moment, not at capture. Lists put one printed entry per line, and
 * a null list, item or identity prints "(null)" instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Diagnostics
{
    /// <summary>
    /// Texts for verbose log messages, built only when the message is written (see
    /// Logger.LogVerboseFunc): one object per line, as Converter.PrettyPrintInfo prints it.
    /// </summary>
    internal static class LazyPrint
    {
        /// <summary>
        /// A Func, so a line break can be passed wherever the other lazy texts go.
        /// </summary>
        public static readonly Func<string> NewLine = () => Environment.NewLine;

        public static Func<string> ListClassificationGroupIdentities(IEnumerable<ClassificationGroupIdentity> identities)
        {
            // Identities are printed through the name, id and version overload of PrettyPrintInfo;
            // the document type, document and project lists pass PrettyPrintInfo's overload for
            // the item itself.
            return () => List(identities, identity => Converter.PrettyPrintInfo(identity.Name, identity.Id, identity.Version));
        }

        public static Func<string> ListDocumentGroupIdentities(IEnumerable<DocumentGroupIdentity> identities)
        {
            return () => List(identities, identity => Converter.PrettyPrintInfo(identity.Name, identity.Id, identity.Version));
        }

        public static Func<string> ListDocumentTypeIdentities(IEnumerable<DocumentTypeIdentity> identities)
        {
            return () => List(identities, Converter.PrettyPrintInfo);
        }

        public static Func<string> ListDocumentTypes(IEnumerable<DocumentType> documentTypes)
        {
            return () => List(documentTypes, Converter.PrettyPrintInfo);
        }

        public static Func<string> ListFolderTypeIdentities(IEnumerable<FolderTypeIdentity> identities)
        {
            return () => List(identities, identity => Converter.PrettyPrintInfo(identity.Name, identity.Id, identity.Version));
        }

        public static Func<string> ListProjectInfos(IEnumerable<ProjectInfo> projectInfos)
        {
            return () => List(projectInfos, Converter.PrettyPrintInfo);
        }

        public static Func<string> PrintDocumentGroupInfo(DocumentGroupIdentity identity)
        {
            return () => identity == null ? "(null)" : Converter.PrettyPrintInfo(identity.Name, identity.Id, identity.Version);
        }

        private static string List<T>(IEnumerable<T> items, Func<T, string> print)
        {
            // For example, items a, null and b give a's text, "(null)" and b's text on three
            // lines; an empty sequence gives an empty string.
            return items == null
                ? "(null)"
                : string.Join(Environment.NewLine, items.Select(item => item == null ? "(null)" : print(item)));
        }
    }
}
