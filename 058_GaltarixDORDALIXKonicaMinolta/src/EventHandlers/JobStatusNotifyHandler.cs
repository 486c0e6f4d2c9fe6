/*
 * Handles scan job status reports from the device and, when a job reaches Closed, turns the
 * session's selected button into a scan transaction. The handler sets the tenant from the report's
 * session ID and loads that session's state. It snapshots the button's field values and builds an
 * export package holding the user session, encryption settings and runtime fields. It can run
 * pre-submit validation, then starts the transaction through the scan job service. Afterwards it
 * restores the snapshotted values and clears the validated flag so the session is ready for
 * another job. LogToJobHistoryLog records a job that validation rejected.
 */
using KONICAMINOLTA.OpenAPISDK.CommonLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.KonicaMinolta.Utility;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Contracts;
using Galtarix.DORDALIX.Services.Implementation;
using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
using Galtarix.DORDALIX.Services.Implementation.Helper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Galtarix.DORDALIX.DataModel.Helpers;
using Setup = Galtarix.DORDALIX.DataModel.Common.Setup;
using Destinations = Galtarix.Common.Destinations;
using Administrative = Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.Globalization;
using Galtarix.Common.Logging;
using AdminDestinationField = Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField;

namespace Galtarix.DORDALIX.KonicaMinolta.EventHandlers
{
    /// <summary>
    /// Holds no fields; everything the handler uses comes from the event report or from the session
    /// state found by the report's session ID.
    /// </summary>
    public class JobStatusNotifyHandler
    {
        /// <summary>
        /// Only a Closed report does real work; any other status just saves the session state.
        /// SetTenant runs before the try, so the finally block restores the tenant only once
        /// SetTenant has returned.
        /// </summary>
        public static void OnJobStatusNotify(object sender, JobStatusNotifyEventArgs e)
        {
            //Login Tenant
            string previousTenant = KMUtil.SetTenant(((ScanDevReport)e.Report).SessionID);

            // Declared outside the try so the catch block can hand it to the logger; it stays null
            // when the status is not Closed or when the lookup throws.
            SessionState deviceSessionState = null;
            try
            {
                if (e.Report.Status == JobStatusType.Closed)
                {
                    deviceSessionState = SessionManager.GetSessionState(((ScanDevReport)e.Report).SessionID);

                    // Splitting behavior
                    Dictionary<string, string> originalValues = new Dictionary<string, string>();
                    // Snapshots each field's value keyed by its control ID before formatting and
                    // export touch them; if two fields share a control ID, the later field's value
                    // is kept.
                    foreach (AdminDestinationField field in deviceSessionState.SelectedButton.Config.Fields)
                    {
                        if (originalValues.ContainsKey(deviceSessionState.SelectedButton.GetControlIDForField(field)))
                        {
                            originalValues[deviceSessionState.SelectedButton.GetControlIDForField(field)] = field.Value.Value;
                        }
                        else
                        {
                            originalValues.Add(deviceSessionState.SelectedButton.GetControlIDForField(field), field.Value.Value);
                        }
                    }

                    // Runs after the snapshot, so whatever it changes goes into the export package
                    // and is reverted later from originalValues.
                    KMUtil.FormatEmailFaxLookupValuesForRelease(deviceSessionState.SelectedButton);

                    // Destination and shortcut both come from the selected button; the shortcut
                    // may be null, which later selects JobHistoryType.WITHOUTSHORTCUT for the
                    // history entry.
                    Setup.Destination destination = Setup.DestinationServiceHelper.GetDestination(deviceSessionState.SelectedButton.Button);
                    Setup.Shortcut shortcut = Setup.DestinationServiceHelper.GetShortcut(deviceSessionState.SelectedButton.Button);
                    Galtarix.DORDALIX.DataModel.Common.Process.ExportPackage ep = DestinationService.CreateExportPackage(destination, shortcut, deviceSessionState.Culture);
                    // CurrentUserID and RemoteHostName from this session also build the
                    // transaction name, both for the job history entry and for the
                    // StartTransaction request.
                    ep.Session = new DordalixSession(deviceSessionState.SessionAuthenticationToken.Name, deviceSessionState.SessionAuthenticationToken.UserID, deviceSessionState.SessionAuthenticationToken.Identity, deviceSessionState.CurrentUserPassword, deviceSessionState.SessionAuthenticationToken.EmailAddress, deviceSessionState.DeviceInformation.DeviceHostname, deviceSessionState.DeviceInformation.DeviceIP, DordalixSession.ModuleName.Mfp);

                    // The comparison is exact and case-sensitive, so only the string "true"
                    // enables encryption; "True" or any other value leaves it off.
                    if (deviceSessionState.GetSessionParameter("SessionParameterKonicaMinoltaUseEncryption").Equals("true"))
                    {
                        ep.MFPEncryptionEnabled = true;
                        // Key and IV are passed to the export package exactly as stored in the
                        // session parameters.
                        ep.MFPEncryptionKey = deviceSessionState.GetSessionParameter("SessionParameterKonicaMinoltaEncryptionKey");
                        ep.MFPEncryptionIV = deviceSessionState.GetSessionParameter("SessionParameterKonicaMinoltaEncryptionIV");
                    }
                    else
                    {
                        ep.MFPEncryptionEnabled = false;
                    }

                    // Acts as a flag field on the button; when no field has this name, pre-submit
                    // validation is skipped entirely.
                    AdminDestinationField validatedField = deviceSessionState.SelectedButton.Config.Fields.FirstOrDefault(f => f.Name == "Internal:Validated");
                    // Validation runs only when the flag holds exactly bool.FalseString ("False");
                    // "True" or any other text skips it.
                    if (validatedField != null && validatedField.Value.Value == bool.FalseString)
                    {
                        // Only the first validation result is examined; any later results are not
                        // looked at.
                        ClientButtonWrapper.FieldValidationResult vf = deviceSessionState.SelectedButton.DoValidateBeforeSubmit(deviceSessionState.DeviceProvidedSessionID,
                                                                                                                                deviceSessionState.SessionAuthenticationToken.UserID,
                                                                                                                                CultureInfo.CurrentUICulture.Name).FirstOrDefault();
                        // A non-empty error message stops the release. The history entry gets
                        // status ProcessingError, page count -1, a fresh GUID, and the same unique
                        // ID the transaction would use: job ID followed directly by session ID, so
                        // job "7" and session "S1" give "7S1".
                        if (vf != null && !string.IsNullOrEmpty(vf.ErrorMessage))
                        {
                            //log to JobHistoryLog table for Validation Error
                            LogToJobHistoryLog(e.Report.JobID + ((ScanDevReport)e.Report).SessionID,
                                                        Setup.NameFormat.MakeTransactionName(ep.Session.CurrentUserID, ep.Session.RemoteHostName),
                                                        Guid.NewGuid(),
                                                        deviceSessionState.DeviceID,
                                                        -1,
                                                        StatusType.ProcessingError,
                                                        deviceSessionState.ButtonConfigurationRequestCredential == null ? null
                                                                                                                        : deviceSessionState.ButtonConfigurationRequestCredential.User,
                                                        deviceSessionState.SelectedButton.Button,
                                                        destination.GlobalID,
                                                        deviceSessionState.SessionAuthenticationToken.Identity,
                                                        shortcut != null ? JobHistoryType.WITHSHORTCUT : JobHistoryType.WITHOUTSHORTCUT,
                                                        deviceSessionState);

                            KMUtil.LogMessage(GaltarixLogLevel.Error, "Cannot create job due to validation error: " + vf.ErrorMessage, deviceSessionState);
                            // Returning here skips restoring the snapshot, resetting the flag and
                            // saving session state; only the finally block still runs.
                            return;//cannot release job
                        }
                    }

                    // Converted after validation, so any values DoValidateBeforeSubmit left in the
                    // fields are the ones exported.
                    ep.RuntimeFields = AdminDestinationFieldHelper.Instance.Convert(deviceSessionState.SelectedButton.Config.Fields);

                    // Starting the transaction
                    StartTransactionRequest request = new StartTransactionRequest
                    {
                        JobMetadata = new Setup.TransactionMetadata
                        {
                            StartTime = DateTime.UtcNow,
                            UniqueID = e.Report.JobID + ((ScanDevReport)e.Report).SessionID,
                            IndexData = ep,
                            DestinationID = destination.GlobalID
                        },
                        TransactionName = Setup.NameFormat.MakeTransactionName(ep.Session.CurrentUserID,ep.Session.RemoteHostName)
                    };

                    // The client is disposed right after the call. An exception from
                    // StartTransaction skips the restore, the flag reset and the save below, and
                    // is handled by the catch block.
                    using (ServiceDisposable<IScanJobService> client = ServiceFactory.CreateScanJobService())
                    {
                        client.Service.StartTransaction(request);
                    }                    

                    // Splitting behavior
                    foreach (string controlID in originalValues.Keys)
                    {
                        // Looks the field up again by control ID; where several fields shared an
                        // ID, the field returned here gets the value captured last for that ID.
                        AdminDestinationField adminDestinationField = deviceSessionState.SelectedButton.GetAdminDestinationField(controlID);
                        adminDestinationField.Value.Value = originalValues[controlID];
                    }

                    // Reset Validated flag
                    if (validatedField != null)
                    {
                        // Both display and stored values go back to "False", so the next job in
                        // this session is validated again.
                        validatedField.Value.DisplayValue = bool.FalseString;
                        validatedField.Value.Value = bool.FalseString;
                    }
                }

                // Reached for every status, but not on the validation-failure return or after an
                // exception.
                SessionManager.SaveSessionState(((ScanDevReport)e.Report).SessionID);
            }
            catch (Exception ex)
            {
                // MessageException is swallowed without logging; any other exception is logged
                // with its full text. Nothing is rethrown to the event source.
                if (!(ex is MessageException)) //for original exception
                {
                    KMUtil.LogMessage(GaltarixLogLevel.Error, ex.ToString(), deviceSessionState);
                }
            }
            finally
            {
                //Logout Tenant
                KMUtil.ResetTenant(previousTenant);

                // Cleared on every exit so the next handled event does not pick up this session's
                // operation context or user session.
                DordalixOperationContext.Current = null;
                DordalixSession.CurrentSession = null;
            }
        }

