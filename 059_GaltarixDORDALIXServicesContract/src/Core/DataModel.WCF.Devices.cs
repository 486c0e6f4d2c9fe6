/*
 * Property-only request and response types for device service calls, with no behavior of their
 * own. A device configuration request with device info, user and auto-registration flag is
 * answered with buttons, license, registration and logon state and a session ID. A button
 * configuration request carrying one ClientButton and saved fields is answered with fields and
 * scan and export settings. Value-change, field-validation and session-parameter requests cover
 * the remaining exchanges. Failures come back in the responses' ErrorCode and message properties.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Devices
{
    public class ButtonConfigurationRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Client.ClientButton Button { get; set; }
        public string Language { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.ButtonConfigurationRequestUserCredential Credential { get; set; }
        public string SessionID { get; set; }
        public string DeviceID { get; set; }
        /// <summary>
        /// Nullable, so a request can leave the destination context unset rather than sending 0.
        /// </summary>
        public int? DestinationContext { get; set; }
        public string TransactionID { get; set; }
        /// <summary>
        /// Fields the caller sends with the request, of the same type as the Fields list the
        /// response returns.
        /// </summary>
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> SavedFields { get; set; }
        public string Locale { get; set; }
    }

    public class ButtonConfigurationResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        /// <summary>
        /// IsValid, ValidateBeforeSubmit and IsValidationFields are separate flags; the response
        /// may carry fields while IsValid is false.
        /// </summary>
        public bool IsValid { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminExportSetting ExportSettings { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting ScanSettings { get; set; }
        public bool ValidateBeforeSubmit { get; set; }
        public bool IsValidationFields { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorKey { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class ButtonOnValueChangeRequest
    {
        public string DeviceID { get; set; }
        /// <summary>
        /// The single field whose change triggered the request, sent next to the complete Fields
        /// list so the receiver has both the trigger and the full form.
        /// </summary>
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField InitiatingField { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Client.ClientButton Button { get; set; }
        public int Context { get; set; }
        public string UserID { get; set; }
        public string SessionID { get; set; }
        public string Locale { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public string TransactionID { get; set; }
    }

    public class DeviceConfigurationRequest
    {
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.ClientDevice DeviceInfo { get; set; }
        /// <summary>
        /// Sent with DeviceInfo, while the response's IsRegistered reports the device's
        /// registration state.
        /// </summary>
        public bool AllowAutoRegistration { get; set; }
        public string DeviceSessionID { get; set; }
        public string UserID { get; set; }
        public global::System.Collections.Generic.IEnumerable<string> CategoryPath { get; set; }
        public string Language { get; set; }
        public string SessionToken { get; set; }
    }

    public class DeviceConfigurationResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Client.ClientButton> Buttons { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.ClientDevice DeviceInfo { get; set; }
        public bool AllowLogon { get; set; }
        public bool IsLicensed { get; set; }
        public bool IsRegistered { get; set; }
        public string ErrorMessage { get; set; }
        public int ErrorCode { get; set; }
        public string SessionID { get; set; }
        public int AutoLogoutTime { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.LoginMethod LoginMethod { get; set; }
    }

    public class DeviceSessionParameterRequest
    {
        /// <summary>
        /// The tenant code, device session, device and parameter key together name the one value
        /// returned in ParameterValue.
        /// </summary>
        public string TenantCode { get; set; }
        public string DeviceSessionID { get; set; }
        public string DeviceID { get; set; }
        public string ParameterKey { get; set; }
    }

    public class DeviceSessionParameterResponse
    {
        public string ParameterValue { get; set; }
        public bool IsSecureConnection { get; set; }
    }

    public class FieldValidationRequest
    {
        public string Locale { get; set; }
        /// <summary>
        /// Only one field is validated per call; the answer pairs Valid with a ValidationMessage
        /// text.
        /// </summary>
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField Field { get; set; }
    }

    public class FieldValidationResponse
    {
        public string ValidationMessage { get; set; }
        public bool Valid { get; set; }
    }
}
