using System;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input;
using Galtarix.DORDALIX.KonicaMinolta.ResourceSet;
using System.Globalization;
using Galtarix.DORDALIX.KonicaMinolta.Utility;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using System.Collections.Generic;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Screens;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls;
using Galtarix.DORDALIX.Services.Implementation;
using Galtarix.DORDALIX.DataModel.WCF.Client.Lookup;


namespace Galtarix.DORDALIX.KonicaMinolta.Screens
{
    /// <summary>
    /// A <see cref="IndexDestinationCustomSettingScreen"/> class builds the Custom Setting [Index] screen displayed on the MFP.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This screen is used two display three different setting screens. One screen is always shown following the selection of
    /// a shortcut from the shortcut menu. This screen always contains the Help button. The other screens are shown only in the
    /// case of prompted authentication. 
    /// </para>
    /// <para>
    /// The first screen after shortcut selection will contain all of the Index fields for the selected shortcut.
    /// </para>
    /// <para>
    /// In the case of prompted authentication, the next screen displayed after the index fields depends on the authentication mode, Basic or Advanced.
    /// </para>
    /// <para>
    /// In Basic authentication, the next screen will contain the username and password fields. It does not contain the Help button and is not refreshable.
    /// </para>
    /// <para>
    /// In Advanced authentication, the next screen will again contain all of the Index fields for the selected shortcut, this time with authentication residing
    /// within those fields and not as separate username and password fields. This screen has the Help button similarly to the first screen.
    /// </para>
    /// </remarks>
    /// <example>
    /// <para>
    /// Here are screen captures of the 3 different Index Screens available.
    /// </para>
    /// <para>
    /// The default Custom Setting screen after shortcut selection. Note the Help button, which appears on all Custom Setting
    /// screens that contain shortcut fields.
    /// </para> 
    /// <img width="525" src="~/images/konicaminoltacustomsettingscreen.PNG"/>
    /// <para>
    /// The Basic authentication screen, whose display in preceded by the default Index screen above.
    /// </para>
    /// <img width="525" src="~/images/konicaminoltabasicauthscreen.PNG"/>
    /// <para>
    /// The Advanced authentication screen, whose display in preceded by the default Index screen above.
    /// </para>
    /// <img width="525" src="~/images/konicaminoltaadvancedauthscreen.PNG"/>
    /// <see cref="Galtarix.DORDALIX.KonicaMinolta.Screens.LoginScreen"/>
    /// <see cref="Galtarix.DORDALIX.KonicaMinolta.Screens.AuthScreen"/>
    /// <see cref="Galtarix.DORDALIX.KonicaMinolta.Screens.HelpScreen"/>
    /// <see cref="Galtarix.DORDALIX.KonicaMinolta.Screens.HelpAuthScreen"/>
    /// </example>
    public class IndexDestinationCustomSettingScreen
    {
        /// <summary>
        /// Id for this screen.
        /// </summary>
        public const string ScreenID = "IndexScreen";
        /// <summary>
        /// Id for Help button, which can appear on this screen in the case where the screen displays fields for shortcut index. The help
        /// button is hidden in the case where the screen displays fields for shortcut index and authentication both. It is hidden in the
        /// case where the screen displays authentication only.
        /// </summary>
        public const string HelpButtonID = "IndexBtnHlp";
        /// <summary>
        /// Screen Id for Help screen inheriting from this screen.
        /// </summary>
        public const string HelpScreenID = "IndexScrnHlp";
        /// <summary>
        /// Id for username control
        /// </summary>
        public const string UsernameControlID = "AHUsername";
        /// <summary>
        /// Id for password control
        /// </summary>
        public const string PasswordControlID = "AHPassword";
        /// <summary>
        /// Id for the invisible control used when there is no auth on the screen.
        /// </summary>
        public const string DummyDestinationCredentialControlID = "DumDestCred";
        private const int AuthControlMinLength = 0;
        private const int KmMaxStringControlLength = 255;
        /// <summary>
        /// Method used to service the PanelScreenRequest event for the Custom Setting screen.
        /// </summary>
        /// <param name="sender">Object that sent this event.</param>
        /// <param name="e">The <see cref="PanelScreenRequestEventArgs"/> consisting of the device request and device response objects,
        /// the latter of which has to be populated in this method.</param>
        public static void HandlePanelScreenRequest(object sender, PanelScreenRequestEventArgs e)
        {
            SessionState sessionState = SessionManager
                .GetSessionState(((ScanDevRequest)e.Request).SessionID);
            // The pressed shortcut button is selected on the session before anything reads
            // SelectedButton. The title check and every later handler depend on this selection.
            ClientButtonWrapper clientButtonWrapper = sessionState.GetButtonFromButtonControlID(e.Request.EventSource.ControlID);
            sessionState.SelectButton(clientButtonWrapper);
            string screenTitle = KonicaMinoltaResources.IndexScreenTitle;
            if (sessionState.SelectedButton.Config.Fields.Count == 0)
            {
                screenTitle = KonicaMinoltaResources.IndexScreenTitleNoFields;
            }
            CustomSettingScreen customSettingScreen =
                    new CustomSettingScreen(ScreenID, screenTitle, false);
            try
            {
                // read the properties of the configuration of this button to see if it exists.
                // if it does, not authentication is required, so indicate that validation 
                // should be skipped while rendering the screen.
                ClientConfigurationWrapper clientConfigurationWrapper = clientButtonWrapper.Config;
                e.Response.Validate = false;
            }
            catch (ButtonAuthorizationException)
            {
                // authentication required, indicate that validation should not
                // be skipped while rendering the screen.
                e.Response.Validate = true;
            }
            // The link button is the Help button. Its next screen is this same screen ID, and
            // HelpButtonID identifies it.
            customSettingScreen.LinkButton.Name = KonicaMinoltaResources.HelpButtonLabel;
            ((PanelButton)customSettingScreen.LinkButton).NextScreenID = ScreenID;
            customSettingScreen.LinkButton.Enable = true;
            ((PanelButton)customSettingScreen.LinkButton).ID = HelpButtonID;
            e.Response.PanelScreen = (PanelScreen)customSettingScreen;
            ((ScanDevResponse)e.Response).Result = true;
        }
        /// <summary>
        /// Method used to service the CustomSettingScreenItems event for the Custom Setting screen.
        /// </summary>
        /// <param name="sender">Object that sent this event.</param>
        /// <param name="e">The <see cref="KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.CustomSettingScreenItemsRequestEventArgs"/> consisting of the device request and device response objects.
        /// The criteria for creating user-defined Index controls should be provided in this overload.
        /// </param>
        public static void HandleCustomSettingScreenItemsRequest(object sender, CustomSettingScreenItemsRequestEventArgs e)
        {
            Console.WriteLine(e);

            SessionState sessionState = null;
            KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input.InputControl inputControl = null;
            List<AdminDestinationField> localizedFields;
            try
            {
                sessionState = SessionManager
                    .GetSessionState(((ScanDevRequest)e.Request).SessionID);
                // With no fields, a hidden placeholder control is sent, because the panel fails on
                // a screen with no controls at all.
                if (sessionState.SelectedButton.Config.Fields.Count == 0)
                {
                    inputControl = CreateDummyInputControl();
                    e.Response.InputControls.Add(inputControl);
                }
                else
                {
                    localizedFields = sessionState.SelectedButton.GetLocalizedFields();
                    // For each field, create a dynamic input control and risk a ButtonAuthorizationException
                    foreach (AdminDestinationField field in localizedFields)
                    {
                        // Fields hidden on the MFP get no control and don't count toward the
                        // 20-control limit.
                        if (field.IsVisibleOnMfp)
                        {
                            var control = CreateInputControlForField(field, sessionState.SelectedButton);
                            e.Response.InputControls.Add(control);
                        }
                    }
                }
                // The hidden credential control marks the screen as a destination credential form.
                // It is added after the field controls, so it also counts toward the 20-control
                // limit.
                if (DetectDestinationCredentialAuthentication(sessionState.SelectedButton.Config.Fields))
                {
                    inputControl = CreateDummyDestCredentialControl();
                    e.Response.InputControls.Add(inputControl);
                }
                // The panel accepts at most 20 controls. When there are more, the whole screen is
                // rejected with an error rather than cut down to 20.
                if (e.Response.InputControls.Count > 20)
                {
                    e.Response.InputControls.Clear();
                    ((ScanDevResponse)e.Response).ErrorMessage =
                        KonicaMinoltaResources.ErrorShortcut20FieldsLimit;
                    ((ScanDevResponse)e.Response).Result = false;
                }
                else
                {
                    ((ScanDevResponse)e.Response).Result = true;
                }
            }
            catch (ButtonAuthorizationException)
            {
                // get the session state again
                sessionState = SessionManager
                    .GetSessionState(((ScanDevRequest)e.Request).SessionID);
                // create a Username dynamic input control
                // then create a Password dynamic input control
                // authentication fields have to always be present
                e.Response.InputControls.Add(CreateUsernameInputControl(sessionState, string.Empty));
                e.Response.InputControls.Add(CreatePasswordInputControl(sessionState, string.Empty));
                // always set the response result to true so provide feedback on failed validation of user
                ((ScanDevResponse)e.Response).Result = true;
            }
        }
        /// <summary>
        /// Method is used to check if there is a Destination Credential authentication form on the index fields screen.
        /// </summary>
        /// <param name="fields">The index fields.</param>
        /// <returns>Boolean to indicate if there is a Destination credentials authentication form.</returns>
        private static bool DetectDestinationCredentialAuthentication(List<Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> fields)
        {
            // A screen counts as a destination credential form only when the shortcut has exactly
            // two fields, named "Internal:UserName" and "Internal:Password" in that order. Any
            // other field count, or a different order, is not treated as one.
            return fields.Count == 2 && fields[0].Name.Equals("Internal:UserName") && fields[1].Name.Equals("Internal:Password");
        }
        /// <summary>
        /// Method used to service the InputControlValidate event for the Custom Setting screen.
        /// </summary>
        /// <param name="sender">Object that sent this event.</param>
        /// <param name="e">The <see cref="InputControlValidateEventArgs"/> consisting of the device request and device response objects.
        /// The criteria for creating new dynamic Index controls should be provided in this overload if needed.
        /// </param>
        public static void HandleInputControlValidateRequest(object sender, InputControlValidateEventArgs e)
        {
            Console.WriteLine(e);

            // get the session state
            SessionState sessionState = SessionManager
                .GetSessionState(((ScanDevRequest)e.Request).SessionID);
            string username;
            string password;
            Galtarix.DORDALIX.DataModel.Common.Setup.ButtonConfigurationRequestUserCredential credential;
            KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input.InputControl inputControl;
            // A change in either the username or the password control starts a login attempt, so
            // both values are read each time. The value collection has to hold both IDs.
            if (e.Request.ControlID.Equals(UsernameControlID) || e.Request.ControlID.Equals(PasswordControlID))
            {
                // get value of username & password
                username = e.Request.InputControlValues[UsernameControlID].Value;
                password = e.Request.InputControlValues[PasswordControlID].Value;
                // we now have a user and password, validate
                credential = new Galtarix.DORDALIX.DataModel.Common.Setup.ButtonConfigurationRequestUserCredential();
                credential.User = username;
                credential.Password = password;
                try
                {
                    // pass authentication parameters to get config...
                    List<AdminDestinationField> localizedFields = sessionState.SelectedButton.GetLocalizedFields();
                    // For each field, create a dynamic input control and risk a ButtonAuthorizationException
                    foreach (AdminDestinationField field in localizedFields)
                    {
                        // Unlike the first screen load, this loop builds controls for all fields,
                        // including those not visible on the MFP.
                        var control = CreateInputControlForField(field, sessionState.SelectedButton);
                        ((CustomSettingScreenItemsResponse)e.Response).InputControls.Add(control);
                    }
                    // we have successfully fetched the button config without authorization error,
                    // we now have enough information to proceed to the Feature Selection screen
                    sessionState.ButtonConfigurationRequestCredential = credential;
                    ((ScanDevResponse)e.Response).Result = true;
                }
                catch (ButtonAuthorizationException)
                {
                    // login failed, create username and password input controls as in
                    // the case of the initial load of the screen with incomplete
                    // credentials and then the iteration above will attempt to login again.
                    ((CustomSettingScreenItemsResponse)e.Response).InputControls.Add(CreateUsernameInputControl(sessionState, username));
                    ((CustomSettingScreenItemsResponse)e.Response).InputControls.Add(CreatePasswordInputControl(sessionState, password));
                    // report that the validation failed to display appropriate error message.
                    ((ScanDevResponse)e.Response).Result = true;
                }
            }
            // the input is not a login control, and authentication mode may be Advanced hence there may be other index fields on the screen
            else
            {
                Dictionary<string, string> dictionary = GetUserEnteredValues(sessionState.SelectedButton,
                                                                             e.Request.InputControlValues,
                                                                             sessionState.Culture);

                AdminDestinationField field = sessionState.SelectedButton.GetAdminDestinationField(e.Request.ControlID);
                string inputValue = dictionary[sessionState.SelectedButton.GetControlIDForField(field)];
                bool isLookupButton = field.IsEmailLookup || field.IsFaxLookup;
                // A trailing '?' on a lookup field asks for a search. The text before it is the
                // search string, so "smi?" searches for "smi", and a lone "?" searches for an
                // empty string.
                if (isLookupButton && inputValue.EndsWith("?"))
                {
                    // The entered values are written back to the button before the lookup, so the
                    // other fields keep what the user typed when the controls are rebuilt below.
                    sessionState.SelectedButton.UpdateFieldsWithUserEnteredValues(dictionary);
                    string type = null;
                    // Call the lookup service to get the result
                    if (field.IsEmailLookup)
                    {
                        type = "AddressBook";
                    }
                    else if (field.IsFaxLookup)
                    {
                        type = "FaxNumbers";
                    }
                    // This drops only the final '?'. Any '?' earlier in the text stays in the
                    // search string.
                    string searchString = inputValue.Substring(0, inputValue.Length - 1);
                    var service = new DestinationService();
                    List<SearchListEntry> results = service.GetSearchList(type, searchString, sessionState.SelectedButton.Button,
                        SessionState.GetExistingDeviceSession(sessionState.DeviceProvidedSessionID).Session.SessionID.ToString(), null);
                    field.SuggestedValues = new List<AdminDestinationFieldValue>();
                    var count = 0;
                    foreach (SearchListEntry result in results)
                    {
                        // Sanitising happens before the limit check, so it runs on the entry that
                        // ends the loop too. It has to run before the value is built, because the
                        // entry is stored as "Name<Value>".
                        RemoveParsingCharacters(result);
                        // At most 19 lookup results are shown. Together with the clear entry added
                        // after the loop, the list stays at 20 entries, which is under the paging
                        // threshold in GetSelectionListItemsForDisplay.
                        if (count == 19)
                        {
                            // stop once the suggestion limit has been reached
                            break;
                        }
                        var val = result.Name + "<" + result.Value + ">";
                        var fieldVal = new AdminDestinationFieldValue(val);
                        fieldVal.DisplayValue = result.Name;
                        field.SuggestedValues.Add(fieldVal);
                        count++;
                    }
                    // When a lookup finds nothing, a MessageException is thrown. No suggestions
                    // are kept, because the list was replaced with an empty one above.
                    if (count == 0)
                    {
                        throw new Utility.MessageException(KonicaMinoltaResources.LookupNoResultsFound);
                    }
                    // The clear entry always comes last, after up to 19 results. Picking it later
                    // resets the field to its default value and empties the suggestions.
                    field.SuggestedValues.Add(new AdminDestinationFieldValue(KonicaMinoltaResources.ClearLookupResults));
                }
                else if (isLookupButton)
                {
                    sessionState.SelectedButton.UpdateFieldsWithUserEnteredValues(dictionary);
                    // Picking the clear entry restores the default value and removes the
                    // suggestions. Without suggestions, the field is drawn as a plain string
                    // control again.
                    if (inputValue.Equals(KonicaMinoltaResources.ClearLookupResults))
                    {
                        field.Value = field.DefaultValue;
                        field.SuggestedValues = new List<AdminDestinationFieldValue>();
                    }
                    else
                    {
                        field.Value.Value = inputValue;
                    }
                }
                else if (field.IsDynamic)
                {
                    // A dynamic field that is neither a lookup nor a range pick has its dependent
                    // values recomputed on the button from all current entries.
                    sessionState.SelectedButton.Refresh(dictionary, field, sessionState.DeviceProvidedSessionID,
                                                          sessionState.SessionAuthenticationToken.UserID, sessionState.Language,
                                                          sessionState.DeviceInformation.DeviceID);
                }
                ((ScanDevResponse)e.Response).Result = true;

                // Recreate all index input controls with updated values from button
                List<AdminDestinationField> localizedFields = sessionState.SelectedButton.GetLocalizedFields();
                foreach (AdminDestinationField field2 in localizedFields)
                {
                    if (field2.IsVisibleOnMfp)
                    {
                        // prevent overlaying DME value that has been overridden on screen with X-Forms displaying raw value of field.
                        if (!string.IsNullOrEmpty(inputValue) && field2.Name.Equals(field.Name) && !field.IsDynamic)
                        {
                            field2.Value.Value = inputValue;
                        }
                        inputControl = CreateInputControlForField(field2, sessionState.SelectedButton);
                        ((CustomSettingScreenItemsResponse)e.Response).InputControls.Add(inputControl);
                        // Only the first invalid field is reported: once Result is false, later
                        // fields are not checked. The message and the focus go to that one
                        // control.
                        if (((ScanDevResponse)e.Response).Result && field2.Value != null && !field2.Value.IsValid)
                        {
                            // be sure to report the error message
                            e.Response.DisplayControlID = sessionState.SelectedButton.GetControlIDForField(field2);
                            ((ScanDevResponse)e.Response).ErrorMessage = field2.Value.ValidationErrorMessage;
                            ((ScanDevResponse)e.Response).Result = false;
                        }
                    }
                }

                if (DetectDestinationCredentialAuthentication(sessionState.SelectedButton.Config.Fields))
                {
                    inputControl = CreateDummyDestCredentialControl();
                    ((CustomSettingScreenItemsResponse)e.Response).InputControls.Add(inputControl);
                }
            }
        }
        /// <summary>
        /// Gets the user entered values.
        /// </summary>
        /// <param name="button">The client button wrapper.</param>
        /// <param name="valueCollection">The value collective.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The user entered values mapped to control IDs.</returns>
        private static Dictionary<string, string> GetUserEnteredValues(ClientButtonWrapper button,
                                                                       InputControlValueCollection valueCollection,
                                                                       CultureInfo culture)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input.InputControlValue value in valueCollection)
            {
                AdminDestinationField field = button.GetAdminDestinationField(value.ControlID);
                string val;
                if (field != null)
                {
                    // Control IDs that don't belong to a field, such as the dummy controls, map to
                    // an empty string. The dictionary therefore has one entry for every value sent
                    // by the panel.
                    val = KMUtil.GetValueFromInputControlValue(field, button, value, culture);
                    if ((field.IsEmailLookup || field.IsFaxLookup) && !string.IsNullOrEmpty(val))
                    {
                        // parse out the email/fax string as it was transformed.
                        if (val.Contains(KonicaMinoltaResources.ClearLookupResults))
                        {
                            val = string.Empty;
                            field.SuggestedValues.Clear();
                        }
                        // Lookup values come back in the "Name<Value>" form built above, and are
                        // reduced to the address or number here before they are stored.
                        val = MFPUtils.ParseEmailAndFaxString(val);
                    }
                }
                else
                {
                    val = string.Empty;
                }
                // Add throws if the panel sends the same control ID twice.
                dictionary.Add(value.ControlID, val);
            }
            return dictionary;
        }

        /// <summary>
        /// Create the username input control
        /// </summary>
        /// <param name="sessionState">Session state</param>
        /// <param name="fieldValue">Value of username</param>
        /// <returns>String container control for username</returns>
        private static KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input.InputControl CreateUsernameInputControl(SessionState sessionState, string fieldValue)
        {
            StringControl control = new StringControl(UsernameControlID,
                                                    KonicaMinoltaResources.AuthenticationScreenUsernameControlLabel,
                                                    KonicaMinoltaResources.AuthenticationScreenUsernameControlMessage);
            control.MinLength = AuthControlMinLength;
            control.MaxLength = KmMaxStringControlLength;
            // Each change of a login field sends an update, which starts the login attempt in
            // HandleInputControlValidateRequest.
            control.UpdateScreenAfterInput = true;
            control.Text = fieldValue;
            return control;
        }
        /// <summary>
        /// Create the password input control
        /// </summary>
        /// <param name="sessionState">Session state</param>
        /// <param name="fieldValue">Value of password</param>
        /// <returns>String container control for password</returns>
        private static KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input.InputControl CreatePasswordInputControl(SessionState sessionState, string fieldValue)
        {
            StringControl control = new StringControl(PasswordControlID,
                                                    KonicaMinoltaResources.AuthenticationScreenPasswordControlLabel,
                                                    KonicaMinoltaResources.AuthenticationScreenPasswordControlMessage);
            control.MinLength = AuthControlMinLength;
            control.MaxLength = KmMaxStringControlLength;
            // Password text is fully masked. The length range, 0 to 255, is the same as for the
            // username.
            control.AsteriskDisplayType = AsteriskDisplayType.AllDisplayAsterisk;
            control.UpdateScreenAfterInput = true;
            control.Text = fieldValue;
            return control;
        }
        /// <summary>
        /// Creates the specific input control based on type for the given AdminDestinationField.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="button">The client button.</param>
        /// <returns>InputControl for given field.</returns>
        public static KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input.InputControl
            CreateInputControlForField(AdminDestinationField field, ClientButtonWrapper button)
        {
            // Any field with suggestions becomes a selection list, whatever its data type. Lookup
            // fields get a multiple selection, all other fields a single selection.
            if (field.SuggestedValues != null && field.SuggestedValues.Count > 0)
            {
                if (field.IsFaxLookup || field.IsEmailLookup)
                {
                    return CreateMultipleStaticSelectionControl(field, button);
                }
                else
                {
                    return CreateStaticSelectionControl(field, button);
                }
            }
            else if (field.FieldType.Equals(AdminDestinationFieldType.EmailAddressDataType) ||
                   field.FieldType.Equals(AdminDestinationFieldType.PathDataType) ||
                   field.FieldType.Equals(AdminDestinationFieldType.PhoneNumberDataType) ||
                   field.FieldType.Equals(AdminDestinationFieldType.URLDataType) ||
                   field.FieldType.Equals(AdminDestinationFieldType.StringDataType) ||
                   field.FieldType.Equals(AdminDestinationFieldType.DoubleDataType) ||
                   field.FieldType.Equals(AdminDestinationFieldType.FloatDataType))
            {
                return CreateStringControl(field, button);
            }
            else if (field.FieldType.Equals(AdminDestinationFieldType.IntegerDataType) ||
                   field.FieldType.Equals(AdminDestinationFieldType.LongDataType))
            {
                return CreateNumericControl(field, button);
            }
            else if (field.FieldType.Equals(AdminDestinationFieldType.DateDataType))
            {
                return CreateDateControl(field, button);
            }
            else if (field.FieldType.Equals(AdminDestinationFieldType.TimeDataType))
            {
                return CreateTimeControl(field, button);
            }
            else
            {
                return CreateStringControl(field, button);
            }
        }
        /// <summary>
        /// Method used to create a KM <see cref="NumericControl"/> wrapping values from an Admin Console <see cref="AdminDestinationField"/>.
        /// </summary>
        /// <param name="field">The Admin Console <see cref="AdminDestinationField"/> providing the values.</param>
        /// <param name="button">The client button provided the controlID and selection.</param>
        /// <returns>The new <see cref="NumericControl"/>.</returns>
        private static NumericControl CreateNumericControl(AdminDestinationField field, ClientButtonWrapper button)
        {
            NumericControl numericControl = new NumericControl(button.GetControlIDForField(field), field.DisplayName, field.DisplayName);
            if (!string.IsNullOrEmpty(field.Constraints.Min))
            {
                // Min and Max are applied as length limits of the numeric control, and int.Parse
                // throws if they are not integers.
                numericControl.MinLength = int.Parse(field.Constraints.Min);
            }
            if (!string.IsNullOrEmpty(field.Constraints.Max))
            {
                numericControl.MaxLength = int.Parse(field.Constraints.Max);
            }
            // A value that is missing, is not a number, or is out of int range shows as 0. Long
            // fields are limited to int here as well.
            try
            {
                numericControl.Value = int.Parse(field.Value.Value);
            }
            catch (Exception)
            {
                numericControl.Value = 0;
            }
            numericControl.UpdateScreenAfterInput = field.IsDynamic;
            numericControl.CausesValidation = field.IsDynamic;
            if (field.IsReadOnly)
            {
                numericControl.EditType = EditType.ReadOnly;
            }
            else
            {
                numericControl.EditType = (field.IsRequired ? EditType.RequiredEntry : EditType.OptionalEntry);
            }
            if (field.IsObscured)
            {
                numericControl.AsteriskDisplayType = AsteriskDisplayType.AllDisplayAsterisk;
            }
            return numericControl;
        }
        /// <summary>
        /// Method used to create a KM <see cref="StringControl"/> wrapping values from an Admin Console <see cref="AdminDestinationField"/>.
        /// </summary>
        /// <param name="field">The Admin Console <see cref="AdminDestinationField"/> providing the values.</param>
        /// <param name="button">The client button provided the controlID and selection.</param>
        /// <returns>The new <see cref="StringControl"/>.</returns>
        private static StringControl CreateStringControl(AdminDestinationField field, ClientButtonWrapper button)
        {
            string title = field.DisplayName;
            // Lookup fields get an '@' in front of their title. These controls also trigger
            // validation on every entry, so the lookup can run.
            if (field.IsFaxLookup || field.IsEmailLookup)
            {
                title = "@" + title;
            }
            StringControl stringControl = new StringControl(button.GetControlIDForField(field), title, field.DisplayName);
            if (field.Constraints.MinLength != null)
            {
                stringControl.MinLength = field.Constraints.MinLength.Value;
            }
            if (field.Constraints.MaxLength > 0)
            {
                stringControl.MaxLength = field.Constraints.MaxLength;
            }
            else
            {
                stringControl.MaxLength = KmMaxStringControlLength;
            }
            if (field.Value != null)
            {
                stringControl.Text = field.Value.Value;
            }
            else
            {
                stringControl.Text = "";
            }
            stringControl.UpdateScreenAfterInput = field.IsDynamic || field.IsFaxLookup || field.IsEmailLookup;
            stringControl.CausesValidation = field.IsDynamic || field.IsFaxLookup || field.IsEmailLookup;
            if (field.IsReadOnly)
            {
                stringControl.EditType = EditType.ReadOnly;
            }
            else
            {
                stringControl.EditType = (field.IsRequired ? EditType.RequiredEntry : EditType.OptionalEntry);
            }
            if (field.IsObscured)
            {
                stringControl.AsteriskDisplayType = AsteriskDisplayType.AllDisplayAsterisk;
            }
            return stringControl;
        }
        /// <summary>
        /// Method used to create a KM <see cref="DateAndTimeControl"/> wrapping values from an Admin Console <see cref="AdminDestinationField"/> for a date value.
        /// </summary>
        /// <param name="field">The Admin Console <see cref="AdminDestinationField"/> providing the values.</param>
        /// <param name="button">The client button provided the controlID and selection.</param>
        /// <returns>The new <see cref="DateAndTimeControl"/>.</returns>
        private static DateAndTimeControl CreateDateControl(AdminDestinationField field, ClientButtonWrapper button)
        {
            return CreateDateTimeControl(field, button, DateTimeFormat.DateFormat);
        }
        /// <summary>
        /// Method used to create a KM <see cref="DateAndTimeControl"/> wrapping values from an Admin Console <see cref="AdminDestinationField"/> for a time value.
        /// </summary>
        /// <param name="field">The Admin Console <see cref="AdminDestinationField"/> providing the values.</param>
        /// <param name="button">The client button provided the controlID and selection.</param>
        /// <returns>The new <see cref="DateAndTimeControl"/>.</returns>
        private static DateAndTimeControl CreateTimeControl(AdminDestinationField field, ClientButtonWrapper button)
        {
            return CreateDateTimeControl(field, button, DateTimeFormat.TimeFormat);
        }
        /// <summary>
        /// Method used to create a KM <see cref="DateAndTimeControl"/> wrapping values from an Admin Console <see cref="AdminDestinationField"/> for a Date or Time control.
        /// </summary>
        /// <param name="field">The Admin Console <see cref="AdminDestinationField"/> providing the values.</param>
        /// <param name="button">The client button provided the controlID and selection.</param>
        /// <param name="format">The <see cref="DateTimeFormat"/> indicating the intended control type.</param>
        /// <returns></returns>
        private static DateAndTimeControl CreateDateTimeControl(AdminDestinationField field, ClientButtonWrapper button,
            DateTimeFormat format)
        {
            DateAndTimeControl dateAndTimeControl = new DateAndTimeControl(button.GetControlIDForField(field), field.DisplayName, field.DisplayName);
            DateTime value = DateTime.MinValue;
            // When the value doesn't parse, nothing is set and the control falls back to the
            // current date and time.
            bool fieldValueIsDateTime = field.Value != null && DateTime.TryParse(field.Value.Value, out value);
            if (fieldValueIsDateTime)
            {
                if (format.Equals(DateTimeFormat.DateFormat))
                {
                    dateAndTimeControl.Year = value.Year;
                    dateAndTimeControl.Month = value.Month;
                    dateAndTimeControl.Day = value.Day;
                }
                else if (format.Equals(DateTimeFormat.TimeFormat))
                {
                    dateAndTimeControl.Hour = value.Hour;
                    dateAndTimeControl.Minute = value.Minute;
                }
            }
            dateAndTimeControl.DefaultType = DateTimeDefaultType.CurrentDateTimeDefault;
            dateAndTimeControl.DateTimeFormat = format;
            dateAndTimeControl.UpdateScreenAfterInput = field.IsDynamic;
            dateAndTimeControl.CausesValidation = field.IsDynamic;
            if (field.IsReadOnly)
            {
                dateAndTimeControl.EditType = EditType.ReadOnly;
            }
            else
            {
                dateAndTimeControl.EditType = (field.IsRequired ? EditType.RequiredEntry : EditType.OptionalEntry);
            }
            return dateAndTimeControl;
        }
        /// <summary>
        /// Method used to create a KM <see cref="StaticSelectionControl"/> wrapping values from an Admin Console <see cref="AdminDestinationField"/>.
        /// </summary>
        /// <param name="field">The Admin Console <see cref="AdminDestinationField"/> providing the values.</param>
        /// <param name="button">The client button provided the controlID and selection.</param>
        /// <returns>The new <see cref="StaticSelectionControl"/>.</returns>
        private static StaticSelectionControl CreateStaticSelectionControl(AdminDestinationField field,
            ClientButtonWrapper button)
        {
            List<AdminDestinationFieldValue> suggestedValues = GetSelectionListItemsForDisplay(field, button);
            string title = field.DisplayName;
            bool isEmailOrFaxLookup = field.IsEmailLookup || field.IsFaxLookup;
            if (isEmailOrFaxLookup)
            {
                title = "@" + title;
            }
            StaticSelectionControl selectionControl = new 
                StaticSelectionControl(button.GetControlIDForField(field), field.DisplayName, field.DisplayName);
            SelectionCollection selections = new SelectionCollection();
            foreach (AdminDestinationFieldValue value in suggestedValues)
            {
                Selection selection = new Selection();
                // IndexOf returns the first match, so entries that compare equal get the same ID.
                selection.ID = suggestedValues.IndexOf(value).ToString();
                selection.Name = isEmailOrFaxLookup ? value.Value : value.DisplayValue;
                // if the field is null then there is no value to compare
                if (field.Value != null)
                {

                    // A single selection is marked only on an exact match with the field value. An
                    // empty value marks nothing.
                    selection.Selected = !string.IsNullOrEmpty(field.Value.Value)
                                            && field.Value.Value.Equals(value.Value);
                }
                else
                {
                    selection.Selected = false;
                }
                selections.Add(selection);
            }
            selectionControl.Selections = selections;
            selectionControl.UpdateScreenAfterInput = field.IsDynamic || field.IsFaxLookup || field.IsEmailLookup;
            selectionControl.CausesValidation = field.IsDynamic || field.IsFaxLookup || field.IsEmailLookup;
            if (field.IsReadOnly)
            {
                selectionControl.EditType = EditType.ReadOnly;
            }
            else
            {
                selectionControl.EditType = (field.IsRequired ? EditType.RequiredEntry : EditType.OptionalEntry);
            }
            return selectionControl;
        }
        /// <summary>
        /// Method used to create a KM <see cref="StaticMultipleSelectionControl"/> wrapping values from an Admin Console <see cref="AdminDestinationField"/>.
        /// </summary>
        /// <param name="field">The Admin Console <see cref="AdminDestinationField"/> providing the values.</param>
        /// <param name="button">The client button provided the controlID and selection.</param>
        /// <returns>The new <see cref="StaticSelectionControl"/>.</returns>
        private static StaticMultipleSelectionControl CreateMultipleStaticSelectionControl
            (AdminDestinationField field, ClientButtonWrapper button)
        {
            string title = field.DisplayName;
            bool isEmailOrFaxLookup = field.IsEmailLookup || field.IsFaxLookup;
            if (isEmailOrFaxLookup)
            {
                title = "@" + title;
            }
            StaticMultipleSelectionControl selectionControl =
                 new StaticMultipleSelectionControl(button.GetControlIDForField(field), title, field.DisplayName);
            MultipleSelectionCollection selections = new MultipleSelectionCollection();
            bool atLeastOneSelected = false;
            foreach (AdminDestinationFieldValue value in field.SuggestedValues)
            {
                Selection selection = new Selection();
                selection.ID = field.SuggestedValues.IndexOf(value).ToString();
                selection.Name = isEmailOrFaxLookup ? value.Value : value.DisplayValue;
                bool isSelected = false;
                // if the field is not null then there is value to compare
                if (field.Value != null)
                {
                    string valueToCompare = isEmailOrFaxLookup ? MFPUtils.ParseEmailAndFaxString(value.Value) : value.Value;
                    // A suggestion is marked when the field value contains its address or number,
                    // so several entries can be selected at once.
                    isSelected = !string.IsNullOrEmpty(field.Value.Value)
                                               && field.Value.Value.Contains(valueToCompare);
                }
                selection.Selected = isSelected;
                if (isSelected) atLeastOneSelected = true;
                selections.Add(selection);
            }

            // If no suggestion matches, the first one is selected. This relies on the list having
            // at least one entry, which CreateInputControlForField only ensures by calling this
            // method for non-empty lists.
            if (!atLeastOneSelected)
            {
                selections[0].Selected = true;
            }
            selectionControl.MultipleSelections = selections;
            selectionControl.UpdateScreenAfterInput = field.IsDynamic || field.IsFaxLookup || field.IsEmailLookup;
            selectionControl.CausesValidation = field.IsDynamic || field.IsFaxLookup || field.IsEmailLookup;
            if (field.IsReadOnly)
            {
                selectionControl.EditType = EditType.ReadOnly;
            }
            else
            {
                selectionControl.EditType = (field.IsRequired ? EditType.RequiredEntry : EditType.OptionalEntry);
            }
            return selectionControl;
        }
        /// <summary>
        /// Method to handle the logic of placing brackets around a range of items to give the generated SelectionCollection a simple navigation in the Index Screen.
        /// </summary>
        /// <param name="field">The Admin Console <see cref="AdminDestinationField"/> providing the values.</param>
        /// <param name="button">The client button provided the controlID and selection.</param>
        /// <returns>The new list of <see cref="AdminDestinationFieldValue"/>.</returns>
        private static List<AdminDestinationFieldValue> GetSelectionListItemsForDisplay(AdminDestinationField field, ClientButtonWrapper button)
        {
            List<AdminDestinationFieldValue> suggestedValues;
            // Lists of up to 20 entries are shown whole. From 21 entries on, the list is split
            // into pages of 18 entries plus up to two range entries, so a page never has more than
            // 20 selections.
            bool exceedsDisplayLimit = field.SuggestedValues.Count > 20;
            if (exceedsDisplayLimit)
            {
                // Paging needs a round trip whenever a range entry is picked, so the field is
                // marked dynamic. The selection controls then get UpdateScreenAfterInput and
                // CausesValidation, and the validate handler refreshes the button.
                field.IsDynamic = true;
                string controlID = button.GetControlIDForField(field);
                int groupIndex = 0;
                // The current page is kept on the button per control ID. A field that is seen for
                // the first time starts on page 0, and that page is recorded so later requests
                // find an entry.
                if (!button.SelectionListGroupIndices.ContainsKey(controlID))
                {
                    button.SelectionListGroupIndices.Add(controlID, 0);
                }
                else
                {
                    groupIndex = button.SelectionListGroupIndices[controlID];
                }

                suggestedValues = new List<AdminDestinationFieldValue>();
                // Each page holds 18 real entries, so page n starts at index 18 * n. With 45
                // suggestions and page 1, entries at indices 18 to 35 are shown, which are items
                // 19 to 36 in the one-based numbering used by the range labels.
                int listStartIndex = 18 * groupIndex;
                int i;
                for (i = listStartIndex; i < listStartIndex + 18; i++)
                {
                    // This guard stops at the end of the list, so the last page can hold fewer
                    // than 18 entries. With 45 suggestions, page 2 holds items 37 to 45.
                    if (field.SuggestedValues.Count > i)
                    {
                        suggestedValues.Add(field.SuggestedValues[i]);
                    }
                }
                int prevLow, prevHigh;
                // On page 0 there is no earlier page, so the "previous" range points at the first
                // page itself, as [1 ... 18].
                if (groupIndex == 0)
                {
                    prevLow = 1;
                    prevHigh = 18;
                }
                else
                {
                    // With groupIndex 2, the previous range is [19 ... 36] and the next range
                    // starts at 55.
                    prevLow = (groupIndex - 1) * 18 + 1;
                    prevHigh = (groupIndex - 1) * 18 + 18;
                }
                int nextLow = (groupIndex + 1) * 18 + 1;
                int nextHigh = (groupIndex + 1) * 18 + 18;
                if (prevLow < 1)
                {
                    prevLow = 1;
                }
                // Both range bounds are clamped to the list size so a label never names items that
                // don't exist. With 45 suggestions, page 1 gets the next range [37 ... 45].
                if (prevHigh > field.SuggestedValues.Count)
                {
                    prevHigh = field.SuggestedValues.Count;
                }
                if (nextHigh > field.SuggestedValues.Count)
                {
                    nextHigh = field.SuggestedValues.Count;
                }
                // The label text serves as both value and display value, so the range entry comes
                // back from the panel as the chosen value just like a real entry.
                suggestedValues.Add(new AdminDestinationFieldValue("[" + prevLow + " ... " + prevHigh + "]", "[" + prevLow + " ... " + prevHigh + "]"));
                // A next range is only added when at least one entry exists past the current page.
                // On the last page only the previous range is shown.
                if (nextLow <= field.SuggestedValues.Count)
                {
                    suggestedValues.Add(new AdminDestinationFieldValue("[" + nextLow + " ... " + nextHigh + "]", "[" + nextLow + " ... " + nextHigh + "]"));
                }
            }
            else
            {
                suggestedValues = field.SuggestedValues;
            }
            return suggestedValues;
        }

        /// <summary>
        /// Method is used to create a dummy input control, because OpenApi fails when a shortcut has zero input controls.
        /// </summary>
        /// <returns>Input control.</returns>
        private static KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input.InputControl CreateDummyInputControl()
        {
            KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input.StringControl stringControl =
                new StringControl("empty", "empty", "empty");
            stringControl.UpdateScreenAfterInput = false;
            stringControl.CausesValidation = false;
            stringControl.EditType = EditType.Hidden;
            return stringControl;
        }
        /// <summary>
        /// Method is used to create a dummy input control to indicate that the screen is focused on destination credential authentication, not index fields.
        /// </summary>
        /// <returns>Input control.</returns>
        private static KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input.InputControl CreateDummyDestCredentialControl()
        {
            KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input.StringControl stringControl =
                new StringControl(DummyDestinationCredentialControlID, "empty", "empty");
            stringControl.UpdateScreenAfterInput = false;
            stringControl.CausesValidation = false;
            stringControl.EditType = EditType.Hidden;
            return stringControl;
        }

        /// <summary>
        /// Method used to service the MessageScreenItemsRequest event for this screen.
        /// </summary>
        /// <param name="sender">Object that sent this event.</param>
        /// <param name="e">The <see cref="MessageScreenItemsRequestEventArgs"/> consisting of the device request and device response objects.</param>
        public static void HandleMessageScreenItemsRequest(object sender, MessageScreenItemsRequestEventArgs e)
        {
            SessionManager
                .GetSessionState(((ScanDevRequest)e.Request).SessionID);
            e.Response.Text = KonicaMinoltaResources.IndexScreenHelpScreenContent;
            ((ScanDevResponse)e.Response).Result = true;
        }
        /// <summary>
        /// Method used to service the PanelScreenRequest event for the Help screen, displayed on all Index screens.
        /// </summary>
        /// <param name="sender">Object that sent this event.</param>
        /// <param name="e">The <see cref="PanelScreenRequestEventArgs"/> consisting of the device request and device response objects,
        /// the latter of which has to be populated in this method.</param>
        public static void HandlePanelScreenRequestHelp(object sender, PanelScreenRequestEventArgs e)
        {
            SessionManager
                .GetSessionState(((ScanDevRequest)e.Request).SessionID);
            MessageScreen messageScreen = new MessageScreen(HelpScreenID, KonicaMinoltaResources.HelpScreenTitle);
            e.Response.PanelScreen = (PanelScreen)messageScreen;
            ((ScanDevResponse)e.Response).Result = true;
        }
        /// <summary>
        /// Method used to service the PanelScreenRequest event for the Help screen, displayed on all Index screens when Advanced authentication mode is used.
        /// </summary>
        /// <param name="sender">Object that sent this event.</param>
        /// <param name="e">The <see cref="PanelScreenRequestEventArgs"/> consisting of the device request and device response objects,
        /// the latter of which has to be populated in this method.</param>
        public static void HandlePanelScreenRequestAuthHelp(object sender, PanelScreenRequestEventArgs e)
        {
            SessionManager
                .GetSessionState(((ScanDevRequest)e.Request).SessionID);
            MessageScreen messageScreen = new MessageScreen(HelpScreenID, KonicaMinoltaResources.AdHocAuthScreenHelpScreenContent);
            e.Response.PanelScreen = (PanelScreen)messageScreen;
            ((ScanDevResponse)e.Response).Result = true;
        }
        /// <summary>
        /// Method used to service the PanelScreenValidate event for the Custom Setting screen. This is called after InputControlValidate.
        /// </summary>
        /// <param name="sender">Object that sent this event.</param>
        /// <param name="e">The <see cref="PanelScreenValidateEventArgs"/> consisting of the device request and device response objects.</param>
        public static void HandlePanelScreenValidate(object sender, PanelScreenValidateEventArgs e)
        {
            // get the session state
            SessionState sessionState = SessionManager
                .GetSessionState(((ScanDevRequest)e.Request).SessionID);
            // The session culture is applied while the configuration is read, and the previous
            // culture is restored when the block ends.
            using (Galtarix.DORDALIX.Utils.Globalization.SafeThreadCultureSwitch.PushCulture(sessionState.Culture))
            {
                try
                {
                    // The configuration is read again here only to test authorization. If the
                    // credential is still missing or was rejected, the exception turns into a
                    // login failure message.
                    ClientConfigurationWrapper clientConfigurationWrapper = sessionState.SelectedButton.Config;
                    ((ScanDevResponse)e.Response).Result = true;
                }
                catch (ButtonAuthorizationException)
                {
                    // authentication was required, but current input authorization on the screen was not successfully validated.
                    ((ScanDevResponse)e.Response).ErrorMessage =
                            KonicaMinoltaResources.AuthenticationScreenLoginFailureMessage;
                    ((ScanDevResponse)e.Response).Result = false;
                }
            }
            
        }

        /// <summary>
        /// Removes characters from lookup results that would otherwise break the request
        /// when destinations are sent to the server.
        /// </summary>
        /// <param name="result"></param>
        private static void RemoveParsingCharacters(SearchListEntry result)
        {
            // Null name or value becomes an empty string, which means the later Replace calls
            // never run on null.
            result.Value = result.Value == null ? String.Empty : result.Value.Replace(";", string.Empty);
            result.Name = result.Name == null ? String.Empty : result.Name.Replace(";", string.Empty);

            // Commas and semicolons are removed from both parts, along with the angle brackets
            // that mark the value in "Name<Value>".
            result.Value = result.Value.Replace(",", string.Empty);
            result.Name = result.Name.Replace(",", string.Empty);

            result.Value = result.Value.Replace("<", string.Empty);
            result.Name = result.Name.Replace("<", string.Empty);

            result.Value = result.Value.Replace(">", string.Empty);
            result.Name = result.Name.Replace(">", string.Empty);
        }
    }
}
