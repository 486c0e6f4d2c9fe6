using System;
using System.Collections.Concurrent;
using System.Globalization;
using Galtarix.Common.Logging;
using Galtarix.Common.Utils.Helpers;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.KonicaMinolta.ResourceSet;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using Galtarix.DORDALIX.Services.Implementation.Helper;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Utils;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input;

namespace Galtarix.DORDALIX.KonicaMinolta.Utility 
{
	/// <summary>
	/// Utility class.
	/// </summary>
	internal class KMUtil
	{
		/// <summary>
		/// Logger.
		/// </summary>
		private static IGaltarixLogger _logger = GaltarixDeviceLogHelper.GetLoggerFor("Galtarix.DORDALIX.KonicaMinolta");

        /// <summary>
        /// Maps a session ID to the part of its content string before the first ';'. Entries are
        /// only added by SetSessionMapping and removed by ClearSessionMapping, so a session that is
        /// never cleared stays in the map.
        /// </summary>
        private static ConcurrentDictionary<string, string> TenantSessionMap = new ConcurrentDictionary<string, string>();

		public const string SessionParameterKonicaMinoltaUseEncryption = "SessionParameterKonicaMinoltaUseEncryption";
		/// <summary>Parameter for a encryption key if encrypted communication is supported.</summary>
		public const string SessionParameterKonicaMinoltaEncryptionKey = "SessionParameterKonicaMinoltaEncryptionKey";
		/// <summary>
		/// Parameter for a encryption initialization vector if encrypted communication is supported.
		/// </summary>
		public const string SessionParameterKonicaMinoltaEncryptionIV = "SessionParameterKonicaMinoltaEncryptionIV";
		/// <summary>Parameter for an application node.</summary>
		public const string SessionParameterKonicaMinoltaApplicationNode = "SessionParameterKonicaMinoltaApplicationNode";
        /// <summary>Parameter for the DORDALIX server tenant code.</summary>
        public const string SessionParameterKonicaMinoltaAffiliatedDordalixServer = "SessionParameterKonicaMinoltaAffiliatedDORDALIXServer";

		/// <summary>
		/// Auth application node color document type name.
		/// </summary>
		public const string KonicaMinoltaApplicationNodeColor = "GaltarixC";

        /// <summary>
        /// Auth application node bitonal document type name.
        /// </summary>
        public const string KonicaMinoltaApplicationNodeBitonal = "GaltarixB";

	    /// <summary>
	    /// Maximum number of index fields per SPI interface.
	    /// Do not change this constant, otherwise client queried values will not match with applied index values during document processing.
	    /// </summary>
        public const int MaximumNumberOfIndexFields = 20;

	    /// <summary>
	    /// Maximum number of value choices a suggested values field can have.
	    /// Do not change this constant, otherwise client queried values will not match with applied index values during document processing.
	    /// </summary>
        public const int MaximumNumberOfValueChoices = 20;

        /// <summary>
        /// The number of value choices that can be displayed per page in a suggested values list box.
        /// </summary>
        public const int ValueChoicesGroupSize = 18;
		
		 /// <summary>
        /// Sets the Mapping between session ID and application node.
        /// </summary>
        /// <param name="sessionID">session identifier</param>
        /// <param name="content">Tenant code & application node string</param>
        public static void SetSessionMapping(string sessionID, string content)
        {
            // Content without a ';' is ignored and leaves no mapping, so SetTenant later keeps
            // whatever tenant code is already set.
            if (content.IndexOf(';') >= 0)
            {
                // Only the tenant code before the first ';' is kept, e.g. "T1;GaltarixC" stores "T1".
                string appName = content.Substring(0, content.IndexOf(';'));
                // TryAdd keeps the first mapping for a session, so a second call with the same
                // session ID does not replace it.
                TenantSessionMap.TryAdd(sessionID, appName);
            }
        }

        /// <summary>
        /// Removes the Mapping between session ID and application node.
        /// </summary>
        /// <param name="session">session identifier</param>
        public static void ClearSessionMapping(string session)
        {
            string appName;
            TenantSessionMap.TryRemove(session, out appName);
        }

