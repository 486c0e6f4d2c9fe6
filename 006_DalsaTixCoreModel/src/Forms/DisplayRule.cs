using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Rules;

namespace DalsaTix.Core.Model.Forms
{
  /// <summary>
  /// Class representing a Display rule.
  /// </summary>
    [DataContract()]
    public class DisplayRule
    {
        /// <summary>
        /// Initializes a new instance of the DisplayRule class.
        /// </summary>
        public DisplayRule()
        {
            // New rules start with three empty collections. Id and RuleData start null.
            Initialize();
        }
        #region Properties

        /// <summary>
        /// Display Rule Id
        /// </summary>
         [DataMember()]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Conditions for the DisplayRule.
        /// </summary>
        [DataMember()]
        public ConditionCollection Conditions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DisplaySetting for the DisplayRule.
        /// </summary>
        [DataMember()]
        public DisplaySettingCollection DisplaySettings
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DisplaySettingFalse for the DisplayRule.
        /// </summary>
        [DataMember()]
        public DisplaySettingCollection DisplaySettingsFalse
        {
            get;
            set;
        }
        /// <summary>
        /// RuleData
        /// </summary>
        [DataMember()]
        public Rule RuleData
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// RuleData is not created here, so code reading it must allow for null when the payload
        /// omits it.
        /// </summary>
        private void Initialize()
        {
            Conditions = new ConditionCollection();
            DisplaySettings = new DisplaySettingCollection();
            // A separate instance from DisplaySettings, so the two lists never share items by
            // default.
            DisplaySettingsFalse = new DisplaySettingCollection();
        }

        /// <summary>
        /// Called on deserialization.
        /// Initializes Object.
        /// </summary>
        /// <param name="context">Streaming Context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Collections present in the payload replace these empty ones. Absent ones stay empty
            // rather than null.
            Initialize();
        }
    }


   
}
