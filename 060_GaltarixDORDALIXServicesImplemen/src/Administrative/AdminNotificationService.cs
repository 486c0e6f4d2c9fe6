#if Server
using Galtarix.Common.Destinations.GaltarixCapture;
using Galtarix.DORDALIX.DataManager;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings;
using Galtarix.DORDALIX.DataModel.WCF.Content;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Reporting;
using Galtarix.DORDALIX.Services.Contracts.Administrative;
using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Utils.Error;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Activation;

using AdminSetting = Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminSetting;
using Notification = Galtarix.DORDALIX.DataModel.Common.Setup.Notification;

namespace Galtarix.DORDALIX.Services.Implementation.Administrative
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(Name = "AdminNotificationService", Namespace = "http://www.galtarix.com/DORDALIX/")]
    public class AdminNotificationService : IAdminNotificationService
    {
        /// <summary>
        /// Implements IAdminNotificationService.GetAll.
        /// </summary>
        public AdminNotificationListResponse GetAll()
        {
            using (AdminConsoleService.PushCulture())
            {
                var settings = SettingsManager.Instance.AllSettings.Values;

                var listSettings =
                    settings.Where(s => s.Key.Namespace == NotificationSettings.SettingsNamespace && s.Category != "Legacy")
                        .Select(s => new AdminSetting
                        {
                            Name = s.Key.Name,
                            Namespace = s.Key.Namespace,
                            Value = (SettingsManager.IsEncrypted(s) && !string.IsNullOrEmpty(s.Value)) ? RestHtmlServiceBase.GetPasswordMask(s.Value) : s.Value,
                            Description = s.Description,
                            Category = s.Category,
                            IsObscured = SettingsManager.IsEncrypted(s)
                        })
                        .ToList();
                
                foreach (var adminSetting in listSettings)
                {
                    if (adminSetting.Namespace == "Galtarix.Data" && adminSetting.Name == "apikey")
                    {
                        if (string.IsNullOrWhiteSpace(adminSetting.Value)) adminSetting.Value = Guid.NewGuid().ToString();
                        break;
                    }
                }

                var notificationDAO = DAOClassFactory.DefaultClassFactory.GetNotificationDAO();

                var response = new AdminNotificationListResponse
                {
                    AdminObjects =
                        AdminNotificationHelper.Instance.Convert(
                            AdminConsoleService.SortInCulture((notificationDAO as INameLookup<Notification>).GetAllOrderByName(), p => p.Name)),
                    Settings = listSettings,
                    ErrorCode = 0,
                    ErrorMessage = string.Empty
                };

                return response;
            }
        }

        /// <summary>
        /// Implements IAdminNotificationService.GetNotificationReasonTypes.
        /// </summary>
        public AdminObjectListResponse<AdminNotificationReasonType> GetNotificationReasonTypes()
        {
            using (AdminConsoleService.PushCulture())
            {
                var response = new AdminObjectListResponse<AdminNotificationReasonType>
                {
                    AdminObjects = AdminNotificationHelper.Instance.GetReasonTypes(null)
                };

                return response;
            }
        }

        /// <summary>
        /// Implements IAdminNotificationService.Create.
        /// </summary>
        public AdminObjectCreateResponse<AdminNotification> Create(AdminNotificationUpdateRequest request)
        {
            using (var context = TransactionContextFactory.CreateTransactionContext())
            {
                request.AdminObject.Name = request.AdminObject.Name.Trim();

                var notificationDataAccessObject = DAOClassFactory.DefaultClassFactory.GetNotificationDAO();
                var notificationObject = AdminNotificationHelper.Instance.Convert(request.AdminObject);
                var associatedShortcuts = AdminShortcutHelper.Instance.Convert(request.AssociatedShortcuts);
                notificationObject.AssociatedShortcuts = associatedShortcuts;
                notificationObject.AssociatedFormTypes = request.AssociatedFormTypes;
                notificationObject = notificationDataAccessObject.Insert(notificationObject);

                // Create the result while we still have a transaction.
                AdminObjectCreateResponse<AdminNotification> response = new AdminObjectCreateResponse<AdminNotification>
                {
                    AdminObject = AdminNotificationHelper.Instance.Convert(notificationObject),
                    ErrorCode = 0,
                    ErrorMessage = string.Empty
                };

                try
                {
                    context.Flush();
                    RPReporting.Reporting.CreateAdminAudit().NotificationAdd(notificationObject);
                    context.Commit();
                }
                catch
                {
                    context.Rollback();
                    throw;
                }

                return response;
            }
        }

        /// <summary>
        /// Implements IAdminNotificationService.ConfigureNotification.
        /// </summary>
        public AdminNotificationInfoResponse ConfigureNotification()
        {
            using (AdminConsoleService.PushCulture())
            {
                // Generate a list of all shortcuts, this isnt an association of shortcuts in any way so don't filter.
                var shortcutDataAccessObject = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
                var shortcuts = shortcutDataAccessObject.GetAll();

                var response = new AdminNotificationInfoResponse
                {
                    ReasonTypes = AdminNotificationHelper.Instance.GetReasonTypes(null),
                    AvailableShortcuts = AdminShortcutHelper.Instance.Convert(shortcuts),
                    AvailableFormTypes = GaltarixCaptureDestination.GetAllFormTypes()
                };

                return response;
            }
        }

        /// <summary>
        /// Implements IAdminNotificationService.Get.
        /// </summary>
        public AdminNotificationInfoResponse Get(string id)
        {
            using (AdminConsoleService.PushCulture())
            {
                var notificationDataAccessObject = DAOClassFactory.DefaultClassFactory.GetNotificationDAO();
                var notification = notificationDataAccessObject.Get(Guid.Parse(id));
                if (notification == null)
                {
                    throw new DORDALIXException(AdminConsoleResources.ExceptionNotificationNotFound);
                }
                var notificationObject = AdminNotificationHelper.Instance.Convert(notification);

                var shortcutDataAccessObject = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
                var shortcuts = shortcutDataAccessObject.GetAll();

                var associatedShortcuts = notification.AssociatedShortcuts;

                var adminAssociatedShortcuts = AdminShortcutHelper.Instance.Convert(associatedShortcuts);

                var adminAvailableShortcuts = ObjectDatabaseAssociationHelper.FilterAndConvertAssociations(
                    shortcuts, associatedShortcuts, AdminShortcutHelper.Instance);

                var availableFormTypes = GaltarixCaptureDestination.GetAllFormTypes();
                var associatedFormTypes = notification.AssociatedFormTypes;
                var adminAvailableFormTypes = ObjectAssociationHelper.FilterAssociations(availableFormTypes, associatedFormTypes, (t1, t2) => t1 == t2).ToList();

                var response = new AdminNotificationInfoResponse
                {
                    AdminObject = notificationObject,
                    ReasonTypes = AdminNotificationHelper.Instance.GetReasonTypes(notificationObject.Reason),
                    AssociatedShortcuts = adminAssociatedShortcuts,
                    AvailableShortcuts = adminAvailableShortcuts,
                    AssociatedFormTypes = associatedFormTypes,
                    AvailableFormTypes = adminAvailableFormTypes
                };
                return response;
            }
        }

        /// <summary>
        /// Implements IAdminNotificationService.Update.
        /// </summary>
        public AdminObjectUpdateResponse<AdminNotification> Update(AdminNotificationUpdateRequest request)
        {
            using (var context = TransactionContextFactory.CreateTransactionContext())
            {
                try
                {
                    request.AdminObject.Name = request.AdminObject.Name.Trim();

                    var notificationDataAccessObject = DAOClassFactory.DefaultClassFactory.GetNotificationDAO();

                    var notificationObject = AdminNotificationHelper.Instance.Convert(request.AdminObject);

                    var associatedShortcuts = AdminShortcutHelper.Instance.Convert(request.AssociatedShortcuts);
                    notificationObject.AssociatedShortcuts = associatedShortcuts;
                    notificationObject.AssociatedFormTypes = request.AssociatedFormTypes;

                    RPReporting.Reporting.CreateAdminAudit().NotificationUpdate(notificationDataAccessObject.Get(notificationObject.GlobalID), notificationObject);

                    notificationObject = notificationDataAccessObject.UpdateWithMerge(notificationObject);

                    context.Flush();

                    // Create the result while we still have a transaction.
                    AdminObjectUpdateResponse<AdminNotification> response = new AdminObjectUpdateResponse<AdminNotification>
                    {
                        AdminObject = AdminNotificationHelper.Instance.Convert(notificationObject),
                        ErrorCode = 0,
                        ErrorMessage = string.Empty
                    };

                    context.Commit();

                    return response;
                }
                catch (Exception)
                {
                    context.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Implements IAdminNotificationService.Delete.
        /// </summary>
        public AdminObjectDeleteResponse<AdminNotification> Delete(string idString)
        {
            var notificationDataAccessObject = DAOClassFactory.DefaultClassFactory.GetNotificationDAO();

            var id = Guid.Parse(idString);

            var notification = notificationDataAccessObject.Get(id);
            if (notification != null && notification.Reason == NotificationHelper._galtarixInternalerror)
            {
                throw new DORDALIXException("The internal error notification cannot be deleted.");
            }

            RPReporting.Reporting.CreateAdminAudit().NotificationRemove(notification);
            
            notificationDataAccessObject.DeleteByPrimaryKey(id);

            var response = new AdminObjectDeleteResponse<AdminNotification>();

            return response;
        }
        
        /// <summary>
        /// Implements IAdminNotificationService.DeleteNotifications.
        /// </summary>
        public AdminObjectDeleteResponse<AdminNotification> DeleteNotifications(List<string> ids)
        {
            var containsInternalError = false;
            var adminAudit = RPReporting.Reporting.CreateAdminAudit();

            foreach (var idString in ids)
            {
                var notificationDataAccessObject = DAOClassFactory.DefaultClassFactory.GetNotificationDAO();

                var id = Guid.Parse(idString);

                var notification = notificationDataAccessObject.Get(id);
                if (notification != null && notification.Reason == NotificationHelper._galtarixInternalerror)
                {
                    containsInternalError = true;
                }
                else
                {
                    adminAudit.NotificationRemove(notification);
                    notificationDataAccessObject.DeleteByPrimaryKey(id);
                }
            }

            if ((ids.Count == 1) && containsInternalError)
            {
                throw new DORDALIXException("The internal error notification cannot be deleted.");
            }

            var response = new AdminObjectDeleteResponse<AdminNotification>();

            return response;
        }

        /// <summary>
        /// Implements IAdminNotificationService.SendTestEmail.
        /// </summary>
        public GenericResponse SendTestEmail(List<AdminSetting> emailSettings)
        {
            var settings = new List<GlobalSettings>();
            foreach (var setting in emailSettings)
            {
                var newSetting = new GlobalSettings();
                newSetting.Category = setting.Category;
                newSetting.Description = setting.Description;
                newSetting.Key = new GlobalSettingsKey(setting.Namespace, setting.Name);
                newSetting.Value = setting.Value;
                settings.Add(newSetting);
            }

            var notificationSettings = new NotificationSettings(settings);
            if (string.IsNullOrEmpty(notificationSettings.Server))
            {
                throw new DORDALIXException("SMTP Server is required.");
            }

            MailAddress senderAddress;
            try
            {
                senderAddress = new MailAddress(notificationSettings.From);
            }
            catch
            {
                throw new DORDALIXException("The 'From' field has an invalid email address.");
            }

            MailAddress recipientAddress;
            try
            {
                recipientAddress = new MailAddress(notificationSettings.TestEmailTo);
            }
            catch
            {
                throw new DORDALIXException("The 'To' field has an invalid email address.");
            }

            var message = new MailMessage(senderAddress, recipientAddress);
            message.Subject = "Test email";
            message.Body = "This email was sent by the server to test the notification email settings.";

            try
            {
                using (var client = new SmtpClient(notificationSettings.Server, notificationSettings.Port))
                {
                    if (notificationSettings.RequiresAuth)
                    {
                        client.Credentials = new NetworkCredential(notificationSettings.User, notificationSettings.Password);
                    }

                    client.EnableSsl = notificationSettings.EnableSsl;

                    client.Send(message);
                }
            }
            catch(SmtpException)
            {
                throw;
            }
            catch(Exception ex)
            {
                throw new DORDALIXException("Test email failed.", ex);
            }
            finally
            {
                message.Dispose();
            }

            return new GenericResponse();
        }
    }
}
#endif
