/*
 * Builds lists for client code: module lists for a client platform, optionally narrowed by
 * persona, fetched from the client repository under a suppressed transaction scope, and document
 * and folder type summaries read through a CaptureConfigurationReader. The summary methods walk
 * the input identities in order and add one summary per identity that resolves. One fixed id per
 * kind is never looked up and gets a localized placeholder name instead. The system field group is
 * appended to every summary. The ForProcess variants turn one specific UserException code into an
 * entry named with the localized TypeDeleted text and let other errors propagate, and a null input
 * collection yields null rather than an empty list.
 */
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using Agility.Common;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Client
{
    /// <summary>
    /// CA1506 is suppressed for this class; it holds no fields, and each method creates its own
    /// repository or CaptureConfigurationReader.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is Ok")]
    public class ClientReader
    {
        /// <summary>
        /// The list is assigned inside the scope and returned after the scope has been disposed; if
        /// the repository throws, the exception leaves and nothing is returned.
        /// </summary>
        public ModuleInfoCollection RetrieveModules(ClientPlatform clientType)
        {
            ModuleInfoCollection list = null;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                list = RepositoryFactory.CreateClientRepository().RetrieveModules(clientType);
                scope.Complete();
            }
            return list;
        }

        /// <summary>
        /// Persona overload: the persona is forwarded with the platform, and the repository does
        /// any narrowing.
        /// </summary>
        public ModuleInfoCollection RetrieveModules(ClientPlatform clientType, PersonaInfo personaInfo)
        {
            ModuleInfoCollection list = null;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                list = RepositoryFactory.CreateClientRepository().RetrieveModules(clientType, personaInfo);
                scope.Complete();
            }
            return list;
        }

        /// <summary>
        /// Null input returns null, and empty input returns an empty collection. Identities are
        /// handled in input order with duplicates kept, so when no lookup throws, the output lines
        /// up one-to-one with the input.
        /// </summary>
        public DocumentTypeSummary2Collection GetDocumentTypes2(DocumentTypeIdentityCollection documentTypes)
        {
            DocumentTypeSummary2Collection list = null;
            // One reader is created per call, even when the input is null, and reused for every
            // identity in the loop.
            CaptureConfigurationReader reader = new CaptureConfigurationReader();

            if (documentTypes != null)
            {
                list = new DocumentTypeSummary2Collection();
                foreach (DocumentTypeIdentity documentTypeId in documentTypes)
                {
                    DocumentTypeSummary2 documentType = new DocumentTypeSummary2();

                    // This id is never looked up; its summary gets the localized NameDTMissing
                    // name and the system field group as its only group.
                    if (documentTypeId.Id == "298D0A0CFE2342A4BB66E240E9E2967D")
                    {
                        documentType.Id = "298D0A0CFE2342A4BB66E240E9E2967D";
                        documentType.Name = Strings.GetString(StringName.NameDTMissing);
                        documentType.FieldGroups = new FieldGroupCollection();
                        documentType.FieldGroups.Add(CaptureConfigurationConstants.GetDocumentTypeSystemFieldGroup());
                    }
                    else
                    {
                        // Any exception from this lookup leaves the method, unlike in
                        // GetDocumentTypesForProcess, and the partly built list is lost.
                        DocumentType theDocumentType = reader.GetDocumentType(documentTypeId);
                        documentType.Id = theDocumentType.Identity.Id;
                        documentType.Name = theDocumentType.Identity.Name;
                        documentType.FieldGroups = new FieldGroupCollection();
                        // The summary takes the looked-up type's FieldGroups, and the next line
                        // appends the system group after the type's own groups.
                        documentType.FieldGroups = theDocumentType.FieldGroups;
                        documentType.FieldGroups.Add(CaptureConfigurationConstants.GetDocumentTypeSystemFieldGroup());
                    }
                    list.Add(documentType);
                }
            }
            return list;
        }

        /// <summary>
        /// Same flow as GetDocumentTypes2 with two differences: an empty looked-up name becomes
        /// "RootDocumentType", and one UserException code yields a placeholder entry instead of
        /// failing.
        /// </summary>
        public DocumentTypeSummary2Collection GetDocumentTypesForProcess(DocumentTypeIdentityCollection documentTypes)
        {
            DocumentTypeSummary2Collection list = null;
            CaptureConfigurationReader reader = new CaptureConfigurationReader();

            if (documentTypes != null)
            {
                list = new DocumentTypeSummary2Collection();
                foreach (DocumentTypeIdentity documentTypeId in documentTypes)
                {
                    DocumentTypeSummary2 documentType = new DocumentTypeSummary2();

                    if (documentTypeId.Id == "298D0A0CFE2342A4BB66E240E9E2967D")
                    {
                        documentType.Id = "298D0A0CFE2342A4BB66E240E9E2967D";
                        documentType.Name = Strings.GetString(StringName.NameDTMissing);
                        documentType.FieldGroups = new FieldGroupCollection();
                        documentType.FieldGroups.Add(CaptureConfigurationConstants.GetDocumentTypeSystemFieldGroup());
                    }
                    else
                    {
                        try
                        {
                            DocumentType theDocumentType = reader.GetDocumentType(documentTypeId);
                            documentType.Id = theDocumentType.Identity.Id;
                            documentType.Name = theDocumentType.Identity.Name;
                            // A null or empty name is replaced, so a successful lookup always
                            // gives a non-empty name here.
                            if (string.IsNullOrEmpty(documentType.Name))
                            {
                                documentType.Name = "RootDocumentType";
                            }
                            documentType.FieldGroups = new FieldGroupCollection();
                            documentType.FieldGroups = theDocumentType.FieldGroups;
                            documentType.FieldGroups.Add(CaptureConfigurationConstants.GetDocumentTypeSystemFieldGroup());
                        }
                        catch (UserException retrieveException)
                        {
                            // Only this error code is turned into a "deleted" entry; other
                            // UserExceptions are rethrown.
                            if ((int)retrieveException.ErrorCode == -2147199536)
                            {
                                // The placeholder keeps the requested id, so it can still be
                                // matched to its input, and uses the localized TypeDeleted name
                                // with only the system field group.
                                documentType.Id = documentTypeId.Id;
                                documentType.Name = Strings.GetString(StringName.TypeDeleted);
                                documentType.FieldGroups = new FieldGroupCollection();
                                documentType.FieldGroups.Add(CaptureConfigurationConstants.GetDocumentTypeSystemFieldGroup());
                            }
                            else
                            {
                                // A bare throw keeps the original stack trace; the remaining
                                // identities are not processed and the partial list is discarded.
                                throw;
                            }
                        }
                    }
                    // An entry is added for every input id whose read succeeded or hit the
                    // deleted code.
                    list.Add(documentType);
                }
            }
            return list;
        }

        /// <summary>
        /// Folder counterpart of GetDocumentTypes2 that also sets IsRootFolder: true for the fixed
        /// id and for looked-up types with no ParentFolderType, false otherwise; lookup exceptions
        /// propagate.
        /// </summary>
        public FolderTypeSummary2Collection GetFolderTypes(FolderTypeIdentityCollection folderTypes)
        {
            FolderTypeSummary2Collection list = null;
            CaptureConfigurationReader reader = new CaptureConfigurationReader();

            if (folderTypes != null)
            {
                list = new FolderTypeSummary2Collection();
                foreach (FolderTypeIdentity folderTypeId in folderTypes)
                {
                    FolderTypeSummary2 folderType = new FolderTypeSummary2();

                    // This id is never looked up; it gets the localized NameFTMissing name and
                    // only the system field group, and is marked as a root folder.
                    if (folderTypeId.Id == "0BA56967F1FC42EC89758D4674149019")
                    {
                        folderType.Id = "0BA56967F1FC42EC89758D4674149019";
                        folderType.Name = Strings.GetString(StringName.NameFTMissing);
                        folderType.FieldGroups = new FieldGroupCollection();
                        folderType.FieldGroups.Add(CaptureConfigurationConstants.GetFolderTypeSystemFieldGroup());
                        folderType.IsRootFolder = true;
                    }
                    else
                    {
                        FolderType theFolderType = reader.GetFolderType(folderTypeId);
                        folderType.Id = theFolderType.Identity.Id;
                        folderType.Name = theFolderType.Identity.Name;
                        folderType.FieldGroups = theFolderType.FieldGroups;
                        folderType.FieldGroups.Add(CaptureConfigurationConstants.GetFolderTypeSystemFieldGroup());
                        // Starts as root and is cleared only when a parent folder type exists. For
                        // example, a type whose ParentFolderType is set ends up with IsRootFolder
                        // false.
                        folderType.IsRootFolder = true;
                        if (theFolderType.ParentFolderType != null)
                        {
                            folderType.IsRootFolder = false;
                        }
                    }
                    list.Add(folderType);
                }
            }
            return list;
        }

        /// <summary>
        /// Folder counterpart of GetDocumentTypesForProcess, but it never assigns IsRootFolder, so
        /// every summary keeps FolderTypeSummary2's initial value, and it does not replace empty
        /// names.
        /// </summary>
        public FolderTypeSummary2Collection GetFolderTypesForProcess(FolderTypeIdentityCollection folderTypes)
        {
            FolderTypeSummary2Collection list = null;
            CaptureConfigurationReader reader = new CaptureConfigurationReader();
            if (folderTypes != null)
            {
                list = new FolderTypeSummary2Collection();
                foreach (FolderTypeIdentity folderTypeId in folderTypes)
                {
                    FolderTypeSummary2 folderType = new FolderTypeSummary2();

                    // Same fixed id as in GetFolderTypes, but here IsRootFolder is not set.
                    if (folderTypeId.Id == "0BA56967F1FC42EC89758D4674149019")
                    {
                        folderType.Id = "0BA56967F1FC42EC89758D4674149019";
                        folderType.Name = Strings.GetString(StringName.NameFTMissing);
                        folderType.FieldGroups = new FieldGroupCollection();
                        folderType.FieldGroups.Add(CaptureConfigurationConstants.GetFolderTypeSystemFieldGroup());
                    }
                    else
                    {
                        try
                        {
                            FolderType theFolderType = reader.GetFolderType(folderTypeId);
                            folderType.Id = theFolderType.Identity.Id;
                            folderType.Name = theFolderType.Identity.Name;
                            folderType.FieldGroups = theFolderType.FieldGroups;
                            folderType.FieldGroups.Add(CaptureConfigurationConstants.GetFolderTypeSystemFieldGroup());
                        }
                        catch (UserException retrieveException)
                        {
                            // Only this code produces a "deleted" entry; other UserExceptions are
                            // rethrown.
                            if ((int)retrieveException.ErrorCode == -2147199511)
                            {
                                // The placeholder keeps the requested id and uses the localized
                                // TypeDeleted name; the error code checked here differs from the
                                // one in GetDocumentTypesForProcess.
                                folderType.Id = folderTypeId.Id;
                                folderType.Name = Strings.GetString(StringName.TypeDeleted);
                                folderType.FieldGroups = new FieldGroupCollection();
                                folderType.FieldGroups.Add(CaptureConfigurationConstants.GetFolderTypeSystemFieldGroup());
                            }
                            else
                            {
                                // Any other UserException code stops the loop and reaches the
                                // caller with its stack trace intact.
                                throw;
                            }
                        }
                    }
                    list.Add(folderType);
                }
            }
            return list;
        }
    }

    public class ClientWriter
    {
    }
}
