using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using Galtarix.DORDALIX.KonicaMinolta.Utility;
using Galtarix.DORDALIX.KonicaMinolta.Screens;
using Galtarix.DORDALIX.KonicaMinolta.ResourceSet;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.Security;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls;
using Galtarix.DORDALIX.Utils.Globalization;
using Galtarix.Common.Logging;

namespace Galtarix.DORDALIX.KonicaMinolta.EventHandlers
{
     /// <summary>
     /// Handlers for the device's validation events on the index screen; each one saves session
     /// state so other servers see the result.
     /// </summary>
     class ValidationHandler
    {
        /// <summary>
        /// Event triggers when the device requests to validate the custom setting of a client button
        /// </summary>
        /// <param name="sender">The object that triggered the event</param>
        /// <param name="e">The args that were passed by the MFP Dispatcher</param>
        public static void OnCustomSettingValidate(Object sender, CustomSettingValidateEventArgs e)
        {
            string oldTenant = KMUtil.SetTenant(e.Request.SessionID);
            SessionState sessionState = null;
            try
            {
                // Retrieve the session state information pertaining to the current user session.
                sessionState = SessionManager.GetSessionState(e.Request.SessionID);

                // Every check below runs in the session's culture, so number and date parsing
                // follow the panel language.
                using (SafeThreadCultureSwitch switcher = SafeThreadCultureSwitch.PushCulture(sessionState.Culture))
                {
                    // Check if the local disk space is low.
                    KMUtil.CheckServerDiskSpace();

                    InputControlValueCollection inputValues = e.Request.CustomSetting.InputControlValues;

                    // Only fields shown on the panel are overwritten from the submitted control
                    // values; hidden fields keep their current values.
                    foreach (AdminDestinationField adminField in sessionState.SelectedButton.Config.Fields)
                    {
                        if (adminField.IsVisibleOnMfp)
                        {
                            // Customized the method due to control_value format difference between email & fax lookup 
                            String val = KMUtil.GetValueFromInputControlValue(adminField, sessionState.SelectedButton, inputValues[sessionState.SelectedButton.GetControlIDForField(adminField)], sessionState.Culture);
                            // Reads the newly entered value, so the
                            // parsing applies only when a value was entered.
                            if ((adminField.IsEmailLookup || adminField.IsFaxLookup) && !String.IsNullOrEmpty(val))
                            {
                                val = MFPUtils.ParseEmailAndFaxString(val);
                            }
                            adminField.Value = new AdminDestinationFieldValue();
                            adminField.Value.Value = val;
                        }
                    }

                    // Do the type validation on MFP.
                    ClientButtonWrapper.FieldValidationResult result = DoTypeValidationOnFields(sessionState.SelectedButton, sessionState.Culture);

                    // Server-side validation runs only when the local type checks found no error.
                    if (result.ErrorMessage.Equals(String.Empty))
                    {
                        if (DetectDestinationCredentialAuthentication(inputValues))
                        {
                            result = new ClientButtonWrapper.FieldValidationResult();
                            // The login failure is reported against the second configured field,
                            // so the button needs at least two fields.
                            result.ErrorField = sessionState.SelectedButton.Config.Fields[1];
                            result.ErrorMessage = KonicaMinoltaResources.AuthenticationScreenLoginFailureMessage;
                        }
                        else
                        {
                            // Confirm that none of the fields failed to validate.
                            result = sessionState.SelectedButton.DoValidateBeforeSubmit(sessionState.DeviceProvidedSessionID, sessionState.SessionAuthenticationToken.UserID, CultureInfo.CurrentUICulture.Name).FirstOrDefault();
                        }
                    }

                    // If no one failed, we are done.
                    if (result == null || String.IsNullOrEmpty(result.ErrorMessage))
                    {
                        e.Response.Result = true;
                    }
                    else
                    {
                        // When the error names a field, the message is formatted with that field's
                        // display name and the error text.
                        String errorMessage = (result.ErrorField != null) ? String.Format(KonicaMinoltaResources.IndexScreenValidationErrorMessage, result.ErrorField.DisplayName, result.ErrorMessage) : result.ErrorMessage;

                        e.Response.Result = false;
                        e.Response.ErrorMessage = errorMessage;
                    }

                    // Session state is updated to send the validation state to the SCs
                    SessionManager.SaveSessionState(e.Request.SessionID);
                }
            }
            catch (Exception ex)
            {
                if (!(ex is MessageException))
                {
                    KMUtil.LogMessage(GaltarixLogLevel.Error, ex.ToString(), sessionState); 
                }

                e.Response.Result = false;
                e.Response.ErrorMessage = ex.Message;
            }
            finally
            {
                KMUtil.ResetTenant(oldTenant);

                // Clear out any lingering DORDALIX session state information.
                DordalixOperationContext.Current = null;
                DordalixSession.CurrentSession = null;
            }
        }