        /// <summary>
        /// Sets the tenant code for the session
        /// </summary>
        /// <param name="sessionID">Session Id</param>
        /// <returns>Previous tenant</returns>
        public static string SetTenant(string sessionID)
        {
            // The current tenant code is captured before any change so that the caller can restore
            // it through ResetTenant, even if this session has no mapping.
            string previousTenantCode = DordalixEnvironment.ExplicitTenantCode;
            // ContainsKey followed by the indexer is two separate lookups. If the entry is removed
            // between them, the indexer throws KeyNotFoundException.
            if (TenantSessionMap.ContainsKey(sessionID))
            {
                DordalixEnvironment.ExplicitTenantCode = TenantSessionMap[sessionID];
            }
            return previousTenantCode;
        }

        /// <summary>
        /// Reset the previous tenant code.
        /// </summary>
        /// <param name="previousTenantCode">Tenant code</param>
        public static void ResetTenant(string previousTenantCode)
        {
            // Sets the value back exactly, including null, so it should be given the value that
            // SetTenant returned.
            DordalixEnvironment.ExplicitTenantCode = previousTenantCode;
        }

        /// <summary>
        /// Gets the value from the input control
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="button">The button.</param>
        /// <param name="inputControlValue">The input control value reference.</param>
        /// <param name="fromCulture">culture of the panel</param>
        /// <returns>The value from the input control</returns>
        public static string GetValueFromInputControlValue(AdminDestinationField field, ClientButtonWrapper button, InputControlValue inputControlValue, CultureInfo fromCulture)
        {
            // With no suggested values the panel value is free text, and it is formatted according
            // to the field type.
            if (field.SuggestedValues == null || field.SuggestedValues.Count == 0) //it is an editable (non selection) field
            {
                return FormatValue(inputControlValue.Value, field, fromCulture);
            }

            if (inputControlValue.IsStaticMultipleSelection) //this control is a multiple selection control
            {
                // The multiple-selection value is a comma-separated list of indices into
                // SuggestedValues, e.g. "0,2" selects the first and third values. A non-numeric or
                // out-of-range entry throws.
                var inputValues = inputControlValue.Value.Split(',');
                var result = new string[inputValues.Length];

                var i = 0;
                foreach (var value in inputValues)
                {
                    var converted_value = Int32.Parse(value);
                    result[i] = field.SuggestedValues[converted_value].Value;
                    i++;
                }

                // Every value gets a trailing comma, e.g. "A,C,", and callers receive it in that
                // form.
                var str = string.Empty;

                foreach (var res in result)
                {
                    str = str + res + ",";
                }

                return str;
            }

            //now we know we have a single selection field

            if (button.SelectionListGroupIndices.ContainsKey(button.GetControlIDForField(field)))
            {
                //this is a large selection list...currently single selection lists large than 20 items use a group approach
                //the selection index only works on what is presented to the mfp
                return DoLargeValueListValueParse(field, button, inputControlValue);
            }
            
            // A single-selection value is a direct index into SuggestedValues when the list is not
            // paged.
            return field.SuggestedValues[Int32.Parse(inputControlValue.Value)].Value;            
        }

        /// <summary>
        /// Formats the value.
        /// </summary>
        /// <param name="inputValue">Input value.</param>
        /// <param name="field">fields.</param>
        /// <param name="fromCulture">culture of the panel</param>
        /// <returns>Formatted Input value.</returns>
        /// <exception cref="MessageException">Exception.</exception>
        private static string FormatValue(string inputValue, AdminDestinationField field, CultureInfo fromCulture)
        {
            string formatteddate, formattedtime, formattedValue;
            //format the value using the NumberUtil library
            if (!string.IsNullOrEmpty(inputValue))
            {
                // Date values are cut to their first 10 characters, and commas become dashes.
                // Input shorter than 10 characters throws ArgumentOutOfRangeException.
                if (field.FieldType.Name.Equals(AdminDestinationFieldType.DateDataType.Name))
                {
                    formatteddate = inputValue;
                    formatteddate = formatteddate.Substring(0, 10);
                    return formatteddate.Replace(",", "-");
                }
                else if (field.FieldType.Name.Equals(AdminDestinationFieldType.TimeDataType.Name))
                {
                    formattedtime = inputValue;
                    // Time values take the 5 characters starting at offset 3, and commas become
                    // colons. Input shorter than 8 characters throws.
                    formattedtime = formattedtime.Substring(3, 5);
                    return formattedtime.Replace(",", ":");
                }
                else
                {
                    //convert number formats from previous locale to locale used on server... this assumes the server is running at invariant culture
                    try
                    {
                        // Numbers are converted from the panel culture to the invariant culture. A
                        // FormatException is rethrown as MessageException so that the validation
                        // message names the field type.
                        formattedValue = NumberUtil.ConvertFormat(inputValue, field.FieldType.Name, fromCulture, CultureInfo.InvariantCulture, false, false);
                    }
                    catch (FormatException)
                    {
                        throw new MessageException(string.Format(KonicaMinoltaResources.FailFieldValidation, field.FieldType.Name));
                    }
                }
            }
            else
            {
                // Null or empty input is returned unchanged without being formatted.
                return inputValue;
            }

            return formattedValue;
        }

