using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// This class holds the details of the case definition and data structure.
    /// </summary>
    [DataContract]
    public class CaseDetails
    {
        /// <summary>
        /// Collection of case definitions
        /// </summary>
        [DataMember]
        public ProcessIdentityCollection CaseDefinitions { get; set; }

        /// <summary>
        /// Collection of case fragment definitions
        /// </summary>
        [DataMember]
        public ProcessIdentityCollection CaseFragments { get; set; }

        /// <summary>
        /// The constructor.
        /// </summary>
        public CaseDetails()
        {
            this.Initialize();
        }

        /// <summary>
        /// Initializes element members with default values
        /// </summary>
        private void Initialize()
        {
            // There is no OnDeserializing hook, so DataContractSerializer, which skips the
            // constructor, leaves a collection omitted from the payload null. Only constructed
            // instances get empty collections.
            this.CaseDefinitions = new ProcessIdentityCollection();
            this.CaseFragments = new ProcessIdentityCollection();
        }
    }
}
