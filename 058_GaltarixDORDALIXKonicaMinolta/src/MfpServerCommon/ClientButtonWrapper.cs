/*
 * Wraps one device-session button so the panel can show and edit its index fields. The first
 * access to Config fetches the configuration from DestinationService, using the session's
 * language, credential and IDs, and caches it. Every other member reads through Config, so any of
 * them can trigger that fetch or its ButtonAuthorizationException. On the panel, fields are
 * addressed by control IDs built from "Fld" and the field's list index. Panel values flow back
 * through GetAdminDestinationField into the cached field objects, which Refresh and the validation
 * calls then send to the service.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.Services.Implementation;

namespace Galtarix.DORDALIX.MFP.Server.Common.DataModel
{
    /// <summary>The destination's fields cannot be read without the user's destination credentials.</summary>
    public class ButtonAuthorizationException : Exception
    {
        public ButtonAuthorizationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>The configuration of a button: its index fields and scan settings.</summary>
    public class ClientConfigurationWrapper
    {
        public ClientConfigurationWrapper(ButtonConfigurationResponse response)
        {
            // A missing field list becomes an empty one, so the index look-ups and the loops over
            // Fields work without null checks.
            Fields = response.Fields ?? new List<AdminDestinationField>();
            ScanSettings = response.ScanSettings;
            ValidateBeforeSubmit = response.ValidateBeforeSubmit;
        }

        public List<AdminDestinationField> Fields { get; set; }
        public AdminScanSetting ScanSettings { get; private set; }
        public bool ValidateBeforeSubmit { get; private set; }
    }

    /// <summary>
    /// A button (shortcut or destination) of a device session: its configuration, read from the destination
    /// service on first use, and the panel control IDs of its fields.
    /// </summary>
    public class ClientButtonWrapper
    {
        /// <summary>The result of validating the button's fields; an empty message means valid.</summary>
        public class FieldValidationResult
        {
            public FieldValidationResult()
            {
                ErrorMessage = string.Empty;
            }

            public AdminDestinationField ErrorField { get; set; }
            public string ErrorMessage { get; set; }
        }

        private const string FieldControlIDPrefix = "Fld";
        private readonly SessionState _session;
        private ClientConfigurationWrapper _config;
        private readonly Dictionary<string, int> _selectionListGroupIndices = new Dictionary<string, int>();

        public ClientButtonWrapper(ClientButton button, SessionState session)
        {
            Button = button;
            _session = session;
        }

        public ClientButton Button { get; private set; }
        /// <summary>
        /// Uses DisplayName when it is not empty, otherwise Name, and an empty string when both are
        /// missing.
        /// </summary>
        public string Label { get { return string.IsNullOrEmpty(Button.DisplayName) ? (Button.Name ?? string.Empty) : Button.DisplayName; } }

        /// <summary>Page of each large selection list shown on the panel, by control ID.</summary>
        public Dictionary<string, int> SelectionListGroupIndices { get { return _selectionListGroupIndices; } }

        /// <summary>The button's configuration; throws ButtonAuthorizationException while the destination needs credentials.</summary>
        public ClientConfigurationWrapper Config
        {
            get
            {
                // The configuration is cached only on success. When the service throws, _config
                // stays null, so a later access sends a new request with the session's credential
                // as it is at that time.
                if (_config == null)
                {
                    var request = new ButtonConfigurationRequest
                    {
                        Button = Button,
                        Language = _session.Language,
                        Locale = _session.Language,
                        Credential = _session.ButtonConfigurationRequestCredential,
                        SessionID = _session.DeviceProvidedSessionID,
                        DeviceID = _session.DeviceID
                    };
                    try
                    {
                        _config = new ClientConfigurationWrapper(new DestinationService().GetButtonConfiguration(request));
                    }
                    catch (FieldsNotAvailableException ex)
                    {
                        // Callers see only ButtonAuthorizationException; the original exception is
                        // kept as the inner exception.
                        throw new ButtonAuthorizationException(ex.Message, ex);
                    }
                }
                return _config;
            }
        }

        /// <summary>The scan settings of the button, from its configuration.</summary>
        public ScanSetting ButtonScanSetting { get { return ScanSetting.FromAdminScanSetting(Config.ScanSettings); } }

        public string GetControlIDForField(AdminDestinationField field)
        {
            // A field is matched by name first, and by list position only when no name matches, so
            // a field object from an earlier list still maps to its current position. Example:
            // with fields A, B and C, a field named B gives "Fld1". A field found in neither way
            // gives "Fld-1", which GetAdminDestinationField turns back into null.
            int index = Config.Fields.FindIndex(f => f.Name == field.Name);
            return FieldControlIDPrefix + (index < 0 ? Config.Fields.IndexOf(field) : index);
        }

        /// <summary>The field of that control ID, or null.</summary>
        public AdminDestinationField GetAdminDestinationField(string controlID)
        {
            int index;
            // Example: "Fld2" gives index 2, while "Name", "FldX" or null give null, as does any
            // index outside the list.
            if (controlID == null || !controlID.StartsWith(FieldControlIDPrefix) || !int.TryParse(controlID.Substring(FieldControlIDPrefix.Length), out index))
                return null;
            return index >= 0 && index < Config.Fields.Count ? Config.Fields[index] : null;
        }

        /// <summary>The fields, as read in the session's language.</summary>
        public List<AdminDestinationField> GetLocalizedFields()
        {
            return Config.Fields;
        }

        /// <summary>Sets the fields' values from the panel's values by control ID.</summary>
        public void UpdateFieldsWithUserEnteredValues(Dictionary<string, string> values)
        {
            // Keys that are not field control IDs are skipped. Values are written into the cached
            // field objects, which later value-change and validation requests carry.
            foreach (var value in values)
            {
                AdminDestinationField field = GetAdminDestinationField(value.Key);
                if (field == null)
                    continue;
                if (field.Value == null)
                    field.Value = new AdminDestinationFieldValue();
                field.Value.Value = value.Value;
            }
        }

        /// <summary>Applies the panel's values and reads the fields again after a change of a dynamic field.</summary>
        public void Refresh(Dictionary<string, string> values, AdminDestinationField initiatingField, string deviceSessionID, string userID, string language, string deviceID)
        {
            // Values are applied first, so the service sees the panel's current entries together
            // with the field that changed.
            UpdateFieldsWithUserEnteredValues(values);
            ButtonConfigurationResponse response = new DestinationService().GetButtonConfigurationOnValueChange(CreateValueChangeRequest(initiatingField, deviceSessionID, userID, language, deviceID));
            // The list is replaced only when the service returns one. A new list can change the
            // positions of fields, and so the field each "Fld" control ID points to.
            if (response.Fields != null)
                Config.Fields = response.Fields;
        }

        /// <summary>Asks the destination service to validate the fields before the job is submitted.</summary>
        public IEnumerable<FieldValidationResult> DoValidateBeforeSubmit(string deviceSessionID, string userID, string language)
        {
            // Each field with no value gets one built from an empty string, so every field sent
            // for validation carries a value object.
            foreach (AdminDestinationField field in Config.Fields.Where(f => f.Value == null))
                field.Value = new AdminDestinationFieldValue(string.Empty);
            // No initiating field is set here, and the device ID comes from the session rather
            // than from a parameter.
            ButtonConfigurationResponse response = new DestinationService().ValidateBeforeSubmit(CreateValueChangeRequest(null, deviceSessionID, userID, language, _session.DeviceID));
            var results = new List<FieldValidationResult>();
            if (response.Fields != null)
            {
                // Each returned field whose value is marked invalid becomes one result, and its
                // message defaults to empty.
                foreach (AdminDestinationField field in response.Fields.Where(f => f.Value != null && !f.Value.IsValid))
                    results.Add(new FieldValidationResult { ErrorField = field, ErrorMessage = field.Value.ValidationErrorMessage ?? string.Empty });
            }
            // The response's general message is added only when no field failed, the response
            // reports an error code or an invalid state, and the message is not empty. An empty
            // result list means the fields passed.
            if (results.Count == 0 && (response.ErrorCode != 0 || !response.IsValid) && !string.IsNullOrEmpty(response.ErrorMessage))
                results.Add(new FieldValidationResult { ErrorMessage = response.ErrorMessage });
            return results;
        }

        /// <summary>Checks the values the panel gave against the field types and required flags, in the current culture.</summary>
        public FieldValidationResult DoTypeValidationOnAllFields()
        {
            // Fields are checked in list order, and the first failure is returned at once; an
            // empty ErrorMessage in the returned result means every field passed.
            foreach (AdminDestinationField field in Config.Fields)
            {
                string value = field.Value == null ? null : field.Value.Value;
                if (string.IsNullOrEmpty(value))
                {
                    // An empty value fails only for a field that is required, shown on the device
                    // and editable; any other empty field is accepted without a type check.
                    if (field.IsRequired && field.IsVisibleOnMfp && !field.IsReadOnly)
                        return new FieldValidationResult { ErrorField = field, ErrorMessage = "A value is required." };
                    continue;
                }
                if (!IsValidForType(value, field.FieldType))
                    return new FieldValidationResult { ErrorField = field, ErrorMessage = "The value is not a valid " + field.FieldType.Name + "." };
            }
            return new FieldValidationResult();
        }

        private static bool IsValidForType(string value, AdminDestinationFieldType type)
        {
            // Parsing uses the current culture, so separators follow it: under en-US, "1,234.5"
            // passes as a double, while an integer field rejects "1.5".
            CultureInfo culture = CultureInfo.CurrentCulture;
            if (type.Equals(AdminDestinationFieldType.IntegerDataType))
                return int.TryParse(value, NumberStyles.Integer, culture, out _);
            if (type.Equals(AdminDestinationFieldType.LongDataType))
                return long.TryParse(value, NumberStyles.Integer, culture, out _);
            if (type.Equals(AdminDestinationFieldType.DoubleDataType) || type.Equals(AdminDestinationFieldType.FloatDataType))
                return double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, culture, out _);
            // Dates and times are tried in the current culture first and then in the invariant
            // culture, so a value in either form passes.
            if (type.Equals(AdminDestinationFieldType.DateDataType) || type.Equals(AdminDestinationFieldType.TimeDataType))
                return DateTime.TryParse(value, culture, DateTimeStyles.None, out _) || DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
            // Any type not checked above accepts any non-empty value.
            return true;
        }

        private ButtonOnValueChangeRequest CreateValueChangeRequest(AdminDestinationField initiatingField, string deviceSessionID, string userID, string language, string deviceID)
        {
            return new ButtonOnValueChangeRequest
            {
                Button = Button,
                InitiatingField = initiatingField,
                Fields = Config.Fields,
                SessionID = deviceSessionID,
                UserID = userID,
                Locale = language,
                DeviceID = deviceID,
                Context = Button.ButtonContext
            };
        }
    }
}
