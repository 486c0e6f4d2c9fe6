namespace DalsaTix.Core.Model.Monitor
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// input validator class for atomic monitor agent
    /// </summary>
    [DataContractAttribute]
    public class MonitorInputValidator
    {
        /// <summary>
        /// Validates the MonitorRuntimeSettings
        /// </summary>
        /// <param name="monitorRuntimeSettings">runtime settings to validate</param>
        /// <returns>true if inputs are valid, false otherwise</returns>
        public bool ValidateInputs(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            // Rejects a null settings object before any of its members are read. Only the three
            // counts are checked for negatives; zero passes.
            ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);
            ArgumentValidator.ValidateNumberForNegative("RaisePriorityTimeInHours", monitorRuntimeSettings.RaisePriorityTimeInHours);
            ArgumentValidator.ValidateNumberForNegative("MonitorTimeInSecs", monitorRuntimeSettings.MonitorTimeInSecs);
            ArgumentValidator.ValidateNumberForNegative("ResourceIdleTimeInSecs", monitorRuntimeSettings.ResourceIdleTimeInSecs);
            // DateTime is a value type, so these null checks on the two monitor times cannot fail.
            ArgumentValidator.ValidateForNotNull("PreviousMonitorTime", monitorRuntimeSettings.PreviousMonitorTime);
            ArgumentValidator.ValidateForNotNull("CurrentMonitorTime", monitorRuntimeSettings.CurrentMonitorTime);

            // Never returns false: bad input stops at the validator calls above instead of
            // producing a false result.
            return true;
        }
    }
}