        /// <summary>
        /// Detect the User credential authentication satisfying flag
        /// Since KM doesn't provided the indicator for aware the failure of authentication user and input value mapping process
        /// using the expected value number of the value collection to identified the failure scenario.
        /// As the input control value credential indicate in size of count 3 while it is failure scenario.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private static bool DetectDestinationCredentialAuthentication(InputControlValueCollection values)
        {
            // A value collection of exactly three entries containing "DumDestCred" marks a failed
            // destination login.
            return (values.Count == 3 && values["DumDestCred"] != null);
        }

        /// <summary>
        /// This event is triggered whenever the device is polled for a specific field on the index destination custom setting screen.
        /// </summary>
        /// <param name="sender">The object invoking the event.</param>
        /// <param name="e">The arguments that were passed by the MFP dispatcher.</param>
        public static void OnInputControlValidate(Object sender, InputControlValidateEventArgs e)
        {
            string oldTenant = KMUtil.SetTenant(e.Request.SessionID);
            try
            {
                // Culture comes from the request's language, not from the stored session.
                using (DordalixThreadCultureSwitch.PushCulture(LanguageUtil.GetCultureCode(e.Request.Language)))
                {
                    IndexDestinationCustomSettingScreen.HandleInputControlValidateRequest(sender, e);
                    SessionManager.SaveSessionState(e.Request.SessionID);
                }
            }
            catch (Exception ex)
            {
                if(!(ex is MessageException))
                {
                    KMUtil.LogMessage(GaltarixLogLevel.Error, ex.ToString(), SessionManager.GetSessionState(e.Request.SessionID));
                }

                e.Response.Result = false;
                e.Response.ErrorMessage = ex.Message;
            }
            finally
            {
                KMUtil.ResetTenant(oldTenant);

                // Clear out any lingering DORDALIX session state information.
                DordalixOperationContext.Current = null;
                DordalixSession.CurrentSession = null;
            }
        }

        /// <summary>
        /// Handles panel screen validation for the index destination settings screen and saves
        /// session state afterwards; errors go back to the panel.
        /// </summary>
        public static void OnPanelScreenValidate(Object sender, PanelScreenValidateEventArgs e)
        {
            string oldTenant = KMUtil.SetTenant(e.Request.SessionID);
            try
            {
                IndexDestinationCustomSettingScreen.HandlePanelScreenValidate(sender, e);
                SessionManager.SaveSessionState(e.Request.SessionID);
            }
            catch (Exception ex)
            {
                if (!(ex is MessageException))
                {
                    KMUtil.LogMessage(GaltarixLogLevel.Error, ex.ToString(), SessionManager.GetSessionState(e.Request.SessionID));
                }

                e.Response.Result = false;
                e.Response.ErrorMessage = ex.Message;
            }
            finally
            {
                KMUtil.ResetTenant(oldTenant);

                // Clear out any lingering DORDALIX session state information.
                DordalixOperationContext.Current = null;
                DordalixSession.CurrentSession = null;
            }
        }

        // DoValidateBeforeSubmit() will set all the null value into empty string
        // Use DoTypeValidationOnFields() and only validate the type validation base on requirement.
        // DoTypeValidationOnFields() restores the original field values after validating.
        private static ClientButtonWrapper.FieldValidationResult DoTypeValidationOnFields(ClientButtonWrapper button, CultureInfo culture)
        {
            // Snapshot of each field's value keyed by control ID; a later field sharing an ID
            // overwrites the earlier one.
            Dictionary<string, string> controlValue = new Dictionary<string, string>();
            foreach (AdminDestinationField field in button.Config.Fields)
            {
                if (controlValue.ContainsKey(button.GetControlIDForField(field)))
                {
                    controlValue[button.GetControlIDForField(field)] = field.Value.Value;
                }
                else
                {
                    controlValue.Add(button.GetControlIDForField(field), field.Value.Value);
                }
            }

            // Lookup values are reformatted in place before validation, which is why they are
            // restored afterwards.
            KMUtil.FormatEmailFaxLookupValues(button, culture);
            ClientButtonWrapper.FieldValidationResult result = button.DoTypeValidationOnAllFields();

            // Restores the snapshot so type validation leaves field values as the user entered
            // them.
            foreach (var key in controlValue.Keys)
            {
                AdminDestinationField field = button.GetAdminDestinationField(key);
                field.Value.Value = controlValue[key];
            }
            return result;
        }
    }
}
