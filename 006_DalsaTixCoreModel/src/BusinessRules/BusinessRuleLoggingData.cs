////begin using
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Variables;

////end using

namespace DalsaTix.Core.Model.BusinessRules
{
    // NOTE: If you rename this class, be sure to rename the default parameter
    // value for BusinessRuleLoggingData in the business rule service interface (BusinessRuleService.svc.cs)
    // or cast operations will fail.
    /// <summary>
    /// Data used to determine the logging status for a business rule.
    /// </summary>
    [DataContract]
    public class BusinessRuleLoggingData
    {
        #region Constructor

        /// <summary>
        /// A new instance reads the log status from the database and saves the activity unless told
        /// otherwise.
        /// </summary>
        public BusinessRuleLoggingData()
        {
            Initialize();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the system should read the log status from the database or use the value specified by the LoggingStatus property.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [read log status from database]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool ReadLogStatusFromDatabase { get; set; }

        /// <summary>
        /// Gets or sets the logging status.  Setting this property to "Unknown" will prevent saving the activity 
        /// (e.g., for scenarios like Test and Run where logging can be optional).
        /// </summary>
        /// <value>The logging status.</value>
        [DataMember]
        public RuleLoggingStatus LoggingStatus { get; set; }

        [DataMember]
        public string BusinessRuleId { get; set; }

        [DataMember]
        public string BusinessRuleJobId { get; set; }

        [DataMember]
        public string RootJobId { get; set; }

        [DataMember]
        public LiveActivitySummary ParentBusinessRuleSummary { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the system be saved to the live activities.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [save activity]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool SaveActivity { get; set; }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets the business rule logging data.
        /// </summary>
        /// <returns>A BusinessRuleLoggingData based on the properties of the instance.</returns>
        public BusinessRuleLoggingData SetBusinessRuleLoggingData()
        {
            // Field-by-field copy. A null parent summary stays null in the copy.
            BusinessRuleLoggingData newLoggingData = new BusinessRuleLoggingData
            {
                BusinessRuleId = this.BusinessRuleId,
                LoggingStatus = this.LoggingStatus,
                ReadLogStatusFromDatabase = this.ReadLogStatusFromDatabase,
                RootJobId = this.RootJobId,
                BusinessRuleJobId = this.BusinessRuleJobId,
                ParentBusinessRuleSummary = this.ParentBusinessRuleSummary != null ? this.ParentBusinessRuleSummary.CopyProperties() : null,
                SaveActivity = this.SaveActivity
            };
            return newLoggingData;
        }

        /// <summary>
        /// Adds the serialized logging data as an input.
        /// </summary>
        /// <param name="inputVariables">The input variables.</param>
        public void AddSerializedLoggingDataAsInput(VariableCollection inputVariables)
        {
            // A null collection is ignored and nothing is added. The input variable uses the same
            // %Logging_Data% name as the output written by AddSerializedLoggingDataAsOutput.
            if (inputVariables != null)
            {
                string serializedData = CustomSerializer.SerializeBinary(this, string.Empty, string.Empty);
                Variable loggingDataParameter = new Variable
                {
                    Identity = new VariableIdentity
                    {
                        Id = "%Logging_Data%"
                    },
                    VariableType = VariableType.String,
                    Value = serializedData
                };
                inputVariables.Add(loggingDataParameter);
            }
        }

        /// <summary>
        /// Adds the serialized logging data as an output.
        /// </summary>
        /// <param name="outputVariables">The output variables.</param>
        public void AddSerializedLoggingDataAsOutput(BusinessRuleOutputCollection outputVariables)
        {
            string serializedData = string.Empty;
            if (outputVariables != null)
            {
                // This clears the parent summary on this instance itself, so the caller loses it
                // as well. The serialized output never carries a parent summary, unlike the input
                // form.
                this.ParentBusinessRuleSummary = null;
                serializedData = CustomSerializer.SerializeBinary(this, string.Empty, string.Empty);
                BusinessRuleOutput outputVar = new BusinessRuleOutput
                {
                    Name = "%Logging_Data%",
                    Type = SimpleVariableType.String,
                    Value = serializedData
                };
                outputVariables.Add(outputVar);
            }
        }

        private void Initialize()
        {
            // Both flags default to true. A payload that omits them keeps true, not false.
            this.ReadLogStatusFromDatabase = true;
            this.SaveActivity = true;
        }

        #endregion Methods

        #region Serialization

        /// <summary>
        /// The constructor is skipped during DataContract deserialization, so this restores the
        /// true defaults before members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion Serialization
    }
}
