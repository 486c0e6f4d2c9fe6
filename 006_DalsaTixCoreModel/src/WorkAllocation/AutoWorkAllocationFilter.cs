using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.WorkAllocation
{
    /// <summary>
    /// Dataclass of work filters to be used for auto work allocation
    /// </summary>
    [DataContract]
    public class AutoWorkAllocationFilter
    {
        #region Constructors
        /// <summary>
        /// Initialize sets nothing. StartDate and EndDate therefore start at DateTime.MinValue, the
        /// bools at false, ResourceSkillUsage at 0 and WcfUrl at null.
        /// </summary>
        public AutoWorkAllocationFilter()
        {
            Initialize();
        }
        #endregion

        #region Public Properties

        ///<summary>
        ///Auto Work Allocation Start DateTime.
        ///</summary>
        [DataMember]
        public DateTime StartDate { get; set; }

        ///<summary>
        ///Auto Work Allocation End DateTime.
        ///</summary>
        [DataMember]
        public DateTime EndDate { get; set; }

        ///<summary>
        ///Resource Skill usage.
        ///</summary>
        [DataMember]
        public short ResourceSkillUsage { get; set; }

        ///<summary>
        ///Use design time resource.
        ///</summary>
        [DataMember]
        public bool UseDesignTimeResource { get; set; }

        ///<summary>
        ///Use Lync
        ///</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [DataMember]
        public bool UseLync { get; set; }


        /// <summary>
        /// Wcf Url for WCF communication.
        /// </summary>       
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Uri property cannot be serialized by XmlSerializer.")]
        [DataMember]
        public string WcfUrl { get; set; }
        #endregion

        #region Private Methods
        private void Initialize()
        {
        }
        #endregion

        #region Serialization/Deserialization methods
        /// <summary>
        /// Deserialization skips the constructor, so this hook is where any default would be
        /// applied before members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
}
