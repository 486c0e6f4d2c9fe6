using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// DataContract class for CSJActivitySettings
    /// </summary>
    [DataContract]
    public class CSJActivitySettings : ActivitySettings
    {
        /// <summary>
        /// Public property to get/set ShowSpecificOutputVariables
        /// </summary>
        [DataMember]
        public bool ShowSpecificOutputVariables { get; set; }
    }
}
