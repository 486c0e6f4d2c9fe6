using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Galtarix.Common.Logging;
using Galtarix.DORDALIX.DataManager;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Common.Settings.Scan;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Security;
using Galtarix.DORDALIX.Destinations;
using Galtarix.DORDALIX.Destinations.Coordinator;
using Galtarix.DORDALIX.Reporting;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Contracts.Administrative;
using Galtarix.DORDALIX.Utils.Error;
using Galtarix.Common.Destinations;
using Galtarix.Common.Destinations.CMIS;
using Galtarix.DORDALIX.DataModel.Common;
using Galtarix.Common.Utils.Collections;
using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
using Galtarix.Common.Security;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.DataModel.Common.Settings.Image;

namespace Galtarix.DORDALIX.Services.Implementation.Administrative
{
    /// <summary>
    /// The AdminShortcutsService encapsulates all the WCF methods and operations required for
    /// Shortcut administration in the Administration Console.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(Name = "AdminShortcutService", Namespace = "http://www.galtarix.com/DORDALIX/")]
    public class AdminShortcutService : IAdminShortcutService
    {
        /// <summary>
        /// One logger for the type, shared by all service calls.
        /// </summary>
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(AdminShortcutService));

        public AdminObjectCreateResponse<AdminShortcut> Create(AdminShortcutCreateRequest request)
        {
            // The culture is pushed for the whole call and restored when it is disposed, so
            // sorting and resource messages use it.
            using (AdminConsoleService.PushCulture())
            {
                using (ITransactionContext transactionContext = TransactionContextFactory.CreateTransactionContext())
                {
                    // Trim the name.
                    request.AdminObject.Name = request.AdminObject.Name.Trim();
                    Logger.Debug("Creating shortcut {0}", request.AdminObject.Name);

                    IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
                    Shortcut shortcut = AdminShortcutHelper.Instance.Convert(request.AdminObject);

                    // We do not allow for creating shortcuts from the command line which do not
                    // use service account credentials.  This is meant to prevent users from
                    // exploiting the shortcut creation mechanism to allow them to use an login
                    // name and password (or clear domain/machine credentials) that they
                    // would not otherwise have proper authority to use.
                    // 
                    // If we do allow the shortcut to be created, it MUST be using a Destination
                    // Type that supports service account only authentication, such as FileShare.
                    if (CanCreateShortcut(shortcut.Destination))
                    {
                        ShortcutOptionsXml shortcutOptions = new ShortcutOptionsXml();
                        shortcutOptions.CustomIcon = request.CustomIcon;
                        // For this destination type, TIFF export is forced to multipage before the
                        // export settings are converted, whatever the console sent.
                        if (shortcut.Destination.UniqueTypeName == "{81EDA479-36B8-4D56-AA3C-817720B7A8A4}")//convert multipage to true if file share
                        {
                            request.ExportSettings.TiffMultipage = true;//convert multipage to true if file share
                        }
                        // A null field list leaves the shortcut options without fields. An empty
                        // list is still converted, unlike in Update, which skips empty lists.
                        if (request.Fields != null)
                        {
                            // Remove the username and password runtime fields if they exist.  These fields were generated
                            // for Config to prompt for the credentials to use while connecting to the destination but
                            // should not be sent into the shortcut options, because unless a username was specified in the
                            // original destination options, the username/password should be obtained from the currently
                            // authenticated user of the specified shortcut.
                            RemoveShortcutCredentialFields(request.Fields);
                            shortcutOptions.Fields = AdminDestinationFieldHelper.Instance.Convert(request.Fields);
                        }

                        shortcutOptions.ScanSettings = AdminScanSettingHelper.Instance.Convert(request.ScanSettings);
                        // EVRS settings are stored with non-ASCII characters stripped, so anything
                        // outside ASCII that an administrator typed there is lost.
                        shortcutOptions.ScanSettings.EVRSSettings = AdminConsoleService.StripNonASCIICharacters(shortcutOptions.ScanSettings.EVRSSettings);
                        shortcutOptions.ExportSettings = AdminExportSettingHelper.Instance.Convert(request.ExportSettings);

                        // A PDF conversion without an OCR language is rejected here, before
                        // anything is written. The transaction is disposed without a commit.
                        if (shortcutOptions.ExportSettings.ConversionFileType == FileType.PDF &&
                            string.IsNullOrWhiteSpace(shortcutOptions.ExportSettings.PdfOcrLanguage))
                        {
                            throw new DORDALIXException(AdminConsoleResources.PerformOCRLanguageIsRequiredMessage);
                        }

                        shortcutOptions.HasValidationScript = request.HasValidationScript;

                        shortcutOptions.IsVisibleOnThinClient = request.AdminObject.IsVisibleOnThinClient;
                        shortcutOptions.IsVisibleOnMFP = request.AdminObject.IsVisibleOnMFP;
                        shortcutOptions.IsVisibleOnMobile = request.AdminObject.IsVisibleOnMobile;
                        shortcutOptions.AdvancedPermissions = request.AdminObject.AdvancedPermission;

                        // Use the helper to set the options, to ensure the fields are properly serialized.
                        AdminShortcutHelper.Instance.ConvertOptions(shortcut, shortcutOptions);

                        // Convert the provided Groups strings back to an IList<string> and set it on
                        // the shortcut.
                        shortcut.AssociatedGroups = AdminGroupHelper.Instance.ConvertString(request.AssociatedGroups);

                        // Convert the associated profiles (AdminProfile->Profile) and set them on the shortcut.
                        shortcut.AssociatedProfiles = AdminProfileHelper.Instance.Convert(request.AssociatedProfiles);

                        // Insert the new shortcut.
                        shortcut = shortcutDAO.Insert(shortcut);

                        // Convert the resulting shortcut back to an Admin object and return an admin response.
                        AdminObjectCreateResponse<AdminShortcut> response = new AdminObjectCreateResponse<AdminShortcut>
                        {
                            AdminObject = AdminShortcutHelper.Instance.Convert(shortcut),
                        };

                        // Flush sends the insert to the store before the audit record is written,
                        // and Commit runs only after both succeed. Any failure in between rolls
                        // back both.
                        try
                        {
                            // Commit the transaction.
                            transactionContext.Flush();

                            // Write reporting information on shortcut creation.
                            RPReporting.Reporting.CreateAdminAudit().ShortcutAdd(shortcut);

                            transactionContext.Commit();
                        }
                        catch (Exception)
                        {
                            transactionContext.Rollback();
                            throw;
                        }

                        return response;
                    }
                    // The destination is not allowed for this shortcut, so nothing is inserted. An
                    // error response with code -1 is returned instead of an exception.
                    transactionContext.Rollback();

                    AdminObjectCreateResponse<AdminShortcut> response1 = new AdminObjectCreateResponse<AdminShortcut>
                    {
                        ErrorCode = -1,
                        ErrorMessage = AdminConsoleResources.ExceptionShortcutCurrentCredentialsNotAllowed
                    };

                    return response1;
                }
            }
        }

