/*
 * Exposes administrative operations on scan destinations: listing, reading, creating, updating,
 * copying and deleting them, plus bulk scan-setting edits and discovery of destination types.
 * Requests arrive as admin-facing objects, are converted by the Admin*Helper singletons into
 * stored Destination records whose Options hold a serialized DestinationOptionsXml, and are
 * persisted through the DAO from DAOClassFactory.DefaultClassFactory. Create and Update test the
 * connection with ConnectToValidate before saving, and blank stored credentials when
 * authenticated-user credentials are chosen. Create, Update and UpdateMultipleDestinationConfigs
 * run inside a transaction. Returned objects or fields are passed through
 * RestHtmlServiceBase.ObscurePassword before leaving the service, in every method except
 * GetFromDestinationID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Activation;

using Galtarix.Common.Destinations;
using Galtarix.Common.Security;
using Galtarix.Common.Destinations.CMIS;
using Galtarix.Common.Utils.Xml;

using Galtarix.DORDALIX.Services.Contracts.Administrative;
using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
using Galtarix.DORDALIX.DataManager;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Common.Settings.Scan;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Security;
using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.Destinations.Coordinator;
using Galtarix.DORDALIX.Reporting;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Utils.Error;
using Galtarix.DORDALIX.DataModel.WCF;
using System.Drawing.Printing;
using Galtarix.DORDALIX.DataModel.Common.Settings.Image;

namespace Galtarix.DORDALIX.Services.Implementation.Administrative
{
    /// <summary>
    /// The service holds no fields; each call builds its own DAOs, coordinators and transactions,
    /// so calls share no in-memory state.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class AdminDestinationService : IAdminDestinationService
    {
        #region IDestinationService implementation
        /// <summary>
        /// Gets all destinations in the current system. It gets all destinations from DB and uses Conversion of the XML file if
        /// necessary after successful conversion it saves the XML again. (Until we change the destination DAL structure)
        /// </summary>
        /// <returns>AdminObjectListResponse</returns>
        public AdminObjectListResponse<AdminDestination> GetAll()
        {
            // The culture pushed here stays in effect until the using block is disposed, which
            // covers the culture-aware sort below.
            using (AdminConsoleService.PushCulture())
            {
                IDestinationDAO destinationDAO =
                    DAOClassFactory.DefaultClassFactory.GetDestinationDAO();

                // The DAO already orders by name, and SortInCulture then reorders the same list by
                // Name under the pushed culture before the records are converted to admin objects.
                AdminObjectListResponse<AdminDestination> destinationList = new AdminObjectListResponse<AdminDestination>
                {
                    AdminObjects = AdminDestinationHelper.Instance.Convert(
                        AdminConsoleService.SortInCulture(destinationDAO.GetAllOrderByName(), d => d.Name)
                        )
                };

                // Passwords are masked only after conversion, so the stored Destination records
                // themselves are not changed.
                RestHtmlServiceBase.ObscurePassword(destinationList.AdminObjects);

                return destinationList;
            }
        }

        /// <summary>
        /// Get Destination from destinationID
        /// </summary>
        /// <param name="id">Global ID of destination</param>
        /// <returns>Destination</returns>
        public Destination GetFromDestinationID(Guid id)
        {
            // Unlike the other readers, this returns the stored Destination directly, without
            // conversion, culture push or password masking.
            IDestinationDAO destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();
            return destinationDAO.Get(id);
        }

        /// <summary>
        /// Create a new destination
        /// </summary>
        /// <param name="request">Destination to create</param>
        /// <returns>Created object</returns>
        public AdminObjectCreateResponse<AdminDestination> Create(AdminDestinationCreateRequest request)
        {
            using (AdminConsoleService.PushCulture())
            {
                using (ITransactionContext transaction = TransactionContextFactory.CreateTransactionContext())
                {
                    // The name is trimmed on the request object itself, so the trimmed value is
                    // what both the conversion below and the returned object see.
                    request.AdminObject.Name = request.AdminObject.Name.Trim();
                    // The conversion produces the Destination shell; its Options, groups and
                    // profiles are filled in further down before insert.
                    Destination destination = AdminDestinationHelper.Instance.Convert(request.AdminObject);
                    // Check if destination has PDF type with single-page settings and modify it
                    if (destination.UniqueTypeName == "{81EDA479-36B8-4D56-AA3C-817720B7A8A4}")
                    {
                        // For this one destination type ID, the incoming export settings are
                        // forced to TiffMultipage before they are converted into the options.
                        request.ExportSettings.TiffMultipage = true;
                    }

                    // Credentials, visibility flags, fields and settings are gathered into one
                    // options object, which later becomes the Destination's serialized Options.
                    // For the type ID that ConnectToValidate never connects to, authenticated-user
                    // credentials are always switched on, whatever the request says.
                    DestinationOptionsXml destinationOptions = new DestinationOptionsXml()
                    {
                        Fields = AdminDestinationFieldHelper.Instance.Convert(request.Fields),
                        UserName = request.AdminObject.AuthUser,
                        Password = request.AdminObject.AuthPassword,
                        IsVisibleOnMFP = request.AdminObject.IsVisibleOnMFP,
                        IsVisibleOnMobile = request.AdminObject.IsVisibleOnMobile,
                        IsVisibleOnThinClient = request.AdminObject.IsVisibleOnThinClient,
                        AdvancedPermissions = request.AdminObject.AdvancedPermission,
                        UseAuthenticatedUserCredentials = destination.UniqueTypeName == "{2928510F-A5BD-4919-A840-35E9661E1F63}" || request.AdminObject.UseAuthenticatedUserCredentials,
                        ScanSettings = AdminScanSettingHelper.Instance.Convert(request.ScanSettings),
                        ExportSettings = AdminExportSettingHelper.Instance.Convert(request.ExportSettings),
                        CustomIcon = request.CustomIcon
                    };
                    // EVRS settings are reduced to ASCII characters before storage.
                    destinationOptions.ScanSettings.EVRSSettings = AdminConsoleService.StripNonASCIICharacters(destinationOptions.ScanSettings.EVRSSettings);

                    // A PDF conversion type requires a non-blank OCR language; the check runs
                    // before any connection attempt or database write.
                    if (destinationOptions.ExportSettings.ConversionFileType == FileType.PDF && string.IsNullOrWhiteSpace(destinationOptions.ExportSettings.PdfOcrLanguage))
                    {
                        throw new DORDALIXException(Resources.AdminConsoleResources.PerformOCRLanguageIsRequiredMessage);
                    }

                    // The connection test uses the credentials from the request, or session
                    // credentials when they are blank and authenticated-user mode is on. It throws
                    // with ErrorCode -2 on failure, so nothing is inserted for a destination that
                    // cannot be reached.
                    ConnectToValidate(destination.UniqueTypeName, destinationOptions);

                    // Blanking happens after the connection test on purpose: the test may need the
                    // typed credentials, but the stored options must not keep them when the user's
                    // own credentials will be used at run time.
                    if (destinationOptions.UseAuthenticatedUserCredentials)
                    {
                        destinationOptions.UserName = string.Empty;
                        destinationOptions.Password = string.Empty;
                    }

                    // This writes the options into the destination, so any change to
                    // destinationOptions after this line would not be stored.
                    AdminDestinationHelper.Instance.ConvertOptions(destination, destinationOptions);

                    // Groups arrive as strings and profiles as admin objects; both lists replace
                    // whatever the conversion above produced.
                    destination.AssociatedGroups = AdminGroupHelper.Instance.ConvertString(request.AssociatedGroups).ToList();

                    destination.AssociatedProfiles = AdminProfileHelper.Instance.Convert(request.AssociatedProfiles).ToList();

                    IDestinationDAO destinationDAO =
                        DAOClassFactory.DefaultClassFactory.GetDestinationDAO();

                    // Insert returns the stored entity, which replaces the local reference so the
                    // response and the audit reflect what was saved.
                    destination = destinationDAO.Insert(destination);
                    AdminObjectCreateResponse<AdminDestination> response = new AdminObjectCreateResponse<AdminDestination>
                    {
                        AdminObject = AdminDestinationHelper.Instance.Convert(destination)
                    };

                    // Flush pushes the pending insert so constraint violations surface here,
                    // inside the try, where they lead to rollback instead of a commit.
                    try
                    {                        
                        // Flush does a bulk Update/Insert and be sure the constraints are not violated
                        // Once created transaction should be committed
                        transaction.Flush();
                        // The audit entry is written between flush and commit, so a failing audit
                        // also rolls the new destination back.
                        RPReporting.Reporting.CreateAdminAudit().DestinationAdd(destination);
                        transaction.Commit();
                    }
                    catch
                    {
                        // The exception is rethrown after rollback, so callers still see the
                        // original error.
                        transaction.Rollback();
                        throw;
                    }

                    // Masking is applied to the response copy after commit, so the stored password
                    // is unaffected.
                    RestHtmlServiceBase.ObscurePassword(response.AdminObject);

                    return response;
                }
            }
        }
        
        /// <summary>
        /// Reads destination info
        /// </summary>
        /// <param name="id">Identifier of destination to read</param>
        /// <returns>Destination info response</returns>
        public AdminDestinationInfoResponse Read(string id)
        {
            using (AdminConsoleService.PushCulture())
            {
                IDestinationDAO destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();
                // A missing ID results in a DORDALIXException rather than a null response.
                Destination destination = destinationDAO.Get(id);

                if (destination == null)
                {
                    throw new DORDALIXException(Resources.AdminConsoleResources.ExceptionDestinationNotFound);
                }

                // Get all Destinations
                DestinationCoordinator destCoordinator = new DestinationCoordinator();

                // The identity store supplies the full group list, which is split below into
                // groups this destination is associated with and those still available.
                IIdentityStore identityStore = SecurityFactory.GetIdentityStore();

                // Get Profiles for AdminProfiles
                IProfileDAO profileDAO = DAOClassFactory.DefaultClassFactory.GetProfileDAO();

                // Get Groups for AdminGroups
                List<AdminGroup> availableGroups;
                List<AdminGroup> associatedGroups;
                // The predicate matches a group when its Identity appears in the destination's
                // AssociatedGroups strings; matches go to associatedGroups and the rest to
                // availableGroups.
                ObjectAssociationHelper.FilterAndConvertAssociations(identityStore.AllGroups, (a => destination.AssociatedGroups.Contains(a.Identity)), AdminGroupHelper.Instance, out availableGroups, out associatedGroups);

                // Get profiles
                IEnumerable<Profile> profiles = profileDAO.GetAll();

                // Get options for the destination
                DestinationOptionsXml destinationOptions =
                    AdminDestinationHelper.Instance.ConvertOptions(destination);

                // Destination types are listed by name, and available profiles are all stored
                // profiles minus those already associated with this destination.
                AdminDestinationInfoResponse destinationInfo = new AdminDestinationInfoResponse
                {
                    AdminObject = AdminDestinationHelper.Instance.Convert(destination),
                    DestinationTypes = AdminDestinationTypeHelper.Instance.Convert(destCoordinator.AvailableDestinations.Values.OrderBy(x => x.Name)),
                    Fields = AdminDestinationFieldHelper.Instance.Convert(destinationOptions.Fields),
                    AvailableProfiles = ObjectDatabaseAssociationHelper.FilterAndConvertAssociations(profiles, destination.AssociatedProfiles, AdminProfileHelper.Instance),
                    AssociatedProfiles = AdminProfileHelper.Instance.Convert(destination.AssociatedProfiles),
                    AvailableGroups = availableGroups,
                    AssociatedGroups = associatedGroups,
                    ScanSettings = AdminScanSettingHelper.Instance.Convert(destinationOptions.ScanSettings),
                    ExportSettings = AdminExportSettingHelper.Instance.Convert(destinationOptions.ExportSettings),
                    CustomIcon = destinationOptions.CustomIcon
                };

                // See if the destination allows credentials to be set via DordalixSetup
                IDestinationFactory destinationFactory = destCoordinator.AvailableDestinations[destination.UniqueTypeName];

                // A throwaway instance is created only to read its capability flags; the using
                // block disposes it straight away.
                using (IDestination2 instantiatedDestination = destinationFactory.InstantiateDestination(null))
                {
                    destinationInfo.AllowCustomExportSettings = instantiatedDestination.AllowCustomExportSettings;
                    destinationInfo.AllowEVRSExportSettings = instantiatedDestination.AllowEVRSExportSettings;
                    destinationInfo.AllowSetupCredentials = destinationFactory.AllowSetupCredentials;
                }

                // When authenticated-user credentials are on, the stored credentials were blanked
                // at save time, so the current session's credentials are shown instead.
                if (destinationInfo.AdminObject.UseAuthenticatedUserCredentials)
                {
                    string user = string.Empty;
                    string password = string.Empty;
                    // Credentials are stored as DORDALIX environment settings therefore we check the current session for credentials
                    DordalixSession.GetCurrentSessionCredentialsHelper(ref user, ref password);
                    // The session credentials replace AuthUser and AuthPassword, and the password
                    // is then masked by the call below.
                    destinationInfo.AdminObject.AuthUser = user;
                    destinationInfo.AdminObject.AuthPassword = password;
                }

                // Masking runs last, so both stored and session passwords leave the service
                // obscured.
                RestHtmlServiceBase.ObscurePassword(destinationInfo.AdminObject);

                return destinationInfo;
            }
        }

        /// <summary>
        /// Updates the destination.
        /// </summary>
        /// <param name="request">The destination to update.</param>
        /// <returns>
        /// Updated object.
        /// </returns>
        public AdminObjectUpdateResponse<AdminDestination> Update(AdminDestinationUpdateRequest request)
        {
            using (AdminConsoleService.PushCulture())
            {
                using (ITransactionContext transaction = TransactionContextFactory.CreateTransactionContext())
                {
                    try
                    {
                        // The whole update sits inside one try, so any exception from validation,
                        // connection, audit or save rolls the transaction back.
                        request.AdminObject.Name = request.AdminObject.Name.Trim();
                        Destination destination = AdminDestinationHelper.Instance.Convert(request.AdminObject);

                        // Check if destination has PDF type with single-page settings and modify it
                        if (destination.UniqueTypeName == "{81EDA479-36B8-4D56-AA3C-817720B7A8A4}")
                        {
                            // The same type-specific TiffMultipage rule as in Create is applied
                            // before the export settings are converted.
                            request.ExportSettings.TiffMultipage = true;
                        }

                        // Unlike Create, the visibility flags and AdvancedPermissions are not set
                        // here; they are copied in after the connection test.
                        DestinationOptionsXml destinationOptions = new DestinationOptionsXml()
                        {
                            Fields = AdminDestinationFieldHelper.Instance.Convert(request.Fields),
                            UserName = request.AdminObject.AuthUser,
                            Password = request.AdminObject.AuthPassword,
                            UseAuthenticatedUserCredentials = destination.UniqueTypeName == "{2928510F-A5BD-4919-A840-35E9661E1F63}" || request.AdminObject.UseAuthenticatedUserCredentials,
                            ScanSettings = AdminScanSettingHelper.Instance.Convert(request.ScanSettings),
                            ExportSettings = AdminExportSettingHelper.Instance.Convert(request.ExportSettings),
                            CustomIcon = request.CustomIcon
                        };
                        // EVRS settings are reduced to ASCII characters, as in Create.
                        destinationOptions.ScanSettings.EVRSSettings = AdminConsoleService.StripNonASCIICharacters(destinationOptions.ScanSettings.EVRSSettings);
                        
                        if (destinationOptions.ExportSettings.ConversionFileType == FileType.PDF && string.IsNullOrWhiteSpace(destinationOptions.ExportSettings.PdfOcrLanguage))
                        {
                            throw new DORDALIXException(Resources.AdminConsoleResources.PerformOCRLanguageIsRequiredMessage);
                        }

                        IDestinationDAO destinationDAO =
                            DAOClassFactory.DefaultClassFactory.GetDestinationDAO();

                        // The stored record is loaded by the GlobalID carried in the request; it
                        // feeds the password-mask check, the authentication-mode check and the
                        // audit.
                        Destination originalDestination = destinationDAO.Get(destination.GlobalID);
                        // The stored Options string is deserialized back into
                        // DestinationOptionsXml to reach the stored password.
                        DestinationOptionsXml originalDestinationOptions = XmlSerializerUtil.FromXmlDataContract<DestinationOptionsXml>(originalDestination.Options);
                        // DecryptXmlData yields the stored password in readable form, despite the
                        // variable name, and it is compared against the mask below.
                        string originalPasswordEcrypted = SecureDataHelper.DecryptXmlData(originalDestinationOptions.Password);
                        // Clients receive only a masked password. If the submitted value equals
                        // the mask of the stored password, the user did not change it, so the real
                        // stored password is put back. Any other value is taken as a new password.
                        if (destinationOptions.Password == RestHtmlServiceBase.GetPasswordMask(originalPasswordEcrypted))
                        {
                            destinationOptions.Password = originalPasswordEcrypted;
                        }

                        // This check runs against the stored state before the connection test, so
                        // a forbidden credential-mode switch fails without any connection attempt.
                        ValidateAuthenticationMode(originalDestination, request.AdminObject);

                        // The connection is tested with the restored or new password before
                        // anything is saved.
                        ConnectToValidate(destination.UniqueTypeName, destinationOptions);

                        // The stored credentials are cleared when authenticated-user mode is on,
                        // for the same reason as in Create.
                        if (destinationOptions.UseAuthenticatedUserCredentials)
                        {
                            destinationOptions.UserName = string.Empty;
                            destinationOptions.Password = string.Empty;
                        }

                        // Visibility and permission flags are copied only now, still before
                        // ConvertOptions writes the options into the destination.
                        destinationOptions.IsVisibleOnThinClient = request.AdminObject.IsVisibleOnThinClient;
                        destinationOptions.IsVisibleOnMFP = request.AdminObject.IsVisibleOnMFP;
                        destinationOptions.IsVisibleOnMobile = request.AdminObject.IsVisibleOnMobile;
                        destinationOptions.AdvancedPermissions = request.AdminObject.AdvancedPermission;

                        AdminDestinationHelper.Instance.ConvertOptions(destination, destinationOptions);

                        destination.AssociatedGroups = AdminGroupHelper.Instance.ConvertString(request.AssociatedGroups).ToList();
                        destination.AssociatedProfiles = AdminProfileHelper.Instance.Convert(request.AssociatedProfiles).ToList();

                        // The audit compares the stored record with the new one before the merge,
                        // while originalDestination still holds the old values.
                        RPReporting.Reporting.CreateAdminAudit().DestinationUpdate(originalDestination, destination);

                        // Perform the update operation
                        destination = destinationDAO.UpdateWithMerge(destination);
                        // Flush and commit follow the merge, so the response is built only after
                        // the change is durable.
                        transaction.Flush();
                        transaction.Commit();

                        AdminObjectUpdateResponse<AdminDestination> response = new AdminObjectUpdateResponse<AdminDestination>
                        {
                            AdminObject = AdminDestinationHelper.Instance.Convert(destination)
                        };

                        RestHtmlServiceBase.ObscurePassword(response.AdminObject);

                        return response;
                    }
                    catch (Exception)
                    {
                        // Rollback undoes the merge and the audit write, and rethrowing keeps the
                        // original error for the caller.
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the specified id.
        /// </summary>
        /// <param name="id">The identifier of the object to delete.</param>
        /// <returns>Empty response.</returns>
        public AdminObjectDeleteResponse<AdminDestination> Delete(string id)
        {
            using (AdminConsoleService.PushCulture())
            {
                IDestinationDAO destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();
                IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();

                // The record is loaded before deletion, because its Options are still needed after
                // the row is removed.
                Destination dest = destinationDAO.Get(id);

                // Shortcuts that point to this destination are removed first, through
                // AdminShortcutService, so each goes through that service's own delete logic.
                IList<Shortcut> shortcuts = shortcutDAO.GetShortcutsByDestination(dest);
                AdminShortcutService shortcutService = new AdminShortcutService();
                try
                {
                    // Shortcuts are deleted one at a time, so those deleted before a failing one
                    // stay deleted.
                    foreach (Shortcut s in shortcuts)
                    {
                        shortcutService.Delete(s.GlobalID.ToString());
                    }
                }
                catch (DORDALIXException ex)
                {
                    // When a shortcut cannot be removed because of existing notifications, the
                    // message is reworded to refer to the destination's shortcuts. Any other
                    // DORDALIXException is rethrown unchanged.
                    if (ex.Message.Contains(Resources.AdminConsoleResources.NotificationsExistMessage))
                    {
                        throw new DORDALIXException("This destination has shortcuts that are" + Resources.AdminConsoleResources.NotificationsExistMessage.Replace("This shortcut is", " "));
                    }
                    throw;
                }

                // The audit entry is written before the row is removed, while dest still describes
                // the stored destination.
                RPReporting.Reporting.CreateAdminAudit().DestinationRemove(dest);
                // This delete is not wrapped in a transaction here, so the shortcut deletions
                // above are not undone if it fails.
                destinationDAO.DeleteByPrimaryKey(id);

                if (dest.UniqueTypeName.Equals("{b5ce83a9-64a8-4c01-89f9-8880b7888ace}"))
                {
                    // Check if the SharePoint equivalent (used for CMIS Destination) is trying to be deleted.
                    DestinationOptionsXml destinationOptions = XmlSerializerUtil.FromXmlDataContract<DestinationOptionsXml>(dest.Options);
                    // Single requires exactly one field named SiteURL in the stored options and
                    // throws otherwise.
                    string url = destinationOptions.Fields.Single(p => p.Name.Equals("SiteURL")).Value.Value;

                    // Only when the URL is recognised as a cloud address is the linked OAuth2
                    // destination removed, using the DestinationID field from the same options.
                    if (CmisCloudHelper.Instance.IsCloud(url))
                    {
                        string destinationId = destinationOptions.Fields.Single(p => p.Name.Equals("DestinationID")).Value.Value;
                        CmisCloudHelper.Instance.DeleteOAuth2Destination(destinationId);
                    }
                }
            }

            return new AdminObjectDeleteResponse<AdminDestination>();
        }

        /// <summary>
        /// Deletes each ID in order by calling Delete; an exception stops the loop, and
        /// destinations already deleted stay deleted.
        /// </summary>
        public AdminObjectDeleteResponse<AdminDestination> DeleteDestinations(List<string> ids)
        {
            foreach (String id in ids)
            {
                Delete(id);
            }
            return new AdminObjectDeleteResponse<AdminDestination>();
        }
        #endregion

        #region IDestinationService implementation - Extensions
        /// <summary>
        /// Gets the destination types.
        /// </summary>
        /// <returns>Available destination types</returns>
        public AdminObjectListResponse<AdminDestinationType> GetDestinationTypes()
        {
            // Enumerates available destination types
            DestinationCoordinator destinationCoordinator = new DestinationCoordinator();

            // SortedList keeps the types ordered by their display Name; because Add rejects
            // duplicate keys, two factories with the same Name would make this method throw.
            SortedList<string, AdminDestinationType> sortedDestinationTypes = new SortedList<string, AdminDestinationType>();
            foreach (KeyValuePair<string, IDestinationFactory> destinationFactory in destinationCoordinator.AvailableDestinations)
            {
                sortedDestinationTypes.Add(destinationFactory.Value.Name, AdminDestinationTypeHelper.Instance.Convert(destinationFactory.Value));
            }

            // Only the sorted values are returned, so callers get the types in name order.
            AdminObjectListResponse<AdminDestinationType> destinationTypes = new AdminObjectListResponse<AdminDestinationType>() { AdminObjects = sortedDestinationTypes.Values };
            return destinationTypes;
        }

        /// <summary>
        /// Configures the destination.
        /// </summary>
        ///<param name="request">The destination configuration information.</param>
        /// <returns>
        /// Updated configured destination.
        /// </returns>
        public AdminDestinationConfigResponse ConfigureDestination(AdminDestinationConfigRequest request)
        {
            using (AdminConsoleService.PushCulture())
            {
                // The request's UniqueName picks the destination factory from the coordinator's
                // registry.
                string uniqueDestinationName = request.DestinationType.UniqueName;
                DestinationCoordinator destinationCoordinator = new DestinationCoordinator();

                IDestinationFactory destinationFactory =
                    destinationCoordinator.AvailableDestinations[uniqueDestinationName];

                // Fields will be empty if the request is for a new destination, which should just return a configuration with no values.
                if (request.Fields == null)
                {
                    // With no fields, a fresh instance is asked for its initial connection fields
                    // by passing null for both the set fields and the current field.
                    using (IDestination2 destinationObject = destinationFactory.InstantiateDestination(null))
                    {
                        // The returned fields are converted to admin form and have their passwords
                        // masked before they are returned.
                        ICollection<DestinationField> fields = destinationObject.GetConnectionFields(null, null);
                        List<AdminDestinationField> returnFields = AdminDestinationFieldHelper.Instance.Convert(fields);
                        AdminDestinationConfigResponse response = new AdminDestinationConfigResponse()
                        {
                            Fields = returnFields,
                            AllowCustomExportSettings = destinationObject.AllowCustomExportSettings,
                            AllowEVRSExportSettings = destinationObject.AllowEVRSExportSettings,
                            AllowSetupCredentials = destinationFactory.AllowSetupCredentials
                        };

                        RestHtmlServiceBase.ObscurePassword(response.Fields);
                        return response;
                    }
                }

                // The fields already entered are converted back to DestinationField so the
                // destination can work out its connection fields from them.
                IList<DestinationField> setFields = AdminDestinationFieldHelper.Instance.Convert(request.Fields);
                using (IDestination2 destinationObject = destinationFactory.InstantiateDestination(null))
                {
                    // Both the entered fields and the converted CurrentField are passed in, and
                    // the destination returns the resulting field collection.
                    ICollection<DestinationField> fields = destinationObject.GetConnectionFields(setFields,
                        AdminDestinationFieldHelper.Instance.Convert(request.CurrentField));

                    AdminDestinationConfigResponse response = new AdminDestinationConfigResponse()
                    {
                        Fields = AdminDestinationFieldHelper.Instance.Convert(fields),
                        AllowCustomExportSettings = destinationObject.AllowCustomExportSettings,
                        AllowEVRSExportSettings = destinationObject.AllowEVRSExportSettings,
                        AllowSetupCredentials = destinationFactory.AllowSetupCredentials
                    };

                    RestHtmlServiceBase.ObscurePassword(response.Fields);
                    return response;
                }
            }
        }

        /// <summary>
        /// Returns the destination name if it is unique, otherwise it returns a unique destination name.
        /// </summary>
        /// <param name="dao">The destination DAO instance.</param>
        /// <param name="name">The destination name to check for uniqueness.</param>
        /// <returns>Unique destination name</returns>
        public static string GetUniqueDestinationName(IDestinationDAO dao, string name)
        {
            // Each candidate name is checked through the DAO, one lookup per try. Example: if
            // "Scan" is free it is returned as is.
            if (dao.GetByName(name) == null)
            {
                return name;
            }

            // If "Scan" is taken, "Scan - Copy" is tried next and is returned when free.
            string uniqueName = string.Format("{0} - Copy", name);
            if (dao.GetByName(uniqueName) != null)
            {
                // When "Scan - Copy" is also taken, numbering starts at 2, giving "Scan - Copy
                // (2)", "Scan - Copy (3)" and so on, and the first free name is returned.
                for (int i = 2; i < int.MaxValue; i++)
                {
                    uniqueName = string.Format("{0} - Copy ({1})", name, i);
                    if (dao.GetByName(uniqueName) == null)
                    {
                        return uniqueName;
                    }
                }
            }

            // This is reached when the name or its " - Copy" form is free, and it then returns
            // "name - Copy".
            return uniqueName;
        }

        /// <summary>
        /// Copy destinations
        /// </summary>
        /// <param name="ids">IDs of destination(s) to copy</param>
        /// <returns>Empty response</returns>
        public ResponseBase CopyDestinations(List<string> ids)
        {
            // Copies run without a transaction, and any exception is turned into a failed response
            // instead of being thrown.
            using (AdminConsoleService.PushCulture())
            {
                try
                {
                    IDestinationDAO destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();

                    // Only IDs that resolve to stored destinations are copied; the DAO decides
                    // what unknown IDs yield.
                    IList<Destination> destinations = destinationDAO.GetByGlobalIDs(ids);
                    foreach (Destination dest in destinations)
                    {
                        // Converting to the admin object and back produces a new Destination built
                        // from the source's admin-visible values.
                        Destination newDest = AdminDestinationHelper.Instance.Convert(
                            AdminDestinationHelper.Instance.Convert(dest));

                        // The copy gets "Name - Copy" or a numbered variant, so inserting it does
                        // not reuse the source's name.
                        newDest.Name = GetUniqueDestinationName(destinationDAO, dest.Name);
                        // The serialized options string is assigned directly, so the copy keeps
                        // the source's fields, settings and stored credentials.
                        newDest.Options = dest.Options;
                        // A new list is built so that changing the copy's groups does not change
                        // the source's list.
                        newDest.AssociatedGroups = new List<string>(dest.AssociatedGroups);
                        newDest.AssociatedProfiles = AdminProfileHelper.Instance.Convert(
                            AdminProfileHelper.Instance.Convert(dest.AssociatedProfiles)).ToList();
                        // Each copy is inserted at once; if a later copy fails, earlier copies
                        // stay stored.
                        destinationDAO.Insert(newDest);
                    }
                }
                catch (Exception ex)
                {
                    // ErrorCode -1 with the exception message signals failure to the caller; a
                    // default ResponseBase signals success.
                    return
                        new ResponseBase()
                        {
                            ErrorCode = -1,
                            ErrorMessage = ex.Message
                        };
                }
                return new ResponseBase();
            }
        }

        /// <summary>
        /// Returns the scan settings for bulk editing: the first stored destination's settings in
        /// full, plus the settings common to all of them, as worked out by FindCommonSetting.
        /// </summary>
        public AdminObjectMulitpleInfoResponse GetMultipleDestinationConfigs(List<string> ids)
        {
            using (AdminConsoleService.PushCulture())
            {
                IDestinationDAO destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();

                // At least one ID must resolve to a stored destination, because the first element
                // is read unconditionally.
                IList<Destination> destinations = destinationDAO.GetByGlobalIDs(ids);
                // The requested IDs are echoed back as given, not as the IDs that were actually
                // found.
                AdminObjectMulitpleInfoResponse response = new AdminObjectMulitpleInfoResponse()
                {
                    ObjectIDs = ids,
                    ScanSettings = AdminScanSettingHelper.Instance.Convert(destinations[0].ScanSetting),
                    ScanSettingsCommon = AdminScanSettingHelper.Instance.FindCommonSetting(destinations.Select(a => a.ScanSetting).ToList())
                };
                return response;
            }
        }

        /// <summary>
        /// Applies one bulk scan-setting change to every listed destination inside a single
        /// transaction, so either all of them are updated or, on error, none are.
        /// </summary>
        public AdminObjectUpdateResponse<AdminDestination> UpdateMultipleDestinationConfigs(AdminObjectUpdateMulitpleRequest request)
        {
            using (AdminConsoleService.PushCulture())
            {
                using (ITransactionContext transaction = TransactionContextFactory.CreateTransactionContext())
                {
                    try
                    {
                        IDestinationDAO destinationDAO =
                            DAOClassFactory.DefaultClassFactory.GetDestinationDAO();

                        // The request's ObjectIDs choose which destinations are changed.
                        IList<Destination> destinations = destinationDAO.GetByGlobalIDs(request.ObjectIDs);

                        // UpdateSetting merges the request into each destination's current
                        // ScanSetting, so values it leaves untouched stay as they were.
                        foreach (Destination dest in destinations)
                        {
                            dest.ScanSetting = AdminScanSettingHelper.Instance.UpdateSetting(dest.ScanSetting, request);
                        };

                        // The merges are issued only after every setting has been changed, and one
                        // flush sends them all together.
                        foreach (Destination dest in destinations)
                        {
                            destinationDAO.UpdateWithMerge(dest);
                        }

                        // Perform the update operation
                        transaction.Flush();
                        // The response carries no object; success is shown only by the absence of
                        // an exception.
                        transaction.Commit();
                        return new AdminObjectUpdateResponse<AdminDestination>();
                    }
                    catch (Exception)
                    {
                        // Any failure rolls back all merges and rethrows the original exception.
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        #endregion // IDestinationService implementation

        #region Private methods

        /// <summary>
        /// Throws an DORDALIXException with ErrorCode -2 when the test connection fails. The Default
        /// Inbox type is never connected.
        /// </summary>
        private void ConnectToValidate(string uniqueID, DestinationOptionsXml destinationOptions)
        {
            // Don't connect to the Default Inbox
            if ("{2928510F-A5BD-4919-A840-35E9661E1F63}".Equals(uniqueID))
            {
                // This type ID is accepted without any connection test, so Create and Update save
                // it without checking it can be reached.
                return;
            }

            DestinationCoordinator destinationCoordinator = new DestinationCoordinator();

            // A fresh instance from the registered factory is used only for this test and is
            // disposed by the using block.
            IDestinationFactory destinationFactory = destinationCoordinator.AvailableDestinations[uniqueID];

            using (IDestination2 destinationInstance = destinationFactory.InstantiateDestination(null))
            {
                string user = string.Empty;
                string password = string.Empty;
                // The credentials are resolved first, so a blank user name and password in
                // authenticated-user mode fall back to the session's credentials.
                GetDestinationCredentials(destinationOptions, ref user, ref password);

                // The final null is passed as the last argument to Connect; the entered fields
                // describe where to connect.
                bool connected = destinationInstance.Connect(user, password, destinationOptions.Fields, null);

                // Disconnect is called only after a successful connection.
                if (connected)
                {
                    destinationInstance.Disconnect();
                }
                else
                {
                    // The destination's connectError text is included in the message when it is
                    // not blank; otherwise the generic failure message is used.
                    string detailMessage = !string.IsNullOrWhiteSpace(destinationInstance.connectError) ? string.Format(Resources.AdminConsoleResources.ExceptionFailToConnectWithDetailedMessage, destinationInstance.connectError) : Resources.AdminConsoleResources.ExceptionFailToConnect;

                    // The suggestion to prompt for credentials is added only in authenticated-user
                    // mode and only when the factory allows credentials to be set up.
                    if (destinationOptions.UseAuthenticatedUserCredentials && destinationCoordinator.AvailableDestinations[uniqueID].AllowSetupCredentials)
                    {
                        // only provide credentials prompt tail suggestion if the destination allows setup credentials.
                        detailMessage = (string.Format(Resources.AdminConsoleResources.ExceptionFailToConnect_WithCredentialsPromptTailSuggestion, detailMessage));
                    }
                    // ErrorCode -2 lets callers tell a failed connection test apart from other
                    // DORDALIXException errors.
                    throw new DORDALIXException(detailMessage)
                    {
                        ErrorCode = -2
                    };
                }
            }
        }

        /// <summary>
        /// For one destination type ID, refuses to switch a destination from stored credentials to
        /// authenticated-user credentials while any shortcut still points to it; other types are
        /// not checked.
        /// </summary>
        private static void ValidateAuthenticationMode(Destination originalDestination, AdminDestination adminObject)
        {
            // The type is taken from the stored record, not from the request.
            if (originalDestination.UniqueTypeName == "{B2E04533-FF14-47A1-A5C2-399C0F464443}")
            {
                IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
                AdminDestination currentAdminDestination = AdminDestinationHelper.Instance.Convert(originalDestination);
                // All three conditions must hold: stored mode off, requested mode on, and at least
                // one shortcut. Switching the other way, or with no shortcuts, passes.
                if ((currentAdminDestination.UseAuthenticatedUserCredentials == false) && (adminObject.UseAuthenticatedUserCredentials == true) && (shortcutDAO.GetShortcutsByDestination(originalDestination).Count > 0))
                {
                    throw new DORDALIXException(Resources.AdminConsoleResources.ExceptionDestinationCurrentCredentialsNotAllowed);
                }
            }
        }

        /// <summary>
        /// This method returns the available destination credentials.
        /// If the destinationOptions options specify using the authenticated user's
        /// credentials this method will return the authenticated user's credentials
        /// otherwise it will return the username and password that was passed in.
        /// </summary>
        /// <param name="destinationOptions">The Destination options.</param>
        /// <param name="user">the user name.</param>
        /// <param name="password">The password.</param>
        private void GetDestinationCredentials(DestinationOptionsXml destinationOptions, ref string user, ref string password)
        {
            // Authenticated-user mode changes where the credentials come from only when both the
            // user name and the password are empty.
            if (destinationOptions.UseAuthenticatedUserCredentials)
            {
                //get current session credentials
                if (string.IsNullOrEmpty(destinationOptions.UserName) && string.IsNullOrEmpty(destinationOptions.Password))
                {                    
                    // Example: in authenticated-user mode with user "" and password "", the
                    // current session's credentials are used; with user "scan" and any password,
                    // the options' values are used.
                    DordalixSession.GetCurrentSessionCredentialsHelper(ref user, ref password);
                }
                else
                {
                    // A non-empty user name or password in the options takes precedence over the
                    // session, even in authenticated-user mode.
                    user = destinationOptions.UserName;
                    password = destinationOptions.Password;
                }
            }
            else
            {
                // Outside authenticated-user mode the options' credentials are always used, even
                // when they are empty.
                user = destinationOptions.UserName;
                password = destinationOptions.Password;
            }
        }

        #endregion // Private methods

    }
}