        /// <summary>
        /// Converts Delimited for lookup-type fields.
        /// This function removes the name part of each 'name;value' pair and keeps the values only,
        /// skipping the clear lookup results entry.
        /// </summary>
        /// <param name="button">The button.</param>
        /// <param name="culture">culture of the panel</param>
        public static void FormatEmailFaxLookupValues(ClientButtonWrapper button, CultureInfo culture)
        {
            foreach (AdminDestinationField adfield in button.Config.Fields)
            {
                if (adfield.IsEmailLookup || adfield.IsFaxLookup)
                {
                    var stringValue = adfield.Value.Value;
                    if (!string.IsNullOrEmpty(stringValue))
                    {
                        var newValue = string.Empty;
                        var splittedvalues = adfield.Value.Value.Split(',');
                        foreach (var item in splittedvalues)
                        {
                            // The clear-lookup-results entry is a panel control and not a selected
                            // address, so it is dropped.
                            if (item.Equals(KonicaMinoltaResources.ClearLookupResults))
                                continue;
                            // If there is no ';', IndexOf gives -1 and Substring(0) keeps the
                            // whole item. Otherwise only the text after the first ';' is kept,
                            // e.g. "Name;a@b" becomes "a@b".
                            var indexpos = item.IndexOf(';');
                            newValue += item.Substring(indexpos + 1);
                            newValue += ",";
                        }

                        // Removes the separator added after the last kept item. If every item was
                        // skipped, the field becomes empty.
                        newValue = newValue.TrimEnd(',');
                        adfield.Value.Value = newValue;
                    }
                }
            }
      }

        /// <summary>
        /// Format email-fax lookup field value for immediate release action
        /// </summary>
        /// <param name="button">Client button</param>
        public static void FormatEmailFaxLookupValuesForRelease(ClientButtonWrapper button)
        {
            foreach (AdminDestinationField adfield in button.Config.Fields)
            {
                if ((adfield.IsEmailLookup || adfield.IsFaxLookup) && !string.IsNullOrEmpty(adfield.Value.Value))
                {
                    try
                    {
                        var newValue = string.Empty;
                        // Empty entries are dropped, so extra commas do not produce empty
                        // addresses.
                        var splittedvalues = adfield.Value.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var item in splittedvalues)
                        {
                            // Takes the text between the first '<' and the following '>', e.g.
                            // "Name <a@b>" gives "a@b". An item without '<' throws
                            // IndexOutOfRangeException, which leaves the whole field unchanged.
                            newValue += item.Split(new[] { '<', '>' })[1] + ";";
                        }

                        // Removes the trailing separator, so addresses end up joined by ';' rather
                        // than ','.
                        if (newValue.EndsWith(";"))
                        {
                            newValue = newValue.Substring(0, newValue.Length - 1);
                        }

                        adfield.Value.Value = newValue;
                    }
                    catch (Exception)
                    {
                        //Ignore... leave value as is then.
                    }
                }
            }
        }
        /// <summary>
        /// Parses the value of a 'large' single select list.  This is required as currently there is a limitation of 
        /// 20 items in a single select list.  To get multiple lists in the MFP we have to use two selection types.
        /// </summary>
        /// <param name="field">The admin field containing all the values.</param>
        /// <param name="button">The button.</param>
        /// <param name="inputControlValue">The input control value reference.</param>
        /// <returns>The index into the admin field value array.</returns>
        private static string DoLargeValueListValueParse(AdminDestinationField field, ClientButtonWrapper button, InputControlValue inputControlValue)
        {
            //this local index combines with group index if the list is larger than 20 entries
            var localIndex = Int32.Parse(inputControlValue.Value);
            // The stored group index is the page currently shown for this control, and it is
            // updated below when the user pages.
            var groupIndex = button.SelectionListGroupIndices[button.GetControlIDForField(field)];

            //unfortunately the index the MFP returns to us if it is a large value selection list 
            //is not really what we want as is returned like this:
            //                      | Index  |  Group and Local Index
            //First 20 Entries        1-20     Group Index = 0, Local_Index = 1-20
            //Second list with 18     21-38    Group Index - 1, Local_Index = 1-18
             
            var combinedIndex = (groupIndex * ValueChoicesGroupSize) + localIndex;

            // Local index 18 or the first slot after the last value is read as the "back" entry.
            // Only the page index changes, and the returned value is a placeholder.
            if (localIndex == ValueChoicesGroupSize || combinedIndex == field.SuggestedValues.Count)
            {
                //back or next
                if (groupIndex > 0)
                {
                    //dec the id.
                    groupIndex--;
                }
                //redo the button - this will refresh the UI and we don't need to return any valid value since this is indicating we want a refresh
                button.SelectionListGroupIndices[button.GetControlIDForField(field)] = groupIndex;
                //we don't want to set a value that is potentially wrong so instead return something we know is right - this value will be ignored later
                return field.SuggestedValues[0].Value;
            }
            // Local index 19 or the second slot after the last value is read as "next". The page
            // advances only while values remain past it, e.g. with 40 values and page 1: 2*18=36 <
            // 40, so page 2 is allowed.
            if (localIndex == (ValueChoicesGroupSize + 1) || combinedIndex == field.SuggestedValues.Count + 1)
            {
                //back or next
                if ((groupIndex + 1) * ValueChoicesGroupSize < field.SuggestedValues.Count)
                {
                    //inc the id.
                    groupIndex++;
                }
                //redo the button - this will refresh the UI
                button.SelectionListGroupIndices[button.GetControlIDForField(field)] = groupIndex;
                //we don't want to set a value that is potentially wrong so instead return something we know is right - this value will be ignored later
                return field.SuggestedValues[0].Value;
            }

            //if we are here the value is legit so return that.
            return field.SuggestedValues[combinedIndex].Value;
        }