        public AdminShortcutListResponse GetAll()
        {
            using (AdminConsoleService.PushCulture())
            {
                Logger.Debug("Getting shortcut list.");

                IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
                IDestinationDAO destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();

                AdminShortcutListResponse response = new AdminShortcutListResponse
                {
                    // Sort the list of Shortcuts by name before mapping it to the REST response.
                    AdminObjects = AdminShortcutHelper.Instance.Convert(AdminConsoleService.SortInCulture(shortcutDAO.GetAllServerShortcutsOrderByName(), p => p.Name)),
                    // Include available destinations.
                    AvailableDestinations = AdminDestinationHelper.Instance.Convert(AdminConsoleService.SortInCulture(destinationDAO.GetAllOrderByName(), p => p.Name))
                };

                RestHtmlServiceBase.ObscurePassword(response.AvailableDestinations);

                return response;
            }
        }

        /// <summary>
        /// Gives a shortcut name the DAO does not yet hold, so a copy never reuses the name of its
        /// source. Each candidate costs one GetByName lookup.
        /// </summary>
        public static string GetUniqueShortcutName(IShortcutDAO dao, string name)
        {
            if (dao.GetByName(name) == null)
                return name;

            // A name that is free comes back unchanged. Otherwise the first candidate is the name
            // with " - Copy" appended; for "Scan" that is "Scan - Copy".
            string copyName = $"{name} - Copy";

            if (dao.GetByName(copyName) != null)
            {
                // Each candidate is tried in turn starting at 2, so with "Scan - Copy" taken the
                // next tried is "Scan - Copy (2)", then "Scan - Copy (3)", and the first name the
                // DAO does not find is returned.
                for (int copyCount = 2; copyCount < int.MaxValue; copyCount++)
                {
                    copyName = $"{name} - Copy ({copyCount})";
                    if (dao.GetByName(copyName) == null)
                        return copyName;
                }
            }

            // This is reached when the plain " - Copy" name is free, and also if every numbered
            // candidate up to int.MaxValue is taken, in which case it holds the last one tried.
            return copyName;
        }

