using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Skins
{
    /// <summary>
    /// Both flags default to false, so an evaluation leaves instance variables and live activities
    /// untouched unless asked otherwise.
    /// </summary>
    [DataContract]
    public class SkinEvaluationOptions
    {
        #region properties
        /// <summary>
        /// If set to true, all skin variables of the process instance are updated with
        /// the skin variables assigned to the skin.
        /// </summary>
        [DataMember]
        public bool UpdateVariableValues { get; set; }

        /// <summary>
        /// If set to true, all live activities of the process instance ar deleted and recreated.
        /// </summary>
        [DataMember]
        public bool UpdateLiveActivities { get; set; }
        #endregion
    }
}