        /// <summary>
        /// Writes one job history row through the DAO. The same user value fills two consecutive
        /// user parameters, both timestamps are the current UTC time, and the source is always
        /// SourceType.MFP.
        /// </summary>
        public static void LogToJobHistoryLog(string jobUniqueID,
                                                string jobName,
                                                Guid transactionID,
                                                string deviceID,
                                                int pageCount,
                                                StatusType status,
                                                string user,
                                                ClientButton button,
                                                Guid destinationID,
                                                string userIdentity,
                                                JobHistoryType jobHistoryType,
                                                SessionState sessionState)
        {
            // Any failure is caught and logged against the given session state, including a
            // NullReferenceException from a null button, so a history write never throws to the
            // caller.
            try
            {
                DataManager.Interfaces.IJobHistoryDAO jobHistoryDAO = DAOClassFactory.DefaultClassFactory.GetJobHistoryDAO();
                jobHistoryDAO.InsertOrUpdate(
                                jobUniqueID,
                                jobName,
                                transactionID,
                                deviceID,
                                pageCount,
                                button.DisplayName,
                                destinationID,
                                status,
                                user,
                                user,
                                userIdentity,
                                button.Name,
                                jobHistoryType,
                                SourceType.MFP,
                                string.Empty,
                                DateTime.UtcNow,
                                DateTime.UtcNow,
                                null,
                                null);
            }
            catch (Exception ex)
            {
                KMUtil.LogMessage(GaltarixLogLevel.Error, ex.ToString(), sessionState);
            }
        }
    }
}