        public ResponseBase CopyShortcuts(List<string> ids)
        {
            using (AdminConsoleService.PushCulture())
            {
                // Every exception is caught here and turned into ErrorCode -1 carrying the
                // exception message.
                try
                {
                    Logger.Debug("Getting shortcut list.");

                    IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();

                    var shortcuts = shortcutDAO.GetByGlobalIDs(ids);
                    // Each copy is inserted on its own. If one insert fails, the copies already
                    // inserted stay, and the error text is returned in the response instead of
                    // being thrown.
                    foreach (Shortcut shortcut in shortcuts)
                    {
                        // Converting to the admin form and back gives a new Shortcut object built
                        // from the source's values, which is then inserted as a separate record.
                        var copyShortcut = AdminShortcutHelper.Instance.Convert(AdminShortcutHelper.Instance.Convert(shortcut));
                        copyShortcut.Name = GetUniqueShortcutName(shortcutDAO, shortcut.Name);
                        // Options are taken from the source rather than from the converted copy,
                        // so fields, scan settings and export settings all carry over.
                        copyShortcut.Options = shortcut.Options;
                        // A new list, so changing the copy's groups leaves the source's list as it
                        // is.
                        copyShortcut.AssociatedGroups = new List<string>(shortcut.AssociatedGroups);
                        // Profiles go through the same double conversion, so the copy holds its
                        // own Profile objects.
                        copyShortcut.AssociatedProfiles = AdminProfileHelper.Instance.Convert(AdminProfileHelper.Instance.Convert(shortcut.AssociatedProfiles));
                        shortcutDAO.Insert(copyShortcut);
                    }
                    return new ResponseBase();
                }
                catch (Exception e)
                {
                    return new ResponseBase
                    {
                        ErrorCode = -1,
                        ErrorMessage = e.Message
                    };
                }
            }
        }

        public AdminObjectMulitpleInfoResponse GetMultipleShortcutConfigs(List<string> ids)
        {
            using (AdminConsoleService.PushCulture())
            {
                Logger.Debug("Getting shortcut list.");

                IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();

                var shortcuts = shortcutDAO.GetByGlobalIDs(ids);

                AdminObjectMulitpleInfoResponse response = new AdminObjectMulitpleInfoResponse
                {
                    ObjectIDs = ids,
                    ScanSettings = AdminScanSettingHelper.Instance.Convert(shortcuts[0].ScanSetting),//get the first 
                    ScanSettingsCommon = AdminScanSettingHelper.Instance.FindCommonSetting(shortcuts.Select(a => a.ScanSetting).ToList())
                };

                return response;
            }
        }