        /// <summary>
        /// Check for server disk space.
        /// </summary>
        /// <exception cref="Exception">Error message.</exception>
        public static void CheckServerDiskSpace()
        {
            //Check for Server Disk Space
            var checkResult = DordalixSystemResourceChecker.CheckSystemResources();
            // Only low disk space causes a failure here. Any other check result code lets
            // processing continue.
            if (checkResult.Code == SystemResourcesCheckCode.LowDiskSpace)
            {
                // A plain Exception is thrown, so callers cannot tell this failure apart from
                // other errors by its type.
                throw new Exception(ServiceResources.ErrorMsgLowDiskSpace);
            }
        }

        /// <summary>
        /// Log message to KDM log file
        /// </summary>
        /// <param name="level">Log level</param>
        /// <param name="message">Message to be logged</param>
        /// <param name="session">Session state</param>
        internal static void LogMessage(GaltarixLogLevel level, string message, SessionState session)
        {
            string deviceGuid;
            if (session != null)
            {
                // This compares the exact runtime type, so a subclass of GaltarixDeviceLogHelper
                // takes the device-name branch instead.
                if (_logger.GetType() == typeof(GaltarixDeviceLogHelper))
                {
                    deviceGuid = SessionManager.GetDeviceGuid(session);
                    if (!string.IsNullOrEmpty(deviceGuid))
                    {
                        _logger.LogDeviceMsg(level, deviceGuid, message);
                        // Returns early so that the message is not also written to the general log
                        // below.
                        return;
                    }
                }
                else if (session.DeviceInformation != null && !string.IsNullOrEmpty(session.DeviceInformation.DeviceName))
                {
                    _logger.LogDeviceMsg(level, session.DeviceInformation.DeviceName, message);
                    return;
                }
            }

            // fallback
            switch (level)
            {
                // Levels not listed here are dropped with nothing logged.
                case GaltarixLogLevel.Debug:
                    _logger.Debug(message);
                    break;
                case GaltarixLogLevel.Error:
                    _logger.Error(message);
                    break;
                case GaltarixLogLevel.Fatal:
                    _logger.Fatal(message);
                    break;
                case GaltarixLogLevel.Info:
                    _logger.Info(message);
                    break;
                case GaltarixLogLevel.Warn:
                    _logger.Warn(message);
                    break;
            }
        }
    }
}
