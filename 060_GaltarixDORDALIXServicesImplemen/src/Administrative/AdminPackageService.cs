/*
 * Handles admin-console operations on packages, which are stored records whose associations XML
 * holds the global IDs of chosen destinations and shortcuts. The read and write methods go through
 * the package DAO, mostly inside a culture scope, and the write methods also run inside a
 * transaction context. Importing takes two calls. Upload parses a multipart zip, stores it in
 * temporary blob storage, and returns its blob path plus the package data, destinations and
 * shortcuts found inside. Import reads that blob back, restores only the items the client selected
 * under the requested import mode, copies custom icons, and deletes the blob. Export builds the
 * same zip layout in memory and deletes the exported package afterwards when its name carries the
 * scratch prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml;
using System.ServiceModel.Web;
using System.IO.Compression;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Activation;
using System.ComponentModel;
using System.Drawing;

using Galtarix.Common.DataStorage;
using Galtarix.Common.Destinations;
using Galtarix.Common.Logging;
using Galtarix.Common.Security;

using Galtarix.DORDALIX.DataManager;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.Destinations.Coordinator;
using Galtarix.DORDALIX.Services.Contracts;
using Galtarix.DORDALIX.Services.Contracts.Administrative;
using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
using Galtarix.DORDALIX.Services.Implementation.Helper;
using Galtarix.DORDALIX.Utils.Error;
using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.DataModel.WCF.Content;
using Galtarix.DORDALIX.Services.Implementation.Resources;

namespace Galtarix.DORDALIX.Services.Implementation.Administrative
{
    /// <summary>
    /// Web services that are responsible for handling all the administration interface calls.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class AdminPackageService : RestHtmlServiceBase, IAdminPackageService
    {
        #region Private Memebers
        
        /// <summary>
        /// One logger shared by every instance; it records upload, import and export failures and
        /// skipped import items.
        /// </summary>
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(AdminPackageService));

        /// <summary>
        /// Name prefix that marks a scratch package. Create gives it to packages saved with a blank
        /// name, GetAll hides packages whose name starts with it, and Export deletes such a package
        /// after writing the archive.
        /// </summary>
        private const string TEMP_PACKAGE_PREFIX = "[TEMP]";

        #endregion

        #region Public Service Interface Implementation

        /// <summary>
        /// Gets all packages.
        /// </summary>
        /// <returns>A list of all packages.</returns>
        public AdminObjectListResponse<AdminPackage> GetAll()
        {
            // The scope returned by AdminConsoleService.PushCulture is held for the whole call and
            // disposed when the method returns, including when it throws.
            using (AdminConsoleService.PushCulture())
            {
                IPackageDAO dao = DAOClassFactory.DefaultClassFactory.GetPackageDAO();
                // The DAO returns packages sorted by name, and the Where keeps that order while
                // dropping scratch packages. A package named "[TEMP]abc" never appears in this
                // list.
                var response = new AdminObjectListResponse<AdminPackage>
                {
                    AdminObjects = AdminPackageHelper.Instance.Convert
                        (dao.GetAllOrderByName().Where(p => !p.Name.StartsWith(TEMP_PACKAGE_PREFIX)))
                };

                return response;
            }
        }

        /// <summary>
        /// Returns a package based on the given identifier.
        /// </summary>
        /// <param name="id">Package ID.</param>
        /// <returns>Package found for the given ID.</returns>
        public Galtarix.DORDALIX.DataModel.Common.Setup.Package GetFromPackageID(Guid id)
        {
            // Returns the stored model object directly, not an AdminPackage view. It runs without
            // a culture scope or transaction context.
            IPackageDAO dao = DAOClassFactory.DefaultClassFactory.GetPackageDAO();
            return dao.Get(id);
        }

        /// <summary>
        /// Creates a new package.
        /// </summary>
        /// <param name="request">Request object.</param>
        /// <returns>Response object containing the created package.</returns>
        public AdminObjectCreateResponse<AdminPackage> Create(AdminPackageCreateRequest request)
        {
            // The culture scope wraps the transaction, so both stay active for the conversions and
            // DAO calls below.
            using (AdminConsoleService.PushCulture())
            {
                // The transaction is committed only after the insert or merge succeeds. An
                // exception thrown before that point skips Commit and leaves the method through
                // the using blocks.
                using (ITransactionContext tc = TransactionContextFactory.CreateTransactionContext())
                {
                    // Trimming happens before conversion, so "  Sales  " is stored as "Sales" and
                    // an all-space name becomes empty, which sends it into the scratch-name branch
                    // below. The associations XML built next keeps only the GlobalID strings of
                    // the requested destinations and shortcuts, not the objects themselves.
                    request.AdminObject.Name = request.AdminObject.Name.Trim();
                    Galtarix.DORDALIX.DataModel.Common.Setup.Package package = AdminPackageHelper.Instance.Convert(request.AdminObject);
                    IPackageDAO dao = DAOClassFactory.DefaultClassFactory.GetPackageDAO();

                    package.AssociationsXml = new PackageAssociationsXml
                    {
                        AssociatedDestinations = AdminDestinationHelper.Instance.Convert(request.AssociatedDestinations).Select(dest => dest.GlobalID.ToString()).ToList(),
                        AssociatedShortcuts = AdminShortcutHelper.Instance.Convert(request.AssociatedShortcuts).Select(dest => dest.GlobalID.ToString()).ToList()
                    };

                    // A blank name becomes the prefix followed by the value GetCookie returns.
                    // Every create made with the same cookie value therefore targets the same
                    // scratch package name.
                    if (string.IsNullOrWhiteSpace(package.Name))
                    {
                        package.Name = TEMP_PACKAGE_PREFIX + GetCookie("DORDALIX_AUTH_ADMIN");
                    }

                    // Scratch names are upserted. If a package with the same name exists, its
                    // GlobalID and Version are copied onto the new data so that UpdateWithMerge
                    // overwrites that record, and otherwise the package is inserted. Any other
                    // name is always inserted. A user-typed name that begins with "[TEMP]" also
                    // takes the upsert path.
                    if (package.Name.StartsWith(TEMP_PACKAGE_PREFIX))
                    {
                        Galtarix.DORDALIX.DataModel.Common.Setup.Package existingPackage = dao.GetByName(package.Name);
                        if (existingPackage != null)
                        {
                            package.GlobalID = existingPackage.GlobalID;
                            package.Version = existingPackage.Version;
                            package = dao.UpdateWithMerge(package);
                        }
                        else
                        {
                            package = dao.Insert(package);
                        }
                    }
                    else
                    {
                        package = dao.Insert(package);
                    }

                    // Commit runs before the response is built, and the response converts the
                    // object returned by the DAO call, not the request data.
                    tc.Commit();

                    var response = new AdminObjectCreateResponse<AdminPackage>
                    {
                        AdminObject = AdminPackageHelper.Instance.Convert(package)
                    };

                    return response;
                }
            }
        }

        /// <summary>
        /// Reads package.
        /// </summary>
        /// <param name="id">Identifier to read.</param>
        /// <returns>Package info response.</returns>
        public AdminPackageInfoResponse Read(string id)
        {
            // Read fills the package view and, for both destinations and shortcuts, an associated
            // list and an available list for the editor.
            using (AdminConsoleService.PushCulture())
            {
                IPackageDAO dao = DAOClassFactory.DefaultClassFactory.GetPackageDAO();
                Galtarix.DORDALIX.DataModel.Common.Setup.Package package = dao.Get(id);

                // An unknown id stops the read with the service exception that carries the
                // AdminConsoleResources.ExceptionDestinationNotFound message.
                if (package == null)
                {
                    throw new DORDALIXException(AdminConsoleResources.ExceptionDestinationNotFound);
                }

                // Every destination and shortcut is loaded in full. These full lists are the
                // source for the available lists built below.
                var allDestinations = DAOClassFactory.DefaultClassFactory.GetDestinationDAO().GetAll();
                var allShortcuts = DAOClassFactory.DefaultClassFactory.GetShortcutDAO().GetAll();

                var allAssociationDevices = DAOClassFactory.DefaultClassFactory.GetDeviceDAO().GetAll();
                var allProfileGroups = DAOClassFactory.DefaultClassFactory.GetProfileDAO().GetAll();
                var allNotification = DAOClassFactory.DefaultClassFactory.GetNotificationDAO().GetAll();

                var xmlData = package.AssociationsXml;

                // The ID lists stored in the associations XML are turned back into records through
                // GetByGlobalIDs, so the response shows current objects rather than raw IDs.
                var associatedDestinations = DAOClassFactory.DefaultClassFactory.GetDestinationDAO().GetByGlobalIDs(
                    xmlData.AssociatedDestinations);

                var associatedShortcuts = DAOClassFactory.DefaultClassFactory.GetShortcutDAO().GetByGlobalIDs(
                    xmlData.AssociatedShortcuts);

                // For each kind, FilterAndConvertAssociations receives the full list, the
                // associated list and the helper used for conversion to fill the available list.
                // The associated list is converted directly with the same helper.
                var response = new AdminPackageInfoResponse
                {
                    AdminObject = AdminPackageHelper.Instance.Convert(package),

                    // All available destinations.
                    AvailableDestinations =
                        ObjectDatabaseAssociationHelper.FilterAndConvertAssociations
                            <Galtarix.DORDALIX.DataModel.Common.Setup.Destination, AdminDestination>(
                                allDestinations,
                                associatedDestinations,
                                AdminDestinationHelper.Instance),

                    // Associated destinations.
                    AssociatedDestinations = AdminDestinationHelper.Instance.Convert(associatedDestinations),

                    // All available shortcuts.
                    AvailableShortcuts =
                        ObjectDatabaseAssociationHelper.FilterAndConvertAssociations
                            <Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut, AdminShortcut>(
                                allShortcuts,
                                associatedShortcuts,
                                AdminShortcutHelper.Instance),

                    // Associated shortcuts.
                    AssociatedShortcuts = AdminShortcutHelper.Instance.Convert(associatedShortcuts)
                };

                return response;
            }
        }

        /// <summary>
        /// Updates the package with the given values.
        /// </summary>
        /// <param name="request">Request object.</param>
        /// <returns>Response object.</returns>
        public AdminObjectUpdateResponse<AdminPackage> Update(AdminPackageUpdateRequest request)
        {
            // The culture scope and the transaction context share one block. Both are disposed in
            // reverse order when the method returns.
            using (AdminConsoleService.PushCulture())
            using (ITransactionContext tc = TransactionContextFactory.CreateTransactionContext())
            {
                // Any exception raised between trimming and commit triggers an explicit Rollback.
                // The bare throw then rethrows the same exception with its original stack.
                try
                {
                    // The name is trimmed as in Create, but nothing here handles an empty result,
                    // so an all-space name is saved as an empty name.
                    request.AdminObject.Name = request.AdminObject.Name.Trim();
                    // As in Create, the associations XML is rebuilt from the request's lists and
                    // holds only GlobalID strings. It replaces the stored lists entirely; it is
                    // not added to them.
                    Galtarix.DORDALIX.DataModel.Common.Setup.Package package = AdminPackageHelper.Instance.Convert(request.AdminObject);

                    IPackageDAO dao = DAOClassFactory.DefaultClassFactory.GetPackageDAO();
                    dao.Get(package.GlobalID);

                    package.AssociationsXml = new PackageAssociationsXml
                    {
                        AssociatedDestinations = AdminDestinationHelper.Instance.Convert(request.AssociatedDestinations).Select(dest => dest.GlobalID.ToString()).ToList(),
                        AssociatedShortcuts = AdminShortcutHelper.Instance.Convert(request.AssociatedShortcuts).Select(dest => dest.GlobalID.ToString()).ToList()
                    };

                    package = dao.UpdateWithMerge(package);
                    // Flush pushes the pending merge to the store before Commit. A failure in
                    // either call lands in the catch and rolls back.
                    tc.Flush();
                    tc.Commit();

                    var response = new AdminObjectUpdateResponse<AdminPackage>
                    {
                        AdminObject = AdminPackageHelper.Instance.Convert(package)
                    };

                    return response;
                }
                catch (Exception)
                {
                    tc.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads the package inside its own short-lived transaction context and disposes that
        /// context before calling Delete. The delete therefore runs outside the context that did
        /// the read.
        /// </summary>
        private void DeleteDAO(string id)
        {
            IPackageDAO dao = DAOClassFactory.DefaultClassFactory.GetPackageDAO();
            Galtarix.DORDALIX.DataModel.Common.Setup.Package package;

            // We want the read to operate in its own TransactionContext.
            using (TransactionContextFactory.CreateTransactionContext())
            {
                package = dao.Get(id);
            }

            dao.Delete(package);
        }

        /// <summary>
        /// Deletes the given package.
        /// </summary>
        /// <returns>Response object.</returns>
        public AdminObjectDeleteResponse<AdminPackage> Delete(string id)
        {
            // Returns an empty delete response. Errors from the read or the delete propagate to
            // the caller.
            using (AdminConsoleService.PushCulture())
            {
                DeleteDAO(id);

                return new AdminObjectDeleteResponse<AdminPackage>();
            }
        }

        /// <summary>
        /// Deletes the given packages.
        /// </summary>
        /// <returns>Response object.</returns>
        public AdminObjectDeleteResponse<AdminPackage> DeletePackages(List<string> ids)
        {
            // Ids are deleted one at a time through Delete, each with its own read context. An
            // exception stops the loop, so the earlier ids stay deleted and the later ones are not
            // touched.
            foreach (string id in ids)
            {
                this.Delete(id);
            }

            return new AdminObjectDeleteResponse<AdminPackage>();
        }

        /// <summary>
        /// Upload the archive of the package to archive storage.
        /// </summary>
        /// <returns>Response object.</returns>
        public AdminPackageUploadResponse Upload(Stream fileContents)
        {
            // The content type is set to text/html before any parsing, so it applies to both
            // success and error responses.
            SetContentType("text/html");
            AdminPackageUploadResponse response = new AdminPackageUploadResponse();

            // Any exception from parsing, blob storage or zip reading is caught below. It is
            // logged and returned as an error response with code -1, level 1 and the exception
            // message, instead of propagating.
            try
            {
                // The parser is disposed at the end of this block, after the zip has been read
                // from the local path it supplied.
                using (MultipartRequestParser multipartRequestParser = new MultipartRequestParser())
                {
                    multipartRequestParser.ParseMultiPartRequest(WebOperationContext.Current.IncomingRequest, fileContents);

                    MultipartRequestParameter archivePathParam;
                    // The form must carry a part named "file". Without it the method returns
                    // "Package archive not found" and nothing is stored.
                    if (!multipartRequestParser.RequestParameters.TryGetValue("file", out archivePathParam))
                    {
                        response.ErrorCode = -1;
                        response.ErrorLevel = 1;
                        response.ErrorMessage = "Package archive not found";
                        return response;
                    }

                    // The parameter's value is used as a local file path. GetFileName keeps only
                    // the last segment, so "C:\tmp\export.zip" gives "export.zip".
                    string filename = Path.GetFileName(archivePathParam.Value);
                    string cookie = GetCookie("DORDALIX_AUTH_ADMIN");
                    IBlobStore packageBlobStore = BlobStoreFactory.CreatePackageBlobStore();
                    // When the cookie value is non-blank it becomes a folder in the blob name. For
                    // example, cookie "abc" and file "export.zip" give "abc\export.zip" through
                    // Path.Combine on Windows.
                    string blobName = string.IsNullOrWhiteSpace(cookie) ? filename : Path.Combine(cookie, filename);
                    IBlobIdentifier blobId = packageBlobStore.CreateBlobIdentifier(BlobLocation.Temporary, BlobType.RevisitableWrite, blobName);
                    // The client must send this identifier back as
                    // AdminPackageImportRequest.ArchivePath so that Import can find the stored
                    // archive.
                    response.ArchivePath = blobId.BlobIdentifier;
                    // The default name comes from the file name, so "export.zip" gives "export".
                    // Both name and description are replaced below if the archive contains a
                    // Package root element.
                    response.AdminObject = new AdminPackage
                    {
                        Name = Path.GetFileNameWithoutExtension(filename),
                        Description = "Package imported from user archive"
                    };

                    // The copy to blob storage happens before the zip is inspected. An archive
                    // that then fails to parse stays in temporary storage while the error response
                    // is returned.
                    packageBlobStore.CopyLocalFileToBlob(archivePathParam.Value, blobId);

                    // Both lists start empty, so an archive without Destinations or Shortcuts data
                    // still produces non-null lists in the response.
                    response.AssociatedDestinations = new List<AdminDestination>();
                    response.AssociatedShortcuts = new List<AdminShortcut>();

                    // The same local file is opened again, read-only and shareable for reading,
                    // and is read as a zip archive.
                    using (FileStream fs = new FileStream(archivePathParam.Value, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (ZipArchive archive = new ZipArchive(fs))
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            // Only entries whose extension upper-cases to ".XML" are parsed, so
                            // "Destinations.xml" and "a.XML" both qualify and image entries are
                            // skipped.
                            if (Path.GetExtension(entry.Name).ToUpper() != ".XML")
                            {
                                continue;
                            }

                            XmlDocument document = new XmlDocument();
                            // With a null resolver, loading does not fetch external DTDs or
                            // entities referenced by the archive's XML.
                            document.XmlResolver = null;
                            using (Stream stream = entry.Open())
                            {
                                document.Load(stream);
                            }

                            // Only the root element's name matters here: Package, Destinations or
                            // Shortcuts, the same roots that Export writes. A Package element
                            // without Name or Description makes SelectSingleNode return null, and
                            // the resulting exception is handled by the catch below.
                            foreach (XmlNode node in document.ChildNodes)
                            {
                                if (node.Name == "Package")
                                {
                                    response.AdminObject.Name = node.SelectSingleNode("Name").InnerText;
                                    response.AdminObject.Description = node.SelectSingleNode("Description").InnerText;
                                }
                                else if (node.Name == "Destinations")
                                {
                                    // Each child of Destinations is passed whole to the
                                    // deserializer, including the AssociatedGroups and
                                    // AssociatedProfiles children that Export appends. The result
                                    // is only converted for display, and nothing is saved here.
                                    foreach (XmlNode dataNode in node.ChildNodes)
                                    {
                                        response.AssociatedDestinations.Add(AdminDestinationHelper.Instance.Convert(
                                            SerializationHelper.Deserialize<Galtarix.DORDALIX.DataModel.Common.Setup.Destination>(dataNode.OuterXml)));
                                    }
                                }
                                else if (node.Name == "Shortcuts")
                                {
                                    foreach (XmlNode dataNode in node.ChildNodes)
                                    {
                                        response.AssociatedShortcuts.Add(AdminShortcutHelper.Instance.Convert(
                                            SerializationHelper.Deserialize<Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut>(dataNode.OuterXml)));
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // The log entry and the response both carry the exception message. The return here
                // ends the method early, so the final return is reached only on success.
                Logger.Error(ex, "Error upload Package: {0}", ex.Message);
                response.ErrorCode = -1;
                response.ErrorLevel = 1;
                response.ErrorMessage = ex.Message;
                return response;
            }

            return response;
        }

        /// <summary>
        /// Import the package's configuration.
        /// </summary>
        /// <returns>Response object.</returns>
        public AdminPackageImportResponse Import(AdminPackageImportRequest request)
        {
            // Import reads the blob that Upload stored, restores the selected data, and reports
            // one result pair per item or icon problem.
            using (AdminConsoleService.PushCulture())
            {
                try
                {
                    IBlobStore packageBlobStore = BlobStoreFactory.CreatePackageBlobStore();
                    string archivePath = request.ArchivePath;
                    AdminPackageImportResponse response = new AdminPackageImportResponse();

                    // The blob handle stays open while ImportDataFromZipFile reads the whole
                    // archive from it. It is disposed before the blob is deleted.
                    using (IBlobHandle blobHandle = packageBlobStore.ReadBlob(archivePath))
                    {
                        response.Results = ImportDataFromZipFile(blobHandle.Stream, request);
                    }

                    // The temporary blob is deleted only after a successful import. If
                    // ImportDataFromZipFile throws, the catch returns an error and the blob
                    // remains. Failures of single items are caught further down and reported in
                    // Results, so they do not reach this point.
                    packageBlobStore.DeleteBlob(archivePath);

                    return response;
                }
                catch (Exception ex)
                {
                    // The log line reads request.AdminObject.Name, so the request has to carry an
                    // AdminObject for this error path to complete.
                    Logger.Error(ex, "Error import Package {0}: {1}", request.AdminObject.Name, ex.Message);
                    return new AdminPackageImportResponse
                    {
                        ErrorCode = -1,
                        ErrorLevel = 1,
                        ErrorMessage = ex.Message
                    };
                }
            }
        }

        /// <summary>
        /// Resolves the destination an imported shortcut points to. It looks first by the embedded
        /// destination's GlobalID, then by its name, and falls back to inserting the embedded
        /// destination as a new one.
        /// </summary>
        private Galtarix.DORDALIX.DataModel.Common.Setup.Destination ImportBaseDestinationForShortcut(
            Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut data)
        {
            IDestinationDAO aDestDao = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();
            IList<string> globalIds = new List<string>() { data.Destination.GlobalID.ToString() };
            Galtarix.DORDALIX.DataModel.Common.Setup.Destination destination = null;
            
            IList<Galtarix.DORDALIX.DataModel.Common.Setup.Destination> lsDests = aDestDao.GetByGlobalIDs(globalIds);

            // A non-empty GlobalID match wins, and only its first element is used. The name lookup
            // runs only when no ID matches.
            if (lsDests != null && lsDests.Count > 0)
            {
                destination = lsDests[0];
            }
            else
            {
                destination = aDestDao.GetByName(data.Destination.Name);
            }

            // A found destination is reused only if its UniqueTypeName equals the embedded one's.
            // Otherwise, or when nothing was found, the embedded destination gets a unique name
            // from AdminDestinationService.GetUniqueDestinationName, passes through
            // DeportablizeOptions, and is inserted. This happens regardless of the import mode.
            if (destination == null || destination.UniqueTypeName != data.Destination.UniqueTypeName)
            {
                destination = data.Destination;
                destination.Name = AdminDestinationService.GetUniqueDestinationName(aDestDao, destination.Name);
                destination = AdminDestinationHelper.Instance.DeportablizeOptions(destination);
                destination = aDestDao.Insert(destination);
            }

            return destination;
        }

        /// <summary>
        /// Keeps only the group identities that exist in the identity store. The result follows the
        /// store's order, and each store group appears at most once, even if the input repeats it.
        /// </summary>
        private IList<string> FilterAssociatedGroups(IList<string> associatedGroups)
        {
            IIdentityStore identityStore = SecurityFactory.GetIdentityStore();
            return (from a in identityStore.AllGroups.Select((IGroupToken a) => a.Identity) where associatedGroups.Contains(a) select a).ToList();
        }

        /// <summary>
        /// Returns the locally stored Profile objects whose Name appears in the list, using exact
        /// string matching. Imported items therefore reference local profile records, and names
        /// unknown on this system are dropped.
        /// </summary>
        private IList<Galtarix.DORDALIX.DataModel.Common.Setup.Profile> FilterAssociatedProfiles(IList<string> associatedProfiles)
        {
            IProfileDAO aProfileDao = DAOClassFactory.DefaultClassFactory.GetProfileDAO();
            return (from a in aProfileDao.GetAll().Select((Profile a) => a) where associatedProfiles.Contains(a.Name) select a).ToList();
        }

        /// <summary>
        /// Reads back the two association children that AddAssociationData appends on export, as
        /// string lists, and removes them from the node. Only the remaining XML is then
        /// deserialized as a Destination. Both children must be present, because a missing one
        /// makes SelectSingleNode return null and the next line throw.
        /// </summary>
        private Galtarix.DORDALIX.DataModel.Common.Setup.Destination LoadDestinationFrom(XmlNode node)
        {
            XmlNode associatedGroups = node.SelectSingleNode("AssociatedGroups");
            IList<string> groups = SerializationHelper.Deserialize<List<string>>(associatedGroups.InnerXml);
            node.RemoveChild(associatedGroups);

            XmlNode associatedProfiles = node.SelectSingleNode("AssociatedProfiles");
            IList<string> profiles = SerializationHelper.Deserialize<List<string>>(associatedProfiles.InnerXml);
            node.RemoveChild(associatedProfiles);

            Galtarix.DORDALIX.DataModel.Common.Setup.Destination data = SerializationHelper.Deserialize<Galtarix.DORDALIX.DataModel.Common.Setup.Destination>(node.OuterXml);
            // The options pass through DeportablizeOptions, the helper step paired with the
            // PortablizeOptions call made during Export.
            data = AdminDestinationHelper.Instance.DeportablizeOptions(data);

            // The group and profile lists are replaced with the filtered local versions, so
            // associations that do not exist on this system are dropped.
            data.AssociatedGroups = this.FilterAssociatedGroups(groups);
            data.AssociatedProfiles = this.FilterAssociatedProfiles(profiles);
            return data;
        }

        /// <summary>
        /// Mirrors LoadDestinationFrom for shortcuts, except that DeportablizeOptions is not called
        /// here. The embedded destination goes through that step only when
        /// ImportBaseDestinationForShortcut inserts it.
        /// </summary>
        private Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut LoadShortcutFrom(XmlNode node)
        {
            XmlNode associatedGroups = node.SelectSingleNode("AssociatedGroups");
            IList<string> groups = SerializationHelper.Deserialize<List<string>>(associatedGroups.InnerXml);
            node.RemoveChild(associatedGroups);

            XmlNode associatedProfiles = node.SelectSingleNode("AssociatedProfiles");
            IList<string> profiles = SerializationHelper.Deserialize<List<string>>(associatedProfiles.InnerXml);
            node.RemoveChild(associatedProfiles);

            Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut data = SerializationHelper.Deserialize<Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut>(node.OuterXml);

            // a shortcut may be associated to groups/profiles existed in other system
            // but might not be existed in current system, we need to remove them
            data.AssociatedGroups = this.FilterAssociatedGroups(groups);
            data.AssociatedProfiles = this.FilterAssociatedProfiles(profiles);
            return data;
        }

        /// <summary>
        /// Saves each destination according to importMode and records a (name, error) pair for
        /// every item. The error is null on success and holds the exception message on failure, and
        /// a failed item does not stop the rest. Existing records are matched by name through
        /// GetByName.
        /// </summary>
        private IList<KeyValuePair<string, string>> ImportDestinations(
            IList<Galtarix.DORDALIX.DataModel.Common.Setup.Destination> list, int importMode)
        {
            List<KeyValuePair<string, string>> results = new List<KeyValuePair<string, string>>();
            IDestinationDAO destDao = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();

            foreach (Galtarix.DORDALIX.DataModel.Common.Setup.Destination data in list)
            {
                try
                {
                    Galtarix.DORDALIX.DataModel.Common.Setup.Destination dest = destDao.GetByName(data.Name);
                    if (dest == null)
                    {
                        // 1 Create a new destination.
                        destDao.Insert(data);
                    }
                    else if (importMode == 0)
                    {
                        // 2 Overwrite the destination that has the same name.
                        data.GlobalID = dest.GlobalID;
                        // Copying the existing GlobalID and Version makes UpdateWithMerge target
                        // the stored record that has the same name.
                        data.Version = dest.Version;
                        destDao.UpdateWithMerge(data);
                    }
                    else if (importMode == 1)
                    {
                        // 3 Keep both the existing destination and create a new one with a different name.
                        data.Name = AdminDestinationService.GetUniqueDestinationName(destDao, data.Name);
                        // The reported pair below uses the new unique name, so the caller sees the
                        // name that was actually stored.
                        destDao.Insert(data);
                    }
                    else
                    {
                        // 4 Leave the existing one, give up saving new one.
                    }
                    // Skipped items, from a mode other than 0 or 1, are reported with a null error
                    // exactly like saved ones.
                    results.Add(new KeyValuePair<string, string>(data.Name, null));
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, "Error importing Destination {0}: {1}", data.Name, ex.Message);
                    results.Add(new KeyValuePair<string, string>(data.Name, ex.Message));
                }
            }

            return results;
        }

        /// <summary>
        /// Saves each shortcut the same way ImportDestinations saves destinations, with the same
        /// mode values and result pairs.
        /// </summary>
        private IList<KeyValuePair<string, string>> ImportShortcuts(
            IList<Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut> list, int importMode)
        {
            List<KeyValuePair<string, string>> results = new List<KeyValuePair<string, string>>();
            IShortcutDAO shortcutDao = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();

            foreach (Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut data in list)
            {
                try
                {
                    // The target destination is resolved or inserted first. It can therefore be
                    // created even when the shortcut is then skipped by the mode or fails to save.
                    data.Destination = ImportBaseDestinationForShortcut(data);

                    Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut shortcut = shortcutDao.GetByName(data.Name);
                    if (shortcut == null)
                    {
                        // 1 Create a new shortcut.
                        shortcutDao.Insert(data);
                    }
                    else if (importMode == 0)
                    {
                        // 2 Overwrite the shortcut that has the same name.
                        data.GlobalID = shortcut.GlobalID;
                        // Copying the GlobalID and Version makes the merge overwrite the existing
                        // shortcut that has the same name.
                        data.Version = shortcut.Version;
                        shortcutDao.UpdateWithMerge(data);
                    }
                    else if (importMode == 1)
                    {
                        // 3 Keep both the existing shortcut and create a new one with a different name.
                        data.Name = AdminShortcutService.GetUniqueShortcutName(shortcutDao, data.Name);
                        // Mode 1 stores the shortcut under the name that
                        // AdminShortcutService.GetUniqueShortcutName returns, and that name is
                        // what gets reported.
                        shortcutDao.Insert(data);
                    }
                    else
                    {
                        // 4 Leave the existing one, give up saving new one.
                    }

                    // As with destinations, mode values other than 0 and 1 leave the existing
                    // shortcut in place and still report a null error.
                    results.Add(new KeyValuePair<string, string>(data.Name, null));
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, "Error importing Shortcut {0}: {1}", data.Name, ex.Message);
                    results.Add(new KeyValuePair<string, string>(data.Name, ex.Message));
                }
            }

            return results;
        }

        /// <summary>
        /// Copies the collected custom icons out of the archive. Names in the list from
        /// Customization.GetIconList(false, false) are not copied. Only problems are added to the
        /// results, so icons that persist successfully produce no entry.
        /// </summary>
        private IList<KeyValuePair<string, string>> ImportCustomizationIcons(
            ZipArchive archive, ISet<string> customIconsSet)
        {
            List<KeyValuePair<string, string>> results = new List<KeyValuePair<string, string>>();

            if (customIconsSet.Count > 0)
            {
                IList<string> defaultIconList = Customization.GetIconList(false, false);
                foreach (string iconName in customIconsSet)
                {
                    if (!defaultIconList.Contains(iconName))
                    {
                        // The backslash entry path matches the name Export gives to icon entries,
                        // so archives written by Export are found by GetEntry.
                        string entryName = "Customizations\\images\\" + iconName;
                        // Names that are not bare file names are rejected before any archive
                        // lookup, and only a bare file name reaches PersistImage.
                        if (!IsPlainFileName(iconName))
                        {
                            Logger.Warn("Error importing Icon {0}: {1}", entryName, "Custom icon file name is not valid.");
                            results.Add(new KeyValuePair<string, string>(entryName, "Custom icon file name is not valid."));
                            continue;
                        }

                        ZipArchiveEntry entry = archive.GetEntry(entryName);
                        if (entry == null)
                        {
                            Logger.Warn("Error importing Icon {0}: {1}", entryName, "Custom icon file not found in package archive.");
                            results.Add(new KeyValuePair<string, string>(entryName, "Custom icon file not found in package archive."));
                        }
                        else
                        {
                            using (Stream iconSteam = entry.Open())
                            {
                                // The icon is stored under the full entry path, for example
                                // "Customizations\images\logo.png", with the entry's stream open
                                // only for the copy.
                                SharedServices.PersistImage(entryName, iconSteam);
                            }
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Accepts only bare names. "logo.png" passes. "..", "." and blank names fail. On Windows
        /// "..\logo.png" fails because Path.GetInvalidFileNameChars includes both directory
        /// separators.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrWhiteSpace(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name != "."
                && name != "..";
        }

        /// <summary>
        /// Walks the archive's XML entries in archive order and imports only the items the request
        /// selected, matched by GlobalID. Package metadata entries are ignored here. Custom icon
        /// names are gathered into a set, which removes duplicates, and are imported after all
        /// entries while the archive is still open.
        /// </summary>
        private IList<KeyValuePair<string, string>> ImportDataFromZipFile(
            Stream zipFileStream, AdminPackageImportRequest request)
        {
            List<KeyValuePair<string, string>> results = new List<KeyValuePair<string, string>>();

            using (ZipArchive archive = new ZipArchive(zipFileStream))
            {
                ISet<string> customIconSet = new HashSet<string>();

                ZipArchiveEntry entry;
                foreach (ZipArchiveEntry zipEntry in archive.Entries)
                {
                    entry = zipEntry;
                    if (Path.GetExtension(entry.Name).ToUpper() != ".XML")
                    {
                        continue;
                    }

                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    using (Stream stream = entry.Open())
                    {
                        document.Load(stream);
                    }

                    foreach (XmlNode node in document.ChildNodes)
                    {
                        if (node.Name == "Destinations")
                        {
                            // The capacity is only a size hint taken from the number of selected
                            // items. One selection can still match several nodes.
                            List<Galtarix.DORDALIX.DataModel.Common.Setup.Destination> includedDestinations = new List<Galtarix.DORDALIX.DataModel.Common.Setup.Destination>(request.AssociatedDestinations.Count);
                            foreach (AdminDestination selectedDest in request.AssociatedDestinations)
                            {
                                // The query selects child elements whose GlobalID attribute equals
                                // the selected ID. For example, an ID of 42 gives
                                // "*[@GlobalID='42']".
                                XmlNodeList nodes = node.SelectNodes("*[@GlobalID='" + selectedDest.ID + "']");
                                foreach (XmlNode dataNode in nodes)
                                {
                                    Galtarix.DORDALIX.DataModel.Common.Setup.Destination data = LoadDestinationFrom(dataNode);

                                    // The three built-in icon names are excluded, so only
                                    // non-default icons are collected for copying.
                                    if (data.DestinationOptions.CustomIcon != null &&
                                        data.DestinationOptions.CustomIcon != "icon-default-destination.png" &&
                                        data.DestinationOptions.CustomIcon != "icon-default-shortcut.png" &&
                                        data.DestinationOptions.CustomIcon != "icon-default-personalshortcut.png")
                                    {
                                        customIconSet.Add(data.DestinationOptions.CustomIcon);
                                    }

                                    includedDestinations.Add(data);
                                }
                            }

                            // All selected destinations of this element are imported together, and
                            // their result pairs are appended. Export writes Destinations.xml
                            // before Shortcuts.xml, so in its archives destinations exist before
                            // shortcuts resolve their targets.
                            results.AddRange(ImportDestinations(includedDestinations, request.ImportMode));
                        }
                        else if (node.Name == "Shortcuts")
                        {
                            List<Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut> includedShortcuts = new List<Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut>(request.AssociatedShortcuts.Count);
                            foreach (AdminShortcut selectedShortcut in request.AssociatedShortcuts)
                            {
                                XmlNodeList nodes = node.SelectNodes("*[@GlobalID='" + selectedShortcut.ID + "']");
                                foreach (XmlNode dataNode in nodes)
                                {
                                    Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut data = LoadShortcutFrom(dataNode);

                                    if (data.ShortcutOptions.CustomIcon != null &&
                                        data.ShortcutOptions.CustomIcon != "icon-default-destination.png" &&
                                        data.ShortcutOptions.CustomIcon != "icon-default-shortcut.png" &&
                                        data.ShortcutOptions.CustomIcon != "icon-default-personalshortcut.png")
                                    {
                                        customIconSet.Add(data.ShortcutOptions.CustomIcon);
                                    }

                                    includedShortcuts.Add(data);
                                }
                            }

                            // Shortcut results are appended after any destination results from
                            // earlier entries.
                            results.AddRange(ImportShortcuts(includedShortcuts, request.ImportMode));
                        }
                    }
                }

                // Icons are imported last, once every data entry has added its icon names to the
                // set.
                results.AddRange(ImportCustomizationIcons(archive, customIconSet));
            }

            return results;
        }

        /// <summary>
        /// Export the package's configuration.
        /// </summary>
        /// <returns>Response object.</returns>
        public Stream Export(string name, string exportName)
        {
            // Export writes the named package, its destinations, its shortcuts and their custom
            // icons into an in-memory zip and returns that stream for download.
            using (AdminConsoleService.PushCulture())
            {
                using (ITransactionContext tc = TransactionContextFactory.CreateTransactionContext())
                {
                    // The memory stream is not disposed here, because it is returned for the
                    // response to read.
                    Stream outStream = new MemoryStream();

                    // get package
                    IPackageDAO dao = DAOClassFactory.DefaultClassFactory.GetPackageDAO();
                    // The package is looked up by name, not by ID. An unknown name throws the
                    // service exception with the ExceptionDestinationNotFound resource message.
                    Galtarix.DORDALIX.DataModel.Common.Setup.Package package = dao.GetByName(name);
                    if (package == null)
                    {
                        throw new DORDALIXException(AdminConsoleResources.ExceptionDestinationNotFound);
                    }

                    // The ID is captured as a string before the package is renamed, so the later
                    // scratch deletion can find it through Delete.
                    string temporaryId = package.GlobalID.ToString();

                    package.Name = exportName;
                    // From this point the in-memory package carries exportName, which is what
                    // Package.xml and the download file name use.
                    PackageAssociationsXml associationsXml = package.AssociationsXml;

                    try
                    {
                        // leaveOpen is true, so disposing the archive writes the zip's central
                        // directory but keeps outStream open to be returned.
                        using (ZipArchive archive = new ZipArchive(outStream, ZipArchiveMode.Create, true))
                        {
                            ISet<string> customIconSet = new HashSet<string>();

                            // package
                            WritePackageMetadata(archive.CreateEntry("Package.xml"), package);

                            // destinations
                            if (associationsXml.AssociatedDestinations != null &&
                                associationsXml.AssociatedDestinations.Count > 0)
                            {
                                // The entry is created first and its stream opened only after the
                                // loop, once every destination has passed through
                                // PortablizeOptions.
                                ZipArchiveEntry entry = archive.CreateEntry("Destinations.xml");
                                var destinations = DAOClassFactory.DefaultClassFactory.GetDestinationDAO().GetByGlobalIDs(associationsXml.AssociatedDestinations);
                                
                                foreach (Galtarix.DORDALIX.DataModel.Common.Setup.Destination dest in destinations)
                                {
                                    // Portablize and get the associated custom icons
                                    AdminDestinationHelper.Instance.PortablizeOptions(dest);

                                    // The three built-in icon names are excluded, and any other
                                    // icon name is queued once through the set.
                                    if (dest.DestinationOptions.CustomIcon != null &&
                                        dest.DestinationOptions.CustomIcon != "icon-default-destination.png" &&
                                        dest.DestinationOptions.CustomIcon != "icon-default-shortcut.png" &&
                                        dest.DestinationOptions.CustomIcon != "icon-default-personalshortcut.png")
                                    {
                                        customIconSet.Add(dest.DestinationOptions.CustomIcon);
                                    }
                                }
                                using (Stream stream = entry.Open())
                                {
                                    // WriteDatas writes a Destinations root with one element per
                                    // destination, each carrying the appended group and profile
                                    // lists.
                                    this.WriteDatas(stream, "Destinations", destinations);
                                }
                            }

                            // shortcuts
                            if (associationsXml.AssociatedShortcuts != null &&
                                associationsXml.AssociatedShortcuts.Count > 0)
                            {
                                ZipArchiveEntry entry = archive.CreateEntry("Shortcuts.xml");
                                var shortcuts = DAOClassFactory.DefaultClassFactory.GetShortcutDAO().GetByGlobalIDs(associationsXml.AssociatedShortcuts);

                                foreach (Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut shortcut in shortcuts)
                                {
                                    // Portablize and get the associated custom icons
                                    AdminDestinationHelper.Instance.PortablizeOptions(shortcut.Destination);

                                    // The icon checked here is the shortcut's own option, not the
                                    // icon of its embedded destination.
                                    if (shortcut.ShortcutOptions.CustomIcon != null &&
                                        shortcut.ShortcutOptions.CustomIcon != "icon-default-destination.png" &&
                                        shortcut.ShortcutOptions.CustomIcon != "icon-default-shortcut.png" &&
                                        shortcut.ShortcutOptions.CustomIcon != "icon-default-personalshortcut.png")
                                    {
                                        customIconSet.Add(shortcut.ShortcutOptions.CustomIcon);
                                    }
                                }

                                using (Stream stream = entry.Open())
                                {
                                    // The shortcut list is serialized under a Shortcuts root, in
                                    // the same form that ImportDataFromZipFile reads.
                                    this.WriteDatas(stream, "Shortcuts", shortcuts);
                                }
                            }

                            // If we have custom icons then export them.
                            if (customIconSet.Count > 0)
                            {
                                // Icons are fetched with the cookie value passed as the first
                                // argument and with ButtonType.Medium. When GetCustomizationIcon
                                // yields no stream the icon is left out, and a later Import of
                                // that archive reports it as not found.
                                Customization customizationScope = new Customization();
                                string lang = GetCookie("DORDALIX_AUTH_ADMIN");
                                foreach (string iconName in customIconSet)
                                {
                                    // Icons other than Medium isn't supported to upload by AdminImagePickerPopup.
                                    // They should be skipped for exporting.
                                    using (Stream iconStream = customizationScope.GetCustomizationIcon(lang, "service-administration", ButtonType.Medium, iconName, false, default(Color?), "", -1, -1, -1))
                                    if (iconStream != null)
                                    {
                                        // The entry name uses the same backslash path that
                                        // ImportCustomizationIcons looks up with GetEntry.
                                        string entryName = "Customizations\\images\\" + iconName;

                                        ZipArchiveEntry iconEntry = archive.CreateEntry(entryName);
                                        using (Stream iconEntryStream = iconEntry.Open())
                                        {
                                            iconStream.CopyTo(iconEntryStream);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged and rethrown, and the finally block below still
                        // runs.
                        Logger.Error(ex, "Error exporting Package {0}: {1}", package.Name, ex.Message);
                        throw;
                    }
                    finally
                    {
                        // we create a temporary package (prefixed by [TEMP]) 
                        // to store all exported configurations
                        // we delete the temporary package after export
                        if (name.StartsWith(TEMP_PACKAGE_PREFIX))
                        {
                            // Runs whether the export succeeded or threw, and only when the
                            // requested name, not exportName, starts with the prefix. The scratch
                            // package is deleted by its saved ID, and then the transaction is
                            // committed.
                            this.Delete(temporaryId);
                            tc.Commit();
                        }
                    }

                    // A blank export name falls back to a fixed default name. exportName "Sales"
                    // produces the header "attachment; filename=Sales.zip".
                    string fileName = !String.IsNullOrWhiteSpace(package.Name) ? package.Name : "GaltarixPackage";
                    WebOperationContext.Current.OutgoingResponse.ContentType = @"application/zip";
                    WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", "attachment; filename=" + fileName + ".zip");
                    // The stream is rewound so the response reads the archive from its first byte.
                    outStream.Seek(0, SeekOrigin.Begin);
                    return outStream;
                }
            }
        }

        /// <summary>
        /// Wirte package's xml.
        /// </summary>
        private void WritePackageMetadata(ZipArchiveEntry entry, Galtarix.DORDALIX.DataModel.Common.Setup.Package package)
        {
            // Writes the metadata by hand. SecurityElement.Escape replaces <, >, &, " and ' with
            // entities, so "A&B" is written as "A&amp;B". The declared encoding matches
            // StreamWriter's default UTF-8.
            using (Stream stream = entry.Open())
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.WriteLine("<?xml version='1.0' encoding='UTF-8'?>");
                    writer.WriteLine("<Package>");
                    writer.WriteLine("<Name>" + System.Security.SecurityElement.Escape(package.Name) + "</Name>");
                    writer.WriteLine("<Description>" + System.Security.SecurityElement.Escape(package.Description) + "</Description>");
                    writer.WriteLine("</Package>");
                }
            }
        }

        /// <summary>
        /// Write package's data.
        /// </summary>
        /// <typeparam name="T">Type of datas.</typeparam>
        /// <param name="stream">Output stream.</param>
        /// <param name="name">Root element name.</param>
        /// <param name="datas">Data elements.</param>
        private void WriteDatas<T>(Stream stream, string name, IList<T> datas) where T : SyncableDataModel
        {
            // Builds a document with one root element named by the caller and one child per
            // serialized item, then saves it to the stream.
            XmlDocument document = new XmlDocument();
            
            XmlDeclaration xmldecl = document.CreateXmlDeclaration("1.0", "UTF-8", null);
            // A new document has no DocumentElement, so the reference node is null and
            // InsertBefore appends the declaration as the first node.
            XmlElement root = document.DocumentElement;
            document.InsertBefore(xmldecl, root);

            XmlElement dataRootNode = document.CreateElement(name);
            document.AppendChild(dataRootNode);

            foreach (T data in datas)
            {
                // Each item is serialized to a string, and its first element is parsed into this
                // document. An item whose serialized text contains no element is skipped.
                XmlNode dataNode = this.GetFirstElementNode(document, SerializationHelper.Serialize((object)data));
                if (dataNode != null)
                {
                    dataNode = this.AddAssociationData(dataNode, data);

                    dataRootNode.AppendChild(dataNode);
                }
            }

            // Save writes the declaration and the root to the zip entry stream, which the caller
            // disposes afterwards.
            document.Save(stream);
        }

        /// <summary>
        /// Adds associations to data.
        /// </summary>
        private XmlNode AddAssociationData(XmlNode dataNode, SyncableDataModel data)
        {
            // Groups are written as their identity strings and profiles are reduced to their
            // names. These are the lists that LoadDestinationFrom and LoadShortcutFrom read back
            // and filter against local data. Other model types add nothing.
            IList<string> groups = null;
            IList<Galtarix.DORDALIX.DataModel.Common.Setup.Profile> profiles = null;

            {
                if (data is Galtarix.DORDALIX.DataModel.Common.Setup.Destination)
                {
                    Galtarix.DORDALIX.DataModel.Common.Setup.Destination dest = data as Galtarix.DORDALIX.DataModel.Common.Setup.Destination;
                    groups = dest.AssociatedGroups;
                    profiles = dest.AssociatedProfiles;
                }
                else if (data is Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut)
                {
                    Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut shortcut = data as Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut;
                    groups = shortcut.AssociatedGroups;
                    profiles = shortcut.AssociatedProfiles;
                }
            }

            // When a list is null its element is left out entirely, not written as an empty
            // element.
            if (groups != null)
            {
                string xml = SerializationHelper.Serialize(groups.ToList());
                XmlElement assocGroupsNode = dataNode.OwnerDocument.CreateElement("AssociatedGroups");
                assocGroupsNode.AppendChild(this.GetFirstElementNode(dataNode.OwnerDocument, xml));
                dataNode.AppendChild(assocGroupsNode);
            }

            if (profiles != null)
            {
                // Only profile names are exported, because on import FilterAssociatedProfiles
                // matches profiles by name.
                string xml = SerializationHelper.Serialize(profiles.Select((Profile a) => a.Name).ToList());
                XmlElement assocProfilesNode = dataNode.OwnerDocument.CreateElement("AssociatedProfiles");
                assocProfilesNode.AppendChild(this.GetFirstElementNode(dataNode.OwnerDocument, xml));
                dataNode.AppendChild(assocProfilesNode);
            }

            return dataNode;
        }

        /// <summary>
        /// Returns the first element child nodes.
        /// </summary>
        /// <param name="document">XmlDocument.</param>
        /// <param name="xml">Xml content.</param>
        /// <returns>The first XmlNode.</returns>
        private XmlNode GetFirstElementNode(XmlDocument document, string xml)
        {
            // The fragment belongs to the given document, so the returned node can be appended to
            // that document without importing it first.
            XmlDocumentFragment frag = document.CreateDocumentFragment();
            frag.InnerXml = xml;

            // Non-element children that precede the first element, such as whitespace or comments,
            // are skipped. If no element exists, null is returned.
            foreach (XmlNode node in frag.ChildNodes)
            {
                if (node is XmlElement)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Open a stream for the string.
        /// </summary>
        private Stream GenerateStreamFromString(string s)
        {
            // The writer is flushed but not disposed, because disposing it would close the stream.
            // The position is then reset to 0 so a reader starts at the beginning of the string's
            // bytes.
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public AdminPackageService()
        {
        }

        #endregion
    }
}