        public AdminShortcutInfoResponse Read(string id)
        {
            using (AdminConsoleService.PushCulture())
            {
                using (ITransactionContext transactionContext = TransactionContextFactory.CreateTransactionContext())
                {
                    Shortcut shortcut = DestinationServiceHelper.GetShortcut(id);
                    if (shortcut == null)
                    {
                        throw new DORDALIXException(AdminConsoleResources.ExceptionShortcutNotFound);
                    }

                    IProfileDAO profileDao = DAOClassFactory.DefaultClassFactory.GetProfileDAO();
                    IList<Profile> profiles = profileDao.GetAll();
                    IList<Profile> shortcutProfiles = shortcut.AssociatedProfiles;

                    IDestinationDAO destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();
                    IList<Destination> destinations = destinationDAO.GetAll();

                    var identityStore = SecurityFactory.GetIdentityStore();
                    List<AdminGroup> availableGroups, associatedGroups;
                    ObjectAssociationHelper.FilterAndConvertAssociations(identityStore.AllGroups,
                        p => shortcut.AssociatedGroups.Contains(p.Identity),
                        AdminGroupHelper.Instance,
                        out availableGroups, out associatedGroups);

                    AdminShortcutInfoResponse response = new AdminShortcutInfoResponse
                    {
                        AdminObject = AdminShortcutHelper.Instance.Convert(shortcut),
                        AvailableProfiles = ObjectDatabaseAssociationHelper.FilterAndConvertAssociations(profiles, shortcutProfiles, AdminProfileHelper.Instance),
                        AssociatedProfiles = AdminProfileHelper.Instance.Convert(shortcutProfiles),
                        AvailableGroups = availableGroups,
                        AssociatedGroups = associatedGroups,
                        AvailableDestinations = AdminDestinationHelper.Instance.Convert(destinations),
                    };

                    DordalixDestinationContext destinationContext = new DordalixDestinationContext
                    {
                        IsShortcut = true
                    };

                    DestinationCoordinator destinationCoordinator = new DestinationCoordinator();
                    Destination destination = shortcut.Destination;
                    using (IDestination2 testee = destinationCoordinator.AvailableDestinations[destination.UniqueTypeName].InstantiateDestination(destinationContext))
                    {
                        response.AllowCustomExportSettings = testee.AllowCustomExportSettings;
                        response.AllowEVRSExportSettings = testee.AllowEVRSExportSettings;

                        // If UseAuthenticatedUserCredentials is checked, clear out the Username (and Password when used)
                        // We shouldn't store the Username and Password in the shortcut record when service account is to be used
                        DestinationOptionsXml destinationOptions = AdminDestinationHelper.Instance.ConvertOptions(destination);
                        // When the destination uses the authenticated user's credentials, any
                        // stored user name and password are cleared on the destination before the
                        // connection test, so only session credentials can apply.
                        if (destinationOptions.UseAuthenticatedUserCredentials)
                        {
                            destinationOptions.UserName = string.Empty;
                            destinationOptions.Password = string.Empty;
                            AdminDestinationHelper.Instance.ConvertOptions(destination, destinationOptions);
                        }

                        String user = string.Empty;
                        String password = string.Empty;
                        // The only runtime fields needed for querying user/password level dependent fields are the existing or empty username/password fields
                        GetShortcutCredentials(destination.UniqueTypeName, destinationOptions, null, ref user, ref password);

                        var connectSucceeded = testee.Connect(user, password, destinationOptions.Fields, null);

                        // A failed connect is reported with code -2, but reading goes on so the
                        // shortcut's saved settings are still returned.
                        if (!connectSucceeded)
                        {
                            // Update connect error codes
                            UpdateResponseOnConnectionFailure(testee, response);
                        }

                        ShortcutOptionsXml options = AdminShortcutHelper.Instance.ConvertOptions(shortcut);

                        if (options != null)
                        {
                            try
                            {
                                // Convert the loaded field, scan settings, and export settings into the appropriate
                                // admin equivalents so they can be returned over the wire.
                                List<DestinationField> fields = new List<DestinationField>(DestinationService.GetRuntimeFields(testee, options.Fields, null));
                                response.Fields = AdminDestinationFieldHelper.Instance.Convert(fields);
                                response.ScanSettings = AdminScanSettingHelper.Instance.Convert(options.ScanSettings);
                                response.ExportSettings = AdminExportSettingHelper.Instance.Convert(options.ExportSettings);
                                response.CustomIcon = options.CustomIcon;
                                response.HasValidationScript = options.HasValidationScript;
                            }
                            catch (FieldsNotAvailableException ex)
                            {
                                try
                                {
                                    // Populate default values so scan setting switches can be shown/hidden accordingly.
                                    var runtimeFields = new List<DestinationField>(DestinationService.GetRuntimeFields(testee, null, null));

                                    response.Fields = AdminDestinationFieldHelper.Instance.Convert(runtimeFields);
                                    response.ScanSettings = AdminScanSettingHelper.Instance.Convert(options.ScanSettings);
                                    response.ExportSettings = AdminExportSettingHelper.Instance.Convert(options.ExportSettings);
                                    response.CustomIcon = options.CustomIcon;

                                    // Provide a warning that the Shortcut is incorrect and needs to be configured.
                                    response.ErrorCode = 1;
                                    response.ErrorMessage = ex.Message;
                                }
                                catch
                                {
                                    transactionContext.Rollback();
                                    throw;
                                }
                            }
                            catch
                            {
                                transactionContext.Rollback();
                                throw;
                            }
                        }
                    }

                    // Do not return the password in shortcut AdminObject
                    RestHtmlServiceBase.ObscurePassword(response.AvailableDestinations);
                    transactionContext.Commit();
                    return response;
                }
            }
        }

        public AdminObjectDeleteResponse<AdminShortcut> Delete(string id)
        {
            using (AdminConsoleService.PushCulture())
            {
                IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
                Shortcut shortcut = DestinationServiceHelper.GetShortcut(id);
                var notificationDAO = DAOClassFactory.DefaultClassFactory.GetNotificationDAO();
                // A shortcut that still has notifications cannot be deleted. The check happens
                // before anything is removed.
                if (notificationDAO.GetNotificationsByShortcut(shortcut).Count > 0)
                {
                    throw new DORDALIXException(AdminConsoleResources.NotificationsExistMessage);
                }
                // Personal shortcuts derived from this one go first. The audit is written next,
                // while the shortcut record still exists, and the record is removed last.
                shortcutDAO.DeletePersonalShortcutsByParent(shortcut); // Delete personal shortcuts of this shortcut
                RPReporting.Reporting.CreateAdminAudit().ShortcutRemove(shortcut);
                shortcutDAO.DeleteByPrimaryKey(id);

                AdminObjectDeleteResponse<AdminShortcut> response = new AdminObjectDeleteResponse<AdminShortcut>();

                return response;
            }
        }

        public AdminObjectDeleteResponse<AdminShortcut> DeleteShortcuts(List<string> ids)
        {
            // Each id is deleted in turn with no shared transaction, so a failure partway leaves
            // the earlier deletions in place.
            foreach (var item in ids)
            {
                Delete(item);
            }

            AdminObjectDeleteResponse<AdminShortcut> response = new AdminObjectDeleteResponse<AdminShortcut>();

            return response;
        }

