/*
 * Builds a tree-shaped validation summary of a folder from its data-layer folder. The constructor
 * collects one document type identity per loaded document, builds a child summary for each loaded
 * subfolder with the same activity and load options, and records the document count, the
 * review-valid flag and the chain of ancestor ids. ToString turns that tree into one string by
 * calling each child summary's own ToString.
 */
using System.Collections;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using DataLayer.Api;
    using Logging;

    public class FolderValidationSummary : Folder
    {
        #region Properties

        public Stream ValidationResults { get; set; }

        public FolderType FolderType { get; set; }

        public IEnumerable<DocTypeIdentity> DocumentTypes { get; set; }

        public int NoOfDocuments { get; set; }

        public IEnumerable<FolderValidationSummary> FolderValidationSummaries { get; set; }

        public IFolder DataLayerFolder { get; set; }

        public string TextValidationResults;

        public Stack<string> ParentIds;

        #endregion

        /// <summary>
        /// Documents and Folders, read below, come from the base class constructor, which runs
        /// first with the same load options, so what is summarised depends on what the base loaded.
        /// </summary>
        public FolderValidationSummary(IFolder dlFolder, ActivityType activity, FolderLoadOptions loadOptions)
            : base(dlFolder, activity, true, loadOptions)
        {
            // common code to set base attributes
            FolderType = base.Type;

            Logger logger = Logging.Logger.GetInstance();
            List<DocTypeIdentity> docTypes = new List<DocTypeIdentity>();
            List<FolderValidationSummary> folderSummaries = new List<FolderValidationSummary>();

            if (logger.IsDebug())
                logger.LogDebug("FolderValidationSummary: folderId=" + dlFolder.Id + " : loadOptions=" + loadOptions);

            // collect the document types of Child Documents OR All Documents
            if (loadOptions.HasFlag(FolderLoadOptions.ChildDocs) || loadOptions.HasFlag(FolderLoadOptions.AllDocs))
            {
                if (logger.IsDebug()) logger.LogDebug("FolderValidationSummary: numDocs=" + Documents.Count);
                // Types are collected only when ChildDocs or AllDocs is set; otherwise
                // DocumentTypes stays an empty list, not null. Duplicates are kept, so two
                // documents of one type give two entries.
                foreach (Document document in Documents)
                {
                    if (logger.IsDebug()) logger.LogDebug("FolderValidationSummary: docId=" + document.Id + " : doc.Type=" + document.Type);
                    DocTypeIdentity docTypeIdentity = new DocTypeIdentity(document.Type);
                    docTypes.Add(docTypeIdentity);
                }
            }

            // add summaries of Subfolders
            if (loadOptions.HasFlag(FolderLoadOptions.AllSubfolders))
            {
                if (logger.IsDebug()) logger.LogDebug("FolderValidationSummary: numSubfolders=" + Folders.Count);
                foreach (Folder tmpSubFolder in Folders)
                {
                    if (logger.IsDebug()) logger.LogDebug("FolderValidationSummary: folderId=" + tmpSubFolder.Id);
                    // The same loadOptions are passed down, so with AllSubfolders set this
                    // recursion covers the whole loaded subtree, one constructor call per nesting
                    // level.
                    FolderValidationSummary retrieveResult = new FolderValidationSummary(tmpSubFolder.DataLayerFolder, activity, loadOptions);
                    folderSummaries.Add(retrieveResult);
                }
            }

            DocumentTypes = docTypes;
            // Taken from dlFolder.Documents rather than from the loaded Documents list, so it can
            // be nonzero while DocumentTypes is empty, for example when neither document flag is
            // set.
            NoOfDocuments = dlFolder.Documents.Count;
            FolderValidationSummaries = folderSummaries;
            ReviewValid = dlFolder.ReviewValid;

            ParentIds = new Stack<string>();
            IFolder tmpParentFolder = dlFolder.ParentFolder;
            // Walks up from the nearest parent until ParentFolder is null. For root R > A > this
            // folder it pushes A then R, so Pop returns R first. A root folder gets an empty
            // stack.
            while (null != tmpParentFolder)
            {
                ParentIds.Push(tmpParentFolder.Id);
                tmpParentFolder = tmpParentFolder.ParentFolder;
            }
            DataLayerFolder = dlFolder;
        }

        public override string ToString()
        {
            // Both collections must be non-null here, as the constructor leaves them, because the
            // List copies are built from them.
            List<DocTypeIdentity> identities = new List<DocTypeIdentity>(DocumentTypes);
            List<FolderValidationSummary> summaries = new List<FolderValidationSummary>(FolderValidationSummaries);
            StringBuilder sb = new StringBuilder().Append("FolderId=").Append(Id)
                .Append(", FolderType=").Append(FolderType)
                .Append(", DocumentTypes(").Append(identities.Count).Append(")=");
            for (int i = 0; i < identities.Count; i++)
            {
                // Each entry starts with its own comma, so two types print as
                // "DocumentTypes(2)=,docType[0]=X,docType[1]=Y".
                sb.Append(",docType[").Append(i).Append("]=").Append(identities[i]);
            }

            sb.Append(", SubfolderSummaries(").Append(summaries.Count).Append(")");
            for (int i = 0; i < summaries.Count; i++)
            {
                // Appending a child summary calls its ToString, so the string grows with the
                // entire subfolder tree.
                sb.Append(",subfolder[").Append(i).Append("]=").Append(summaries[i]);
            }

            return sb.ToString();
        }
    }
}