        public AdminObjectUpdateResponse<AdminShortcut> UpdateMultipleShortcutConfigs(AdminObjectUpdateMulitpleRequest request)
        {
            using (AdminConsoleService.PushCulture())
            {
                using (ITransactionContext transactionContext = TransactionContextFactory.CreateTransactionContext())
                {
                    try
                    {
                        IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();

                        var shortcuts = shortcutDAO.GetByGlobalIDs(request.ObjectIDs);

                        //get the scan setting value to set all shortcuts
                        foreach (Shortcut shortcut in shortcuts)
                        {
                            // All scan settings are changed in memory first. Merges start only
                            // after every shortcut has been updated, so a failure in UpdateSetting
                            // leaves nothing merged.
                            shortcut.ScanSetting = AdminScanSettingHelper.Instance.UpdateSetting(shortcut.ScanSetting, request);
                        }
                        foreach (Shortcut shortcut in shortcuts)
                        {
                            shortcutDAO.UpdateWithMerge(shortcut);
                        }
                        // Commit the transaction
                        transactionContext.Flush();
                        transactionContext.Commit();

                        return new AdminObjectUpdateResponse<AdminShortcut>();
                    }
                    catch (Exception)
                    {
                        transactionContext.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Updates a Shortcut.
        /// </summary>
        public AdminObjectUpdateResponse<AdminShortcut> Update(AdminShortcutUpdateRequest request)
        {
            using (AdminConsoleService.PushCulture())
            {
                using (ITransactionContext transactionContext = TransactionContextFactory.CreateTransactionContext())
                {
                    try
                    {
                        // Trim the name.
                        request.AdminObject.Name = request.AdminObject.Name.Trim();

                        IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
                        Shortcut shortcut = AdminShortcutHelper.Instance.Convert(request.AdminObject);

                        // Convert the provided shortcut options.
                        ShortcutOptionsXml shortcutOptions = new ShortcutOptionsXml();
                        shortcutOptions.CustomIcon = request.CustomIcon;

                        // Same forcing of multipage TIFF as in Create, for the same destination
                        // type.
                        if (shortcut.Destination.UniqueTypeName == "{81EDA479-36B8-4D56-AA3C-817720B7A8A4}")//convert multipage to true if file share
                        {
                            request.ExportSettings.TiffMultipage = true;//convert multipage to true if file share
                        }

                        // Fields are set only when at least one is supplied. An empty list leaves
                        // the new options without fields.
                        if (request.Fields != null && request.Fields.Count > 0)
                        {
                            // Remove the username and password runtime fields if they exist.  These fields were generated
                            // for Config to prompt for the credentials to use while connecting to the destination but
                            // should not be sent into the shortcut options, because unless a username was specified in the
                            // original destination options, the username/password should be obtained from the currently
                            // authenticated user of the specified shortcut.
                            RemoveShortcutCredentialFields(request.Fields);

                            shortcutOptions.Fields = AdminDestinationFieldHelper.Instance.Convert(request.Fields);
                        }

                        shortcutOptions.ScanSettings = AdminScanSettingHelper.Instance.Convert(request.ScanSettings);
                        shortcutOptions.ScanSettings.EVRSSettings = AdminConsoleService.StripNonASCIICharacters(shortcutOptions.ScanSettings.EVRSSettings);
                        shortcutOptions.ExportSettings = AdminExportSettingHelper.Instance.Convert(request.ExportSettings);

                        if (shortcutOptions.ExportSettings.ConversionFileType == FileType.PDF &&
                            string.IsNullOrWhiteSpace(shortcutOptions.ExportSettings.PdfOcrLanguage))
                        {
                            throw new DORDALIXException(AdminConsoleResources.PerformOCRLanguageIsRequiredMessage);
                        }

                        shortcutOptions.HasValidationScript = request.HasValidationScript;

                        shortcutOptions.IsVisibleOnThinClient = request.AdminObject.IsVisibleOnThinClient;
                        shortcutOptions.IsVisibleOnMFP = request.AdminObject.IsVisibleOnMFP;
                        shortcutOptions.IsVisibleOnMobile = request.AdminObject.IsVisibleOnMobile;
                        shortcutOptions.AdvancedPermissions = request.AdminObject.AdvancedPermission;
                        // Use the helper to set the options, to ensure the fields are properly serialized.
                        AdminShortcutHelper.Instance.ConvertOptions(shortcut, shortcutOptions);

                        // Convert the provided Groups strings back to an IList<string> and set it on
                        // the shortcut.
                        shortcut.AssociatedGroups = AdminGroupHelper.Instance.ConvertString(request.AssociatedGroups);

                        // Convert the associated profiles (AdminProfile->Profile) and set them on the shortcut.
                        shortcut.AssociatedProfiles = AdminProfileHelper.Instance.Convert(request.AssociatedProfiles);

                        // The audit is given the stored shortcut as read before the merge,
                        // together with the new values, so it can record both the old and the new
                        // state.
                        RPReporting.Reporting.CreateAdminAudit().ShortcutUpdate(shortcutDAO.Get(shortcut.GlobalID), shortcut);
                        shortcut = shortcutDAO.UpdateWithMerge(shortcut);

                        // Commit the transaction
                        transactionContext.Flush();
                        transactionContext.Commit();

                        // Convert the resulting shortcut back to an Admin object and return an admin response.
                        AdminObjectUpdateResponse<AdminShortcut> response = new AdminObjectUpdateResponse<AdminShortcut>
                        {
                            AdminObject = AdminShortcutHelper.Instance.Convert(shortcut),
                        };

                        return response;
                    }
                    catch (Exception)
                    {
                        transactionContext.Rollback();
                        throw;
                    }
                }
            }
        }

        public AdminShortcutConfigResponse Configure(AdminShortcutConfigRequest request)
        {
            using (AdminConsoleService.PushCulture())
            {
                IDestinationDAO destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();
                Destination destination = destinationDAO.Get(request.DestinationID);
                string strDestinationUniqueID = destination.UniqueTypeName;
                DestinationCoordinator destinationCoordinator = new DestinationCoordinator();
                DordalixDestinationContext destinationContext = new DordalixDestinationContext { IsShortcut = true };
                using (IDestination2 testee = destinationCoordinator.AvailableDestinations[strDestinationUniqueID].InstantiateDestination(destinationContext))
                {
                    DestinationOptionsXml destinationOptions = AdminDestinationHelper.Instance.ConvertOptions(destination);

                    // Parse the original options' runtime fields to query user dependent runtime fields like context/site
                    List<DestinationField> originalRuntimeFields = destinationOptions.Fields;

                    String userName = string.Empty;
                    String password = string.Empty;
                    bool shouldPersistCredentials = GetShortcutCredentials(strDestinationUniqueID, destinationOptions, request.Fields, ref userName, ref password);

                    if (CanCreateShortcut(destination))
                    {
                        // Without runtime fields, the call connects with the destination's own
                        // fields to check the account or to fetch default settings and fields. The
                        // conversion result is passed through even though the input is null.
                        if (request.Fields == null)
                        {
                            // This flow may be being used to ensure the Service Account user identified in the destination has
                            // been provisioned in the external data service prior to the shortcut being saved to the server
                            // Or to get default scan and export settings or field values
                            ICollection<DestinationField> runtimeFields = AdminDestinationFieldHelper.Instance.Convert(request.Fields);
                            var connectSucceeded = testee.Connect(userName, password, originalRuntimeFields, runtimeFields);

                            if (connectSucceeded)
                            {
                                // Credentials are written back into the destination options only
                                // after a successful connect, and only when they were given as
                                // runtime fields.
                                if (shouldPersistCredentials)
                                {
                                    destinationOptions.UserName = userName;
                                    destinationOptions.Password = password;

                                    AdminDestinationHelper.Instance.ConvertOptions(destination, destinationOptions);
                                }
                            }

                            runtimeFields = DestinationService.GetRuntimeFields(testee, runtimeFields, AdminDestinationFieldHelper.Instance.Convert(request.CurrentField));
                            //Change hidden fields to visible in pre-process to show a warning message
                            foreach (var field in runtimeFields)
                            {
                                if (field.IsDORDALIXFieldHideOnShortcut)
                                    field.SetHiddenAndVisibleFields(true, false);
                            }
                            var responseFields = AdminDestinationFieldHelper.Instance.Convert(runtimeFields);
                            AdminShortcutConfigResponse response = new AdminShortcutConfigResponse
                            {
                                Fields = responseFields,
                                ScanSetting = AdminScanSettingHelper.Instance.Convert(destination.ScanSetting),
                                ExportSetting = AdminExportSettingHelper.Instance.Convert(destination.ExportSetting),
                                AllowCustomExportSettings = testee.AllowCustomExportSettings,
                                AllowEVRSExportSettings = testee.AllowEVRSExportSettings,
                                HasValidationScript = testee.ValidateOnSubmission,
                            };

                            // Connect failure is added after the response is built, so the fields
                            // and settings are returned along with code -2.
                            if (!connectSucceeded)
                            {
                                // Update connect error codes
                                UpdateResponseOnConnectionFailure(testee, response);
                            }
                            // Any password in the returned fields is masked. A masked value that
                            // is sent back later is ignored by GetShortcutCredentials.
                            RestHtmlServiceBase.ObscurePassword(response.Fields);
                            return response;
                        }

                        var contextRuntimeFields = AdminDestinationFieldHelper.Instance.Convert(request.Fields);
                        var success = testee.Connect(userName, password, originalRuntimeFields, contextRuntimeFields);

                        if (success)
                        {
                            if (shouldPersistCredentials)
                            {
                                destinationOptions.UserName = userName;
                                destinationOptions.Password = password;

                                AdminDestinationHelper.Instance.ConvertOptions(destination, destinationOptions);
                            }
                        }

                        // CurrentField stays null when the request does not name a field being
                        // edited.
                        DestinationField currentField = null;

                        if (request.CurrentField != null)
                        {
                            currentField = AdminDestinationFieldHelper.Instance.Convert(request.CurrentField);
                        }

                        var newFields = DestinationService.GetRuntimeFields(testee, contextRuntimeFields, currentField);
                        var fields = AdminDestinationFieldHelper.Instance.Convert(newFields);
                        AdminShortcutConfigResponse response1 = new AdminShortcutConfigResponse
                        {
                            Fields = fields,
                            ScanSetting = AdminScanSettingHelper.Instance.Convert(destination.ScanSetting),
                            ExportSetting = AdminExportSettingHelper.Instance.Convert(destination.ExportSetting),
                            AllowCustomExportSettings = testee.AllowCustomExportSettings,
                            AllowEVRSExportSettings = testee.AllowEVRSExportSettings,
                            HasValidationScript = testee.ValidateOnSubmission,
                        };

                        if (!success)
                        {
                            // Update connect error codes
                            UpdateResponseOnConnectionFailure(testee, response1);
                        }

                        RestHtmlServiceBase.ObscurePassword(response1.Fields);

                        return response1;
                    }

                    // Refused destinations still report their export capabilities, along with code
                    // -1.
                    AdminShortcutConfigResponse response2 = new AdminShortcutConfigResponse
                    {
                        ErrorCode = -1,
                        ErrorMessage = AdminConsoleResources.ExceptionShortcutCurrentCredentialsNotAllowed,
                        AllowCustomExportSettings = testee.AllowCustomExportSettings,
                        AllowEVRSExportSettings = testee.AllowEVRSExportSettings,
                    };
                    RestHtmlServiceBase.ObscurePassword(response2.Fields);

                    return response2;
                }
            }
        }

        /// <summary>
        /// True only when an Internal:Password field exists and its value equals the mask produced
        /// for it. In that case the value is a placeholder returned by the console, not a real
        /// password.
        /// </summary>
        private bool IsPasswordFieldObscured(ICollection<AdminDestinationField> runtimeFields)
        {
            bool isObscured = false;
            if (runtimeFields != null)
            {
                // Fields are indexed by Name, so the lookup below relies on a single field named
                // Internal:Password.
                KeyedList<string, AdminDestinationField> fieldsByName = new KeyedList<string, AdminDestinationField>(runtimeFields, _field => _field.Name);

                if (fieldsByName.ContainsKey("Internal:Password"))
                {
                    string strPassword = fieldsByName["Internal:Password"].Value.Value;
                    if (strPassword.Equals(RestHtmlServiceBase.GetPasswordMask(strPassword)))
                    {
                        isObscured = true;
                    }
                }
            }
            return isObscured;
        }

        /// <summary>
        /// Fills user and password for a connection attempt. Returns true only when the runtime
        /// fields supplied an Internal:UserName, which tells callers to write these credentials
        /// back into the destination options after a successful connect.
        /// </summary>
        private bool GetShortcutCredentials(string strDestinationUniqueID, DestinationOptionsXml destinationOptions, ICollection<AdminDestinationField> runtimeFields, ref String user, ref String password)
        {
            // Always return false for external shortcuts
            if ("{2928510F-A5BD-4919-A840-35E9661E1F63}".Equals(strDestinationUniqueID))
            {
                user = String.Empty;
                password = String.Empty;
                return false;
            }

            bool shouldPersistCredentials = false;
            if (runtimeFields != null)
            {
                KeyedList<string, AdminDestinationField> fieldsByName = new KeyedList<string, AdminDestinationField>(runtimeFields, field => field.Name);

                // If the runtime fields passed in still contain the obscured password placeholder, we should not
                // attempt to read the user name and password, since server validation mechanisms will fail to connect.
                if (!IsPasswordFieldObscured(runtimeFields))
                {
                    // If this field was sent into the service (instead of a null reference), this is an indication that when we ultimately
                    // save the destination options they should have these values.
                    // Only the destination options (and service account/admin console authenticated user) are given consideration by
                    // the destination implementations when determining which credentials to use.
                    // It should be noted that because runtime fields are being used to submit these values,
                    // any destination implementation which honors them must change their default credentials flag to _false_
                    // so that these credentials will not be discarded, since the username has been explicitly provided at runtime.
                    if (fieldsByName.ContainsKey("Internal:UserName"))
                    {
                        user = fieldsByName["Internal:UserName"].Value.Value;

                        shouldPersistCredentials = true;
                    }

                    // A password is read only together with the rest of these fields. When a user
                    // name is present without a password, password keeps the value the caller
                    // passed in.
                    if (fieldsByName.ContainsKey("Internal:Password"))
                    {
                        password = fieldsByName["Internal:Password"].Value.Value;
                    }
                }
            }

            // No explicit user name came in at runtime, so the stored destination options decide
            // which credentials are used.
            if (!shouldPersistCredentials)
            {
                // The runtime fields don't define a username to use explicitly, consult the destination options.
                // This allows for the scenario where the user typed a username/password into the destination configuration dialog but did not specify
                // a shortcut scope... all shortcuts going forward should use those credentials
                if (destinationOptions.UseAuthenticatedUserCredentials)
                {
                    // If the destination options don't specify a user name, we will attempt to use the "impersonated"
                    // session credentials.
                    if (String.IsNullOrEmpty(destinationOptions.UserName))
                    {
                        // This takes the credentials of the current session, so the result depends
                        // on who called the service.
                        DordalixSession.GetCurrentSessionCredentialsHelper(ref user, ref password);
                    }
                    else
                    {
                        // In the case of _explicit_ destination options username, we _always_ honor that value instead of possibly considering local authenticated user.
                        user = destinationOptions.UserName;
                        password = destinationOptions.Password;
                    }
                }
                else
                {
                    // Destination is configured to use explicit user and password.  Destination implementation
                    // should not have attempted to use service account, so we explicitly set these values
                    // to ensure they cannot be ambiguous (from an API/WCF/REST client perspective).
                    user = destinationOptions.UserName;
                    password = destinationOptions.Password;
                }
            }

            return shouldPersistCredentials;
        }

        /// <summary>
        /// Credential runtime fields are taken out of the list in place. This changes the caller's
        /// request object before the fields are converted into shortcut options.
        /// </summary>
        private void RemoveShortcutCredentialFields(List<AdminDestinationField> fields)
        {
            if (fields != null)
            {
                KeyedList<string, AdminDestinationField> fieldsByName = new KeyedList<string, AdminDestinationField>(fields, field => field.Name);

                // The password field is removed only when a user name field is present, so a
                // password sent on its own stays in the list.
                if (fieldsByName.ContainsKey("Internal:UserName"))
                {
                    fields.Remove(fieldsByName["Internal:UserName"]);
                    fields.Remove(fieldsByName["Internal:Password"]);
                }
            }
        }

        /// <summary>
        /// Only for the one destination type checked here, a shortcut is refused when its
        /// destination connects with the logged-in user's credentials. Every other destination type
        /// is always allowed.
        /// </summary>
        private bool CanCreateShortcut(Destination destination)
        {
            if ("{B2E04533-FF14-47A1-A5C2-399C0F464443}".Equals(destination.UniqueTypeName))
            {
                //Http destination should not allow to be created from the command line or IC if it uses logged-in user credentails
                DestinationOptionsXml destinationOptions = AdminDestinationHelper.Instance.ConvertOptions(destination);
                return !destinationOptions.UseAuthenticatedUserCredentials;
            }

            return true;
        }

        /// <summary>
        /// Sets ErrorCode -2 for a failed connect. For CMIS destinations, the destination's own
        /// error text is used as it is. Otherwise a generic or detailed message is wrapped in the
        /// credentials prompt suggestion.
        /// </summary>
        private void UpdateResponseOnConnectionFailure(IDestination2 destination2, ResponseBase response)
        {
            response.ErrorCode = -2;

            // Default error message which may be overridden
            string credentialsPromptSuggestion = AdminConsoleResources.ExceptionFailToConnect_WithCredentialsPromptTailSuggestion;

            // Determine if the destination has provided an error message -
            // use it instead of the default
            if (destination2 is CmisDestination)
            {
                response.ErrorMessage = destination2.connectError;
                return;
            }
            // When the destination reported no error text, the generic connect failure message is
            // used instead.
            var connectErrorMessage = !String.IsNullOrWhiteSpace(destination2.connectError) ?
                String.Format(AdminConsoleResources.ExceptionFailToConnectWithDetailedMessage, destination2.connectError) :
                AdminConsoleResources.ExceptionFailToConnect;

            // The cast to object makes the string go in as a single format argument for the
            // suggestion text.
            response.ErrorMessage = string.Format(credentialsPromptSuggestion, (object)connectErrorMessage);
        }
    }
}
